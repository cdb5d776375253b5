/*
 * Lets the player step through display resolutions, refresh rates, antialiasing levels and quality
 * levels, toggle fullscreen, vsync, triple buffering and anisotropic filtering, and store the
 * result. Awake caches the available resolutions, and Start builds a list of distinct refresh
 * rates from them before loading saved values. OnEnable also loads the saved values, pushing them
 * into the toggles and labels. Resolution, refresh, antialiasing and quality steps apply at once,
 * while the toggle callbacks only record values and raise changesMade. SaveSettings applies the
 * recorded values, copies them into SettingsManager.i.loadedData and asks SaveDataManager.i to
 * write them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GraphicsMenu : Menu {

	public MenuManager manager;
	/// <summary>
	/// Filled once in Awake from Screen.resolutions; selectedResolution indexes into it.
	/// </summary>
	Resolution[] resolutions;
	/// <summary>
	/// Each distinct refresh rate in the order first met in resolutions; refreshRate holds an index
	/// into this list, not a rate in Hz.
	/// </summary>
	List<int> refreshRates = new List<int>();

	/// <summary>
	/// Sample counts set in the inspector; the AA field is an index into this array.
	/// </summary>
	public int[] supportedAA;

	int selectedResolution = 0;
	bool isFullscreen = false;
	int refreshRate = 0;
	bool isvSynch = false;
	int AA = 0;
	bool isTripBuf = false;
	bool isAnisotropicFilter = false;

	public Toggle FSToggle;
	public Toggle ansioFilterToggle;

	public Toggle trippleBufferToggle;
	public Toggle vSynchToggle;

	/// <summary>
	/// Raised by every setter and by SetResolution, and cleared only in SaveSettings; Exit checks
	/// it.
	/// </summary>
	bool changesMade = false;

	public Text description;

	public Text screenResolutionText;
	public Text screenQualityText;
	public Text refreshRateText;
	public Text AAText;


	public void NextResolution() {
		selectedResolution++;
		// Clamping stops at the ends instead of wrapping: with 5 resolutions, Next at index 4
		// stays at 4 and still reapplies it.
		selectedResolution = Mathf.Clamp(selectedResolution, 0, resolutions.Length - 1);
		SetResolution(selectedResolution);
		SetResolutionText();
	}

	public void PreviousResolution() {
		selectedResolution--;
		selectedResolution = Mathf.Clamp(selectedResolution, 0, resolutions.Length - 1);
		SetResolution(selectedResolution);
		SetResolutionText();
	}


	public void NextRefreshRate() {
		refreshRate++;
		refreshRate = Mathf.Clamp(refreshRate, 0, refreshRates.Count - 1);
		// The refresh rate is only an argument of Screen.SetResolution, so the current resolution
		// is reapplied to use the new rate.
		SetResolution(selectedResolution);
		SetRefreshText();
	}
	
	public void PreviousRefreshRate() {
		refreshRate--;
		refreshRate = Mathf.Clamp(refreshRate, 0, refreshRates.Count - 1);
		SetResolution(selectedResolution);
		SetRefreshText();
	}

	public void NextAA() {
		AA++;
		AA = Mathf.Clamp(AA, 0, supportedAA.Length - 1);
		// Antialiasing is applied straight away, and again from the same index in SaveSettings.
		QualitySettings.antiAliasing = supportedAA[AA];
		SetAAText();
	}

	public void PreviousAA() {
		AA--;
		AA = Mathf.Clamp(AA, 0, supportedAA.Length - 1);
		QualitySettings.antiAliasing = supportedAA[AA];
		SetAAText();
	}

	public void SetResolution(int index) {
		changesMade = true;
		// Uses the stored fullscreen flag and turns the refreshRate index into a rate in Hz
		// through refreshRates.
		Screen.SetResolution(resolutions[index].width,resolutions[index].height,isFullscreen, refreshRates[refreshRate]);
	}

	public void NextQualitySetting() {
		// Passing true applies expensive changes too; the label is then reread from the level that
		// resulted.
		QualitySettings.IncreaseLevel(true);
		SetQualityText();
	}
	
	public void PreviousQualitySetting() {
		QualitySettings.DecreaseLevel(true);
		SetQualityText();
	}



	//Actual Graphics Buttons / Options

	string ResToString(Resolution res) {
		return res.width + " x " + res.height;
	}

	public void SetDescription(string val) {
		description.text = val;
	}

	public void Select(string val) {
		SetDescription(val);
	}


	public void SetResolutionText() {
		screenResolutionText.text = ResToString(resolutions[selectedResolution]);
	}

	public void SetQualityText() {
		// Maps quality levels 0 to 5 to names; any other level leaves the previous text in place.
		switch(QualitySettings.GetQualityLevel()) {
			case(0):
				screenQualityText.text = "Fastest";
			break;
			case(1):
				screenQualityText.text = "Fast";
			break;
			case(2):
				screenQualityText.text = "Simple";
			break;
			case(3):
				screenQualityText.text = "Good";
			break;
			case(4):
				screenQualityText.text = "Beautiful";
			break;
			case(5):
				screenQualityText.text = "Fantastic";
			break;
		}
	}

	public void SetRefreshText() {
		// In Unity, OnEnable runs before Start, so the first LoadSettings call comes while
		// refreshRates is still empty; this guard skips the label then.
		if (refreshRates.Count != 0) {
			refreshRateText.text = refreshRates[refreshRate].ToString() + "hz";
			// A stored rate of 0 is shown as 60hz instead of 0hz.
			if (refreshRates[refreshRate] == 0) {
				refreshRateText.text = "60hz";
			}
		}
	}

	public void SetAAText() {
		AAText.text = supportedAA[AA].ToString() + "x";
	}

	public void Awake() {
		// Cached in Awake so the list exists before OnEnable and Start use it.
		resolutions = Screen.resolutions;

	}

	// Use this for initialization
	public void Start () {
		// Keeps only the first copy of each rate: resolutions at 60, 144 and 60 Hz give [60, 144].
		for (int i = 0; i < resolutions.Length; i++) {
			if (!(refreshRates.Contains(resolutions[i].refreshRate))) {
				refreshRates.Add(resolutions[i].refreshRate);
			}
		}
		// Loads again after the list is built, so the refresh label can now be filled.
		LoadSettings();
	}

	public void OnEnable() {
		// Resets the fields and widgets to the saved values each time the menu is shown, dropping
		// unsaved toggle edits.
		LoadSettings();
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update();
	}

	//Used for sliders
	public void SetQuality(float val) {
		changesMade = true;
		// The slider's float is truncated to a level index, and false skips the expensive changes.
		QualitySettings.SetQualityLevel((int)val, false);
	}

	public void SetRefresh(int index) {
		changesMade = true;
		// Stores the index without clamping or applying it; the next SetResolution call uses it.
		refreshRate = index;
	}

	public void SetTripleBuffer(bool val) {
		changesMade = true;
		// The toggle setters only record values; SaveSettings applies them.
		isTripBuf = val;

	}
	public void SetAnisotropicFiltering(bool val) {
		changesMade = true;
		isAnisotropicFilter = val;
	}
	public void SetFullscreen(bool val) {
		changesMade = true;
		isFullscreen = val;
	}

	public void ToggleVSynch(bool val) {
		changesMade = true;
		isvSynch = val;
	}



	//SAVING

	public void LoadSettings() {
		// The indices are used as they were saved, with no check against the current resolution or
		// refresh rate lists.
		selectedResolution = SettingsManager.i.loadedData.selectedResolution;
		isFullscreen = SettingsManager.i.loadedData.isFullscreen;
		refreshRate = SettingsManager.i.loadedData.refreshRate;
		isvSynch = SettingsManager.i.loadedData.isvSynch;
		AA = SettingsManager.i.loadedData.AA;
		isTripBuf = SettingsManager.i.loadedData.isTripBuf;
		isAnisotropicFilter = SettingsManager.i.loadedData.isAnisotropicFilter;


		// Sets the widgets and labels from the loaded fields so the display matches saved state.
		FSToggle.isOn = isFullscreen;
		ansioFilterToggle.isOn = isAnisotropicFilter;
		trippleBufferToggle.isOn = isTripBuf;
		vSynchToggle.isOn = isvSynch;

		SetResolutionText();
		SetQualityText();
		SetRefreshText();
		SetAAText();

	}


	public void SaveSettings() {





		// Applies the recorded values: triple buffering sets 3 queued frames and its absence sets
		// 0, while anisotropic filtering is forced on or disabled.
		QualitySettings.antiAliasing = supportedAA[AA];
		if (isTripBuf) {
			QualitySettings.maxQueuedFrames = 3;
		} else {
			QualitySettings.maxQueuedFrames = 0;
		}
		if(isAnisotropicFilter) {
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
		} else {
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
		}

		// Reapplies the resolution so a changed fullscreen flag or refresh index takes effect.
		SetResolution(selectedResolution);

		if (isvSynch) {
			// A vSyncCount of 1 waits for every vertical blank, and 0 turns vsync off.
			QualitySettings.vSyncCount = 1;
		} else {
			QualitySettings.vSyncCount = 0;
		}



		// Copies the fields back into loadedData before the flag is cleared and the settings file
		// is written.
		SettingsManager.i.loadedData.selectedResolution = selectedResolution;
		SettingsManager.i.loadedData.isFullscreen = isFullscreen;
		SettingsManager.i.loadedData.refreshRate = refreshRate;
		SettingsManager.i.loadedData.isvSynch = isvSynch;
		SettingsManager.i.loadedData.AA = AA;
		SettingsManager.i.loadedData.isTripBuf = isTripBuf;
		SettingsManager.i.loadedData.isAnisotropicFilter = isAnisotropicFilter;
		
		changesMade = false;
		SaveDataManager.i.SaveSettingsData();
	}

	public void Exit (Menu menu) {
		// Navigates only when no change is pending after the last save.
		if (!changesMade) {
			manager.ShowMenu(menu);
		}
	}
}
