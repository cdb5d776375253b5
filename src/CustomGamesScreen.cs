/*
 * Drives the custom game setup screen. Start loads the chosen pilot, plane preset and saved
 * CustomData from the save. The UI handlers then edit that data, and controller input cycles pilot
 * and plane through the main menu. Leaving the screen writes the settings back. SetUpCustomGame
 * copies map, size, time, weather and enabled modifiers into the active objective, saves, and
 * loads the gameplay scene.
 */
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CustomGamesScreen : Menu
{
	public Image selectedPilot;

	[System.NonSerialized]
	public GameObject model;

	public Transform modelPos;

	/// <summary>
	/// After Start this points to the same CustomData object as the save's selectedEnemies, so
	/// every edit changes the save object in memory before SaveData persists it.
	/// </summary>
	public CustomData loadedData;

	private int currentPilot;

	private int currentPreset;

	private Player p;

	public Modifier[] modifiers;

	public int defaultMedSize = 200;

	public int defaultLargeSize = 1000;

	/// <summary>
	/// Upper bound for the NextMap scan and clamp. With the default 8, the highest index reachable
	/// is 5 and the clamp limit is 7.
	/// </summary>
	public int maxMaps = 8;

	public GameObject startingButton;

	public Toggle[] enemyGroup;

	public Toggle[] modifierToggles;

	public Toggle[] weatherToggles;

	public Toggle[] timeToggles;

	public Toggle[] mapSize;

	public MenuManager manager;

	public MainMenu mainMenu;

	public GameObject playButton;

	private GameObject currentsubMenu;

	public GameObject button;

	public Sprite[] mapImgs;

	public string[] mapNames;

	public Image mapImg;

	public Text mapName;

	private int selectedModifier;

	public Image modSprite;

	public Text name;

	public Text description;

	public Text percentageDisplay;

	private int selectedEnemy;

	private void Start()
	{
		p = ReInput.players.GetPlayer(0);
		currentPilot = SaveDataManager.i.save.selectedPilot;
		currentPreset = SaveDataManager.i.save.selectedPreset;
		loadedData = SaveDataManager.i.save.selectedEnemies;
	}

	public void Refresh()
	{
		mainMenu.planeAnimator.SetBool("flyOut", value: true);
		// Focus only moves to the starting button when this screen is the active menu, so
		// refreshing it in the background leaves the focus alone.
		if (MenuManager.Instance.CurrentMenu == this)
		{
			EventSystem.current.SetSelectedGameObject(startingButton);
		}
		RefreshPilot();
		SetPlaneModel();
		// selectedMap indexes both mapImgs and mapNames, so both need an entry for every map
		// index.
		mapImg.sprite = mapImgs[loadedData.selectedMap];
		mapName.text = mapNames[loadedData.selectedMap];
	}

	public void RefreshEnemyToggles()
	{
		// The loop length comes from the saved array, so enemyGroup needs at least that many
		// toggles.
		for (int i = 0; i < loadedData.toggledEnemies.Length; i++)
		{
			enemyGroup[i].isOn = loadedData.toggledEnemies[i];
		}
	}

	public void RefreshModifierToggles()
	{
		for (int i = 0; i < modifiers.Length; i++)
		{
			// Unlocked modifiers take their saved state on both the Modifier and its toggle.
			// Locked ones are forced off and made non-interactable, so a saved "on" for a locked
			// modifier has no effect.
			if (ContentManager.i.loadedData.isModifierUnlocked[i])
			{
				modifiers[i].isOn = modifierToggles[i].isOn = loadedData.modifierOn[i];
			}
			else
			{
				modifiers[i].isOn = false;
				modifierToggles[i].isOn = false;
				modifierToggles[i].interactable = false;
			}
		}
		SetPercentageDisplay();
	}

	public void RefreshMapData()
	{
		weatherToggles[loadedData.selectedWeather].isOn = true;
		timeToggles[loadedData.selectedTime].isOn = true;
		// mapSize index 1 is the large option and index 0 the medium one, matching SetLargeMapSize
		// and SetMedMapSize.
		if (loadedData.b_largeMapSize)
		{
			mapSize[1].isOn = true;
		}
		else
		{
			mapSize[0].isOn = true;
		}
	}

	public void RefreshPilot()
	{
		selectedPilot.sprite = SpriteManager.i.pilotHappyFull[currentPilot];
	}

	public void SetPlaneModel()
	{
		PlaneType type = PlaneCollection.i.stats[currentPreset].type;
		// The previous model is destroyed first, so only one preview plane exists under modelPos.
		if (model != null)
		{
			Object.Destroy(model);
		}
		// The prefab path is built from the plane type name: "PlayerPlanes/_MainMenu/" + type +
		// "_Menu".
		GameObject prefab = Resources.Load("PlayerPlanes/_MainMenu/" + type.ToString() + "_Menu", typeof(GameObject)) as GameObject;
		model = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
		model.name = "Plane";
		Vector3 localScale = new Vector3(1f, 1f, 1f);
		// The model is parented first and then its local position, rotation and scale are reset,
		// so it sits exactly on modelPos.
		model.transform.SetParent(modelPos);
		model.transform.localPosition = Vector3.zero;
		model.transform.localRotation = Quaternion.identity;
		model.transform.localScale = localScale;
		model.SetActive(value: true);
	}

	public override void Update()
	{
		base.Update();
		// Pilot and plane cycling happen in mainMenu. The new index is copied back so this screen
		// and the save stay in step with it.
		if (IsOpen && p.GetButtonDown("PrevItem"))
		{
			mainMenu.PrevPilot();
			currentPilot = mainMenu.currentPilot;
			RefreshPilot();
		}
		if (IsOpen && p.GetButtonDown("NextItem"))
		{
			mainMenu.NextPilot();
			currentPilot = mainMenu.currentPilot;
			RefreshPilot();
		}
		if (IsOpen && p.GetButtonDown("PrevItem1"))
		{
			mainMenu.PrevPlane();
			currentPreset = mainMenu.currentPreset;
			SetPlaneModel();
		}
		if (IsOpen && p.GetButtonDown("NextItem1"))
		{
			mainMenu.NextPlane();
			currentPreset = mainMenu.currentPreset;
			SetPlaneModel();
		}
		// Cancel is only accepted once the animator's base layer is in the "Open" state.
		if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Open") && p.GetButtonDown("UICancel"))
		{
			ExitButton();
		}
	}

	public void ExitButton()
	{
		// Settings are saved before either exit path, so closing only a submenu also persists
		// them.
		SaveCustomGameSettings();
		// When a submenu is visible, cancel closes just that submenu and the screen stays open.
		if (currentsubMenu != null && currentsubMenu.activeInHierarchy)
		{
			ExitSubMenu();
			return;
		}
		manager.ShowMenu(mainMenu);
		mainMenu.Refresh();
		mainMenu._animator.Play("UI_MainMenu Enter Play");
		EventSystem.current.SetSelectedGameObject(playButton);
	}

	public override void ToggleSubMenu(GameObject subMenu)
	{
		// Calling again with the open submenu closes it and clears the record of which one is
		// open.
		if (subMenu.activeInHierarchy)
		{
			subMenu.SetActive(value: false);
			currentsubMenu.SetActive(value: false);
			currentsubMenu = null;
			return;
		}
		// Any other open submenu is hidden first, so at most one submenu is shown at a time.
		if (currentsubMenu != null)
		{
			currentsubMenu.SetActive(value: false);
		}
		currentsubMenu = subMenu;
		subMenu.SetActive(value: true);
	}

	public void ExitSubMenu()
	{
		if (currentsubMenu.activeInHierarchy)
		{
			currentsubMenu.SetActive(value: false);
			currentsubMenu = null;
			EventSystem.current.SetSelectedGameObject(button);
		}
	}

	public void SaveCustomGameSettings()
	{
		for (int i = 0; i < modifiers.Length; i++)
		{
			// Modifier states are read back from their toggles, and modifierOn needs at least
			// modifiers.Length entries.
			loadedData.modifierOn[i] = modifierToggles[i].isOn;
		}
		SaveDataManager.i.save.selectedEnemies = loadedData;
		SaveDataManager.i.SaveData();
	}

	public void SelectTheme(int val)
	{
		loadedData.selectedTheme = val;
	}

	public void SelectTime(int val)
	{
		// Calls where the toggle is being switched off are ignored, so only the toggle being
		// turned on updates the data.
		if (timeToggles[val].isOn)
		{
			loadedData.selectedTime = val;
			// Time option 3 forces weather toggle 4 on. Picking any other time while weather 4 is
			// on resets the weather to option 0.
			if (val == 3)
			{
				weatherToggles[4].isOn = true;
			}
			else if (weatherToggles[4].isOn)
			{
				weatherToggles[0].isOn = true;
			}
		}
	}

	public void SelectWeather(int val)
	{
		if (weatherToggles[val].isOn)
		{
			loadedData.selectedWeather = val;
			// Mirrors SelectTime: weather option 3 forces time toggle 4 on, and leaving it drops
			// time back to option 0.
			if (val == 3)
			{
				timeToggles[4].isOn = true;
			}
			else if (timeToggles[4].isOn)
			{
				timeToggles[0].isOn = true;
			}
		}
	}

	public void NextMap()
	{
		// Scans forward for the next unlocked map. For example, with selectedMap 2, map 3 locked
		// and map 4 unlocked, the result is 4. If none is found, the selection stays put.
		for (int i = loadedData.selectedMap; i < maxMaps - 3; i++)
		{
			if (ContentManager.i.loadedData.isMapUnlocked[i + 1])
			{
				loadedData.selectedMap = i + 1;
				// Clamps to the last valid index, maxMaps - 1.
				if (loadedData.selectedMap >= maxMaps - 1)
				{
					loadedData.selectedMap = maxMaps - 1;
				}
				mapImg.sprite = mapImgs[loadedData.selectedMap];
				mapName.text = mapNames[loadedData.selectedMap];
				break;
			}
		}
	}

	public void PreviousMap()
	{
		// Scans backward for the nearest unlocked map. For example, 3 goes to 1 when map 2 is
		// locked and map 1 is unlocked. At 0 the loop never runs.
		for (int i = loadedData.selectedMap; i > 0; i--)
		{
			if (ContentManager.i.loadedData.isMapUnlocked[i - 1])
			{
				loadedData.selectedMap = i - 1;
				if (loadedData.selectedMap < 0)
				{
					loadedData.selectedMap = 0;
				}
				mapImg.sprite = mapImgs[loadedData.selectedMap];
				mapName.text = mapNames[loadedData.selectedMap];
				break;
			}
		}
	}

	public void SetMedMapSize()
	{
		loadedData.b_largeMapSize = false;
	}

	public void SetLargeMapSize()
	{
		loadedData.b_largeMapSize = true;
	}

	public void SetSelectedModifier(int val)
	{
		selectedModifier = val;
		UpdateWindow();
		SetBonusPercentage();
	}

	public void UpdateWindow()
	{
		name.text = modifiers[selectedModifier].name;
		description.text = modifiers[selectedModifier].description;
		modSprite.sprite = modifiers[selectedModifier].img;
	}

	/// <summary>
	/// Only sums the percent of every enabled modifier and returns it. For example, enabled
	/// modifiers of 10 and 25 give 35, which SetPercentageDisplay shows as "35%".
	/// </summary>
	public int SetBonusPercentage()
	{
		int total = 0;
		foreach (Modifier modifier in modifiers)
		{
			if (modifier.isOn)
			{
				total += modifier.percent;
			}
		}
		return total;
	}

	public void SetPercentageDisplay()
	{
		percentageDisplay.text = SetBonusPercentage() + "%";
	}

	public void ToggleModifier(bool val)
	{
		// Acts on whichever modifier SetSelectedModifier last chose, so selection has to happen
		// before toggling.
		modifiers[selectedModifier].isOn = val;
		SetPercentageDisplay();
	}

	public void ToggleEnemy(bool val)
	{
		// Writes to the enemy last picked through SelectEnemy.
		loadedData.toggledEnemies[selectedEnemy] = val;
	}

	public void SelectEnemy(int val)
	{
		selectedEnemy = val;
	}

	public void SetUpCustomGame()
	{
		// Objective slot 63 is made active, and the writes below go to that objective.
		ObjectiveManager.i.SetActiveIndex(63);
		// The map index is cast straight to Environments, so map order has to match that enum's
		// order.
		ObjectiveManager.i.GetActiveObjective().environment = (Environments)loadedData.selectedMap;
		if (loadedData.b_largeMapSize)
		{
			ObjectiveManager.i.GetActiveObjective().size = defaultLargeSize;
		}
		else
		{
			ObjectiveManager.i.GetActiveObjective().size = defaultMedSize;
		}
		// Time and weather together pick the cycle. For example, time 2 with weather 1 gives
		// NIGHT_RAIN, and weather values above 2 give RANDOM. A time value outside 0 to 3 leaves
		// dayNight unchanged.
		switch (loadedData.selectedTime)
		{
		case 0:
			switch (loadedData.selectedWeather)
			{
			case 0:
				ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>().dayNight = WeatherComponent.DayNightCycle.TIME_DAY;
				break;
			case 1:
				ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>().dayNight = WeatherComponent.DayNightCycle.DAY_RAIN;
				break;
			case 2:
				ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>().dayNight = WeatherComponent.DayNightCycle.DAY_SNOW;
				break;
			default:
				ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>().dayNight = WeatherComponent.DayNightCycle.RANDOM;
				break;
			}
			break;
		case 1:
			switch (loadedData.selectedWeather)
			{
			case 0:
				ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>().dayNight = WeatherComponent.DayNightCycle.TIME_AFTERNOON;
				break;
			case 1:
				ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>().dayNight = WeatherComponent.DayNightCycle.DAY_RAIN;
				break;
			case 2:
				ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>().dayNight = WeatherComponent.DayNightCycle.DAY_SNOW;
				break;
			default:
				ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>().dayNight = WeatherComponent.DayNightCycle.RANDOM;
				break;
			}
			break;
		case 2:
			switch (loadedData.selectedWeather)
			{
			case 0:
				ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>().dayNight = WeatherComponent.DayNightCycle.TIME_NIGHT;
				break;
			case 1:
				ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>().dayNight = WeatherComponent.DayNightCycle.NIGHT_RAIN;
				break;
			case 2:
				ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>().dayNight = WeatherComponent.DayNightCycle.NIGHT_SNOW;
				break;
			default:
				ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>().dayNight = WeatherComponent.DayNightCycle.RANDOM;
				break;
			}
			break;
		// Time option 3 gives DAY_CIRCLE whatever the weather.
		case 3:
			ObjectiveManager.i.GetActiveObjective().GetComponent<WeatherComponent>().dayNight = WeatherComponent.DayNightCycle.DAY_CIRCLE;
			break;
		}
		// The list is cleared first so modifiers from an earlier setup don't pile up.
		ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().ClearModifierList();
		foreach (Modifier modifier in modifiers)
		{
			if (modifier.isOn)
			{
				ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().AddGameplayModifier(modifier.mod);
			}
		}
		// Settings and main menu selections are saved before the scene load begins.
		SaveCustomGameSettings();
		mainMenu.SaveSelections();
		LoadingScreen.show("Gameplay Scene");
	}
}
