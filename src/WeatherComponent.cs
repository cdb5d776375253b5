/*
 * Inspector settings for a scene's weather: a rain or storm level, a day and night setting and
 * whether clouds show, with the enums listing their choices.
 */
using UnityEngine;

public class WeatherComponent : MonoBehaviour
{
    public weatherConditions thunderEffects;
    public DayNightCycle dayNight;
    public bool cloudsEnabled = true;

    public enum weatherConditions { Clear, LightRain, ModerateRain, HeavyRain, Stormy };

    public enum DayNightCycle
    {
        DAY_CIRCLE,
        DAY_RAIN,
        NIGHT_RAIN,
        TIME_DAY,
        TIME_AFTERNOON,
        TIME_NIGHT,
        DAY_SNOW, 
        NIGHT_SNOW,
        RANDOM
    };
}
