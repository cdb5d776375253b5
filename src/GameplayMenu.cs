/*
 * Shows the gameplay settings toggles loaded from SettingsManager and fills a description text
 * field for the focused option.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayMenu : Menu {

	public Toggle autoZoom;
	public Toggle fastSpecial;
	public Toggle mouseAim;
	public Toggle DamNumbers;
	public Toggle EnemyNumbers;

	public Text description;
	
	/// <summary>
	/// Refreshes every toggle from the loaded settings each time the menu is enabled.
	/// </summary>
	public void OnEnable(){
		autoZoom.isOn = SettingsManager.i.loadedData.automaticZoom;
        fastSpecial.isOn = SettingsManager.i.loadedData.skipSpecialScene;
		mouseAim.isOn = SettingsManager.i.loadedData.mouseAim;
		DamNumbers.isOn = SettingsManager.i.loadedData.shouldShowPlayerDamageNumbers;
		EnemyNumbers.isOn = SettingsManager.i.loadedData.shouldShowEnemyDamageNumbers;
	}

	public void SetDescription(string val){
		description.text = val;
	}

	/// <summary>
	/// Forwards to SetDescription, so selecting an option shows the text it passes in.
	/// </summary>
	public void Select(string val){
		SetDescription(val);
	}

}
