// Stand-in for the Rewired input package: one player (id 0) whose actions are fed by player/
// through ReInput.Hold/HoldAxis; the keyboard is the last active controller and carries a plain
// key map of the actions src names; no joystick is attached.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public enum ControllerType { Keyboard, Mouse, Joystick, Custom = 20 }
	public enum InputActionType { Axis, Button }
	public enum Pole { Positive, Negative }
	public enum AxisRange { Full, Positive, Negative }

	public static class ReInput
	{
		struct Span { public int from, to; public float value; }

		static readonly Dictionary<string, List<Span>> holds = new Dictionary<string, List<Span>>();
		static int seenFrame, lastHeldFrame, fixedFrame, prevFixedFrame;
		static float fixedAt = -1;
		static readonly Player player0 = new Player();
		internal static readonly List<InputAction> actions = new List<InputAction>();
		internal static readonly List<ActionElementMap> keyMaps = new List<ActionElementMap>();

		public static PlayerHelper players { get; } = new PlayerHelper();
		public static MappingHelper mapping { get; } = new MappingHelper();

		static ReInput()
		{
			B("UICancel", "Cancel", KeyCode.Escape); B("UISubmit", "Submit", KeyCode.Return);
			B("Pause", "Pause", KeyCode.P); B("StatCheck", "Stat Check", KeyCode.Tab);
			B("Fire", "Fire", KeyCode.Space); B("Accelerate", "Accelerate", KeyCode.LeftShift);
			B("Decellerate", "Decelerate", KeyCode.LeftControl);
			A("MoveHorizontal", "Move Horizontal", KeyCode.D, KeyCode.A, "Move Right", "Move Left");
			A("MoveVertical", "Move Vertical", KeyCode.W, KeyCode.S, "Move Up", "Move Down");
			A("AimHorizontal", "Aim Horizontal", KeyCode.RightArrow, KeyCode.LeftArrow, "Aim Right", "Aim Left");
			A("AimVertical", "Aim Vertical", KeyCode.UpArrow, KeyCode.DownArrow, "Aim Up", "Aim Down");
			A("Strafe", "Strafe", KeyCode.X, KeyCode.Z, "Strafe Right", "Strafe Left");
			B("Roll Left", "Roll Left", KeyCode.Q); B("Roll Right", "Roll Right", KeyCode.E);
			B("PrevItem", "Previous Item", KeyCode.R); B("NextItem", "Next Item", KeyCode.F);
			B("PrevItem1", "Previous Plane", KeyCode.T); B("NextItem1", "Next Plane", KeyCode.G);
			B("Zoom", "Zoom", KeyCode.V); B("UseItem", "Use Item", KeyCode.B);
			B("UseSpecial", "Use Special", KeyCode.N);
			B("UseUpg1", "Use Upgrade 1", KeyCode.Alpha1); B("UseUpg2", "Use Upgrade 2", KeyCode.Alpha2);
			B("UseUpg3", "Use Upgrade 3", KeyCode.Alpha3);
		}

		static InputAction Add(string name, string desc, InputActionType type)
		{
			var a = new InputAction { id = actions.Count, name = name, descriptiveName = desc, type = type };
			actions.Add(a);
			return a;
		}

		static void Map(InputAction a, KeyCode key, Pole pole)
		{
			keyMaps.Add(new ActionElementMap { actionId = a.id, keyCode = key, elementIdentifierId = (int)key, axisContribution = pole });
		}

		static void B(string name, string desc, KeyCode key) { Map(Add(name, desc, InputActionType.Button), key, Pole.Positive); }

		static void A(string name, string desc, KeyCode pos, KeyCode neg, string posName, string negName)
		{
			var a = Add(name, desc, InputActionType.Axis);
			a.positiveDescriptiveName = posName;
			a.negativeDescriptiveName = negName;
			Map(a, pos, Pole.Positive);
			Map(a, neg, Pole.Negative);
		}

		internal static InputAction Find(string name) { return actions.Find(a => a.name == name); }

		/// <summary>player/ hook: press the action's button for the next N frames (axis value 1).</summary>
		public static void Hold(string action, int frames) { HoldAxis(action, 1f, frames); }

		/// <summary>player/ hook: hold the action at value for the next N frames
		/// (Time.frameCount+1 .. Time.frameCount+N). Throws ArgumentException for an unknown action.</summary>
		public static void HoldAxis(string action, float value, int frames)
		{
			if (Find(action) == null) throw new ArgumentException("Rewired: no action named '" + action + "'");
			Sync();
			if (frames < 1) return;
			if (!holds.TryGetValue(action, out var list)) holds[action] = list = new List<Span>();
			list.Add(new Span { from = seenFrame + 1, to = seenFrame + frames, value = value });
		}

		// Drops holds no query can reach any more; a frame count that went back (a new run) clears all.
		static void Sync()
		{
			int f = Time.frameCount;
			if (f < seenFrame) { holds.Clear(); lastHeldFrame = fixedFrame = prevFixedFrame = 0; fixedAt = -1; }
			seenFrame = f;
			// Input read in FixedUpdate is sampled once a fixed step (Rewired's FixedUpdate loop): note the frame of each.
			if (Time.inFixedTimeStep && Time.time != fixedAt) { prevFixedFrame = fixedFrame; fixedFrame = f; fixedAt = Time.time; }
			foreach (var list in holds.Values)
				list.RemoveAll(s =>
				{
					if (s.to >= Math.Min(f - 1, prevFixedFrame)) return false;
					if (s.value != 0 && s.to > lastHeldFrame) lastHeldFrame = s.to;
					return true;
				});
		}

		internal static float Value(string action, int frame)
		{
			Sync();
			if (!holds.TryGetValue(action, out var list)) return 0f;
			for (int i = list.Count - 1; i >= 0; i--)
				if (list[i].from <= frame && frame <= list[i].to) return list[i].value;
			return 0f;
		}

		// The frame of the fixed step before the current one (inside a fixed step).
		internal static int PrevFixedFrame() { Sync(); return prevFixedFrame; }

		// The last frame up to now in which any action was held non-zero, 0 if none.
		internal static int LastHeldFrame()
		{
			Sync();
			int last = lastHeldFrame;
			foreach (var list in holds.Values)
				foreach (var s in list)
					if (s.value != 0 && s.from <= seenFrame) last = Math.Max(last, Math.Min(s.to, seenFrame));
			return last;
		}

		public sealed class PlayerHelper
		{
			internal PlayerHelper() { }
			/// <summary>Only player 0 is configured; any other id gives null.</summary>
			public Player GetPlayer(int playerId) { return playerId == 0 ? player0 : null; }
		}

		public sealed class MappingHelper
		{
			internal MappingHelper() { }
			public InputAction GetAction(string actionName) { return Find(actionName); }
		}
	}

	public sealed class Player
	{
		internal Player() { }

		public ControllerHelper controllers { get; } = new ControllerHelper();

		/// <summary>Held now and not at the previous frame; inside a fixed step, not at the previous fixed step.</summary>
		public bool GetButtonDown(string actionName)
		{
			int f = Time.frameCount;
			return ReInput.Value(actionName, f) != 0 && ReInput.Value(actionName, Time.inFixedTimeStep ? ReInput.PrevFixedFrame() : f - 1) == 0;
		}

		public bool GetButton(string actionName) { return ReInput.Value(actionName, Time.frameCount) != 0; }

		public float GetAxis(string actionName) { return ReInput.Value(actionName, Time.frameCount); }

		public sealed class ControllerHelper
		{
			internal ControllerHelper() { }

			public Keyboard Keyboard { get; } = new Keyboard();
			public IList<Joystick> Joysticks { get; } = new Joystick[0];
			public int joystickCount { get { return Joysticks.Count; } }
			public MapHelper maps { get; } = new MapHelper();

			public Controller GetLastActiveController() { return Keyboard; }

			public sealed class MapHelper
			{
				internal MapHelper() { }

				public ActionElementMap GetFirstElementMapWithAction(Controller controller, int actionId, bool skipDisabledMaps)
				{
					if (controller == null || controller.type != ControllerType.Keyboard) return null;
					return ReInput.keyMaps.Find(m => m.actionId == actionId);
				}

				public IEnumerable<ActionElementMap> ButtonMapsWithAction(ControllerType controllerType, string actionName, bool skipDisabledMaps)
				{
					var a = ReInput.Find(actionName);
					if (controllerType != ControllerType.Keyboard || a == null) return new ActionElementMap[0];
					return ReInput.keyMaps.FindAll(m => m.actionId == a.id);
				}
			}
		}
	}

	public abstract class Controller
	{
		public abstract ControllerType type { get; }

		/// <summary>Unscaled seconds at the fixed 1/60 s frame (frame / 60) of the last frame a button
		/// of this controller was held; 0 if never.</summary>
		public double GetLastTimeAnyButtonPressed()
		{
			return type == ControllerType.Keyboard ? ReInput.LastHeldFrame() / 60.0 : 0.0;
		}
	}

	public sealed class Keyboard : Controller
	{
		internal Keyboard() { }
		public override ControllerType type { get { return ControllerType.Keyboard; } }
	}

	public sealed class Joystick : Controller
	{
		internal Joystick() { }
		public override ControllerType type { get { return ControllerType.Joystick; } }
		public Guid hardwareTypeGuid { get; }
	}

	public sealed class InputAction
	{
		internal string name;
		public int id { get; internal set; }
		public string descriptiveName { get; internal set; }
		public string positiveDescriptiveName { get; internal set; }
		public string negativeDescriptiveName { get; internal set; }
		public InputActionType type { get; internal set; }
	}

	public sealed class ActionElementMap
	{
		internal int actionId;
		public Pole axisContribution { get; internal set; }
		public AxisRange axisRange { get; }
		public int elementIdentifierId { get; internal set; }
		public KeyCode keyCode { get; internal set; }
	}
}
