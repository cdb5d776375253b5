// Stand-in for the weather asset's pieces that src uses and does not hold: the rain, snow,
// lightning and thunder components (no visuals; lightning and thunder log one line when told to
// process) and gWeatherFunctions.orwConversions.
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
		Debug.Log("[gWeather] Lightning");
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
		Debug.Log("[gWeather] Thunder");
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
