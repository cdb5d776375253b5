using UnityEngine;
using System.Collections;

/// General Script to control Rain, Snow, Lightning, Thunder, and turning on and off components
public class WeatherController : MonoBehaviour
{
	public CameraZoom weatherHandler;
	private gWeatherLightning gWeatherLightning;
	private gWeatherThunder gWeatherThunder;
    private gWeatherRain gWeatherRain;
    private gWeatherSnow gWeatherSnow;

	public Light sun;

	public bool isFreezing;

	/// <summary>
	/// (Automatic) Humidity Percent (Air Saturation) of the Scene.
	/// >= 50 :: Light Rain/Snow
	/// >= 60 :: Medium Rain/Snow
	/// >= 70 :: Heavy Rain/Snow, Occasional Thunder, Rare Lightning
	/// >= 90 :: Very Heavy Rain/Snow, Common Thunder, Common Lightning
	/// </summary>
	[Tooltip("(Automatic) Humidity Percent (Air Saturation) of the Scene.>= 50 :: Light Rain/Snow>= 60 :: Medium Rain/Snow>= 70 :: Heavy Rain/Snow, Occasional Thunder, Rare Lightning>= 90 :: Very Heavy Rain/Snow, Common Thunder, Common Lightning")]
	public float fHumidityPercent;
     
	/// Processing Flags
	[System.NonSerialized]
	public int nInColdFront;

	/// Output Variables
	[System.NonSerialized]
	public int nLevel;
	[System.NonSerialized]
	public float fTemperatureC;
	[System.NonSerialized]
	public int nRainEmissionRate;
	[System.NonSerialized]
	public int nSnowEmissionRate;

	public bool processUpdate = true;


	// Use this for initialization
	public void Start()
	{
		LoadSettings();

		// Initialize Variables
		fTemperatureC = ((isFreezing) ? -2 : 2);
		nInColdFront = ((fHumidityPercent > 20) ? 1 : 0);

		// Initialize Components
		
		this.gWeatherLightning = GameObject.Find("_Lightning").GetComponent<gWeatherLightning>();
		this.gWeatherThunder = GameObject.Find("_Thunder").GetComponent<gWeatherThunder>();

		processUpdate = true;
	}

	public void LoadSettings() {
		if (ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>()) {
			WeatherComponent objectiveWeather = ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>();
			if (weatherHandler.currentWeather == WeatherComponent.DayNightCycle.NIGHT_RAIN || weatherHandler.currentWeather == WeatherComponent.DayNightCycle.DAY_RAIN) {
				objectiveWeather.thunderEffects = WeatherComponent.weatherConditions.HeavyRain;
			} else {
				objectiveWeather.thunderEffects = WeatherComponent.weatherConditions.Clear;
			}

			switch (objectiveWeather.thunderEffects) {
				case WeatherComponent.weatherConditions.Clear:
					fHumidityPercent = 5;
					break;
				case WeatherComponent.weatherConditions.LightRain:
					fHumidityPercent = 30;
					break;
				case WeatherComponent.weatherConditions.ModerateRain:
					fHumidityPercent = 50;
					break;
				case WeatherComponent.weatherConditions.HeavyRain:
					fHumidityPercent = 80;
					break;
				case WeatherComponent.weatherConditions.Stormy:
					fHumidityPercent = 100;
					break;
			}
		}
	}

	public void Update()
	{
		if (processUpdate) {
			// Initialize Variables
			fTemperatureC = ((isFreezing) ? -2 : 2);
			nInColdFront = ((fHumidityPercent > 20) ? 1 : 0);
			// Process Function Calls
			nLevel = WeatherSetLevel(fHumidityPercent, nInColdFront);
			// Update Components
			
			this.gWeatherLightning.bProcess = true;
			this.gWeatherThunder.bProcess = true;	
			processUpdate = false;
		}
	}

	IEnumerator CycleLight()
	{
		yield return new WaitForSeconds(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().timeFromLightToDark);
		while (true)
		{
			sun.intensity = Mathf.Lerp(sun.intensity, 1.2f, Time.deltaTime);
			if(sun.intensity >= 1.1f){
				break;
			}
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().timeFromLightToDark);
		while (true)
		{
			sun.intensity = Mathf.Lerp(sun.intensity, 0.2f, Time.deltaTime);
			if(sun.intensity <= 0.3f){
				break;
			}
			yield return new WaitForEndOfFrame();
		}

		StartCoroutine(CycleLight());
	}

	//---------
	// Weather Level based on humidity and front temperature
	//---------
	int WeatherSetLevel(float fH, int nICF)
	{
		int nOut = 1;

		// Chance for light rain or snow
		if (fH >= 31)
			nOut = 2;

		// Chance for medium rain or snow
		if (fH >= 41)
			nOut = 3;

		if (nICF == 1)
		{
			// Chance for heavy rain or snow
			if (fH >= 51)
				nOut = 4;

			// Chance for heavy rain or snow, occasional thunder, rare lightning.
			if (fH >= 61)
				nOut = 5;

			// Chance for very heavy rain or snow, common thunder, and common lightning.
			if (fH >= 81)
				nOut = 6;

		}
		return nOut;
	}

	//---------------
	// Reverse Conversion from Humidity to Emission Rate for Rain Spawning
	// to make the system more physically accurate.
	//---------------
	int WeatherRainEmissionRate(float fH)
	{
		// Scaled Out to 5000 particles at 100% humidity
		// and 250 particles at 50% humidity.

		int nRMin = 250;
		float fRMin = (float)nRMin;
		int nRMax = 5000;
		float fRMax = (float)nRMax;

		float fHMin = 50f;
		float fHMax = 100f;

		float fRNew = gWeatherFunctions.orwConversions.ScaleValueFloat(fH, fHMin, fHMax, fRMin, fRMax);

		int rNew = (int)fRNew;

		return rNew;
	}

	//---------------
	// Reverse Conversion from Humidity to Emission Rate for Snow Spawning
	// to make the system more physically accurate.
	//---------------
	int WeatherSnowEmissionRate(float fH)
	{
		// Scaled Out to 2000 particles at 100% humidity
		// and 100 particles at 50% humidity.

		int nRMin = 100;
		float fRMin = (float)nRMin;
		int nRMax = 2000;
		float fRMax = (float)nRMax;

		float fHMin = 50f;
		float fHMax = 100f;

		float fRNew = gWeatherFunctions.orwConversions.ScaleValueFloat(fH, fHMin, fHMax, fRMin, fRMax);

		int rNew = (int)fRNew;

		return rNew;
	}
}
