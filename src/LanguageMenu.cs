/*
 * Lets the player pick a language with toggles. OnEnable reads the saved language index, sets
 * currentLanguage and turns on only the toggle at that index. SetLanguage records a choice, and
 * SaveLanguage writes it into the settings data and saves it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LanguageMenu : Menu {
	public Localization currentLanguage;

	public Text description;
	public Toggle[] langToggles;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetLanguage(int lang) {
		// Casts the UI index to Localization, so the toggle order has to match the enum values
		// that OnEnable compares against.
		currentLanguage = (Localization) lang;
	}

	public void SetDescription(string val) {
		description.text = val;
	}

	public void Select(string val) {
		SetDescription(val);
	}


	public void SaveLanguage() {
		SettingsManager.i.loadedData.language = (int) currentLanguage;
		SaveDataManager.i.SaveSettingsData();
	}

	public void OnEnable() {
		currentLanguage = (Localization) SettingsManager.i.loadedData.language;
		for (int i = 0; i < langToggles.Length; i++) {
			if (i == SettingsManager.i.loadedData.language) {
				langToggles[i].isOn = true;
			} else {
				langToggles[i].isOn = false;
			}
		}
	}
}
