/*
 * Loads the saved music volume, effects volume and mute state into the audio controls each time
 * the menu is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioMenu : Menu
{
	public Slider musicSlider;
	public Slider soundSlider;
	public Toggle isMuted;
	
	public void OnEnable()
	{
		float volume = SettingsManager.i.loadedData.musicVolume;  
		musicSlider.value = volume;
		soundSlider.value = SettingsManager.i.loadedData.sfxVolume;
		isMuted.isOn = SettingsManager.i.loadedData.isMute;
	}
}
