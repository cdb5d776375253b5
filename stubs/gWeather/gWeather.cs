// Stand-in for the weather asset's pieces that src uses and does not hold: the rain, snow,
// lightning and thunder components (no visuals; lightning and thunder log one line when told to
// process while the scene's weather level is stormy) and gWeatherFunctions.orwConversions.
using UnityEngine;

public class gWeatherRain : MonoBehaviour { }

public class gWeatherSnow : MonoBehaviour { }

public class gWeatherLightning : MonoBehaviour
{
	/// <summary>Set to have one lightning pass run at the next Update.</summary>
	public bool bProcess;

	void Update()
	{
		if (!bProcess) return;
		bProcess = false;
		if (Weather.Stormy()) Debug.Log("[gWeather] Lightning");
	}
}

public class gWeatherThunder : MonoBehaviour
{
	/// <summary>Set to have one thunder pass run at the next Update.</summary>
	public bool bProcess;

	void Update()
	{
		if (!bProcess) return;
		bProcess = false;
		if (Weather.Stormy()) Debug.Log("[gWeather] Thunder");
	}
}

static class Weather
{
	/// <summary>The weather controller's level (its nLevel, from the humidity) is 5 or more: thunder and lightning.</summary>
	internal static bool Stormy()
	{
		foreach (var m in Object.FindObjectsOfType<MonoBehaviour>())
			if (m.GetType().GetField("nLevel") is System.Reflection.FieldInfo f) return (int)f.GetValue(m) >= 5;
		return false;
	}
}

namespace gWeatherFunctions
{
	public static class orwConversions
	{
		/// <summary>Maps v linearly from [fMin, fMax] onto [fNewMin, fNewMax] (not clamped).</summary>
		public static float ScaleValueFloat(float v, float fMin, float fMax, float fNewMin, float fNewMax)
		{
			if (fMax == fMin) return fNewMin;
			return fNewMin + (v - fMin) * (fNewMax - fNewMin) / (fMax - fMin);
		}
	}
}
