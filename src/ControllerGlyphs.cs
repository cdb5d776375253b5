using UnityEngine;
using Rewired;
using System;

/// <summary>
/// Finds the glyph of a controller element: one entry per controller type and element, set in the inspector.
/// </summary>
public class ControllerGlyphs : MonoBehaviour {

	[Serializable]
	public class Glyph {
		public string hardwareTypeGuid;
		public int elementIdentifierId;
		public Sprite glyph, positiveGlyph, negativeGlyph;
	}

	public Glyph[] glyphs;

	private static ControllerGlyphs instance;

	void Awake() {
		instance = this;
	}

	public static Sprite GetGlyph(Guid hardwareTypeGuid, int elementIdentifierId, AxisRange axisRange) {
		if (!instance || instance.glyphs == null) { return null; }
		foreach (Glyph g in instance.glyphs) {
			if (g.hardwareTypeGuid != hardwareTypeGuid.ToString() || g.elementIdentifierId != elementIdentifierId) { continue; }
			if (axisRange == AxisRange.Positive) { return g.positiveGlyph; }
			if (axisRange == AxisRange.Negative) { return g.negativeGlyph; }
			return g.glyph;
		}
		return null;
	}

}
