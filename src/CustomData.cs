/*
 * Serializable settings for a custom game: map, time, weather, size, enemy and modifier flags.
 */
using System;

[Serializable]
public class CustomData
{
	public int selectedTheme;

	public int selectedWeather;

	public int selectedTime;

	public int selectedMap;

	public bool b_largeMapSize;

	public bool[] toggledEnemies;

	public int numModifiers;

	public bool[] modifierOn;
}
