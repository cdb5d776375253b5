/*
 * Builds the end-of-mission screen and then steps the player through level-up skill allocation, an
 * upgrade pick and blueprint rewards. Load chooses the finished, success or fail panel from the
 * active objective, fills the pilot art and stats, and then calls CheckLevelUp. CheckLevelUp opens
 * the skill panel if the pilot gained levels; otherwise it goes straight to the upgrade window
 * when the score is high enough, or to the blueprint page. ConfirmStats, SelectUpgrade and
 * CloseUpgradeWindow then chain the windows in that order, using the fields below as shared
 * counters across button callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
public class GameOverMenu : Menu {
	public Slider expBar;
	public Text levelText;
	public Text expText;

	public GameObject successPanel;
	public GameObject failPanel;
	public GameObject finishedPanel;

	public TextTyper typer;

	public GameObject button;
	public PilotLevelInfo[] pilotInfo;

	/// <summary>
	/// Index of the pilot shown on this screen, set in Load. It is cast to Characters and also used
	/// directly as an index into sprite arrays and pilotInfo.
	/// </summary>
	int currentPilot;
	public GameObject firstArrow;

	/// <summary>
	/// Levels gained this mission. SelectUpgrade counts it down so each extra level offers another
	/// upgrade pick.
	/// </summary>
	int levelDiff;
    /// <summary>
    /// Copy of the levels gained, counted down separately by CloseUpgradeWindow to decide whether
    /// to reopen the upgrade window or move on.
    /// </summary>
    int levelDifference;

    public Image successPilot;

	public GameObject goldPanel;
	public GameObject silverPanel;
	public GameObject bronzePanel;

	public Transform goldMedalSpawn;
	public Transform silverMedalSpawn;
	public Transform bronzeMedalSpawn;

	GameObject model;

	/// <summary>
	/// Per-pilot medal prefabs indexed by SetMedal with 1 for bronze, 2 for silver and 3 for gold,
	/// so each array needs at least four entries.
	/// </summary>
	public GameObject[] andreaMedals;
	public GameObject[] robMedals;
	public GameObject[] evaMedals;
	public GameObject[] haydeMedals;
	public GameObject[] hinaMedals;
	public GameObject[] silMedals;

	public Text[] DamageDone;
	public Text[] DamageRecieved;
	public Text[] Points;
	public Text[] EnemiesDestroyed;
	public Text[] TotalTime;
	/// <summary>
	/// Slots by score type: 0 kills, 1 time remaining, 2 total time, 3 score. SilverRequirements
	/// uses the same layout.
	/// </summary>
	public Text[] GoldRequirments;
	public Text[] SilverRequirements;

	public Image FinishedPilot;
	public Image failedPilot;
	public Text failedObjectiveText;

	public GameObject levelPanel;

	public int[] skillPoints;
	public Text[] skillNameLvl;
	public Text[] skillLevelLvl;
	public Image[] skillIconLvl;
	public Text[] skillLevelDisplayLvl;
	public Text[] skillDescription;
	public Text extraPtsText;
	/// <summary>
	/// Unspent skill points in the level-up panel. initExtraPts is the amount granted, and
	/// DecreaseStat never lets extraPts rise above it.
	/// </summary>
	int extraPts;
	int initExtraPts;

	public GameObject confirmButton;

	public GameObject upgradeWindow;

	public Button upgradeConfirmWindow;

	public GameObject confirmationPopup;

	public WindowStat[] Upgrades;
	public WindowStat[] Weapons;
	public WindowStat[] WingmanUpgrades;
	/// <summary>
	/// Encoded pick for each upgrade button: a weapon is stored as its negated index (weapon 0
	/// becomes 0), an upgrade as 1 to 34, and a wingman upgrade as 38 to 43. SelectUpgrade decodes
	/// this.
	/// </summary>
	private int firstSelection;
	private int secondSelection;
	private int thirdSelection;
	public Text[] Names;
	public Text[] Descriptions;
	public Image[] Sprites;

	public GameObject button1;
	public Selectable[] upgradebuttons;
	public Selectable upgradeConfirmbutton;

	public GameObject BlueprintSpawnPoint;

	public GameObject BlueprintPage;
	public GameObject blueprintConfirmWindow;
	public GameObject bpConfirmButton;

	/// <summary>
	/// Medal tier currently shown. It starts at -1 so the first SetMedal call always spawns a
	/// model.
	/// </summary>
	int currentEarned = -1;

	public void Load(bool success){

		// The bar, level and XP text always read the first pilotsExp entry, whichever pilot is
		// pictured.
		expBar.value = PlayerManager.Instance.pilotsExp[0].GetPercentInToLevel();

		levelText.text = PlayerManager.Instance.pilotsExp[0].GetCurrentLevel ().ToString("0");

		// The target is the XP total for the next level, clamped to index 10. For example, level 3
		// shows xpTargets[4], and level 9 or higher always shows xpTargets[10].
		expText.text = PlayerManager.Instance.pilotsExp[0].GetCurrentXp ().ToString("0")
			+ " / " + SaveDataManager.i.save.xpTargets[Mathf.Clamp(PlayerManager.Instance.pilotsExp[0].GetCurrentLevel() + 1,0,10)].ToString("0");

		//	Tutorial / Training
		if (ObjectiveManager.i.activeObjectiveIndex == 0 || ObjectiveManager.i.activeObjectiveIndex == 63) {

			//	Get pilot from save
			currentPilot = SaveDataManager.i.save.selectedPilot;

			// Objective 0 and 63 take this branch whether or not the run succeeded, and the pilot
			// comes from the save because the objective's pilot is not read.
			SetFinishedPanel ();
		}	else if (success) {
			//	Get pilot from objective
			currentPilot = (int)ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent> ().pilot;

			SetSuccessPanel ();
		}	else {
			//	Get pilot from objective
			currentPilot = (int)ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent> ().pilot;

			SetFailPanel ();
		}	

		// Focus is set before CheckLevelUp, which may move it again to the skill arrow or an
		// overlay window.
		EventSystem.current.SetSelectedGameObject (button);

		CheckLevelUp ();
	}
		

	public void CheckLevelUp(){

		// Compares the level at the mission's starting XP with the level now. For example,
		// starting at 2 and finishing at 4 gives levelDiff 2, so the player gets two skill points
		// and two upgrade picks.
		int startingLevel = PlayerManager.Instance.pilotsExp [0].GetCurrentLevel(PlayerManager.Instance.startingExp[0]);
		int finishingLevel = PlayerManager.Instance.pilotsExp [0].GetCurrentLevel();

		levelDiff = finishingLevel - startingLevel;
		levelDifference = levelDiff;
		//	No level up
		if (levelDiff <= 0) {
            // With no level gained, the upgrade window opens only when the score is strictly above
            // the unlock threshold. The blueprint page opens here only when that threshold is
            // missed; otherwise CloseUpgradeWindow opens it later.
            if (PlayerManager.Instance.playerScores[0] > ContentManager.i.loadedData.scoreToUnlockUpgrade) OpenUpgradeWindow();
            else if (PlayerManager.Instance.blueprintsCollected >= 1) OpenBlueprintPage();
		}

		//	Level up
		else {
			levelPanel.SetActive (true);

			// One skill point for each level gained.
			extraPts = levelDiff;

			SetLevelUpWindow ();

			EventSystem.current.SetSelectedGameObject (firstArrow);
		}
	}


	public void SetSuccessPanel(){

		successPanel.SetActive (true);

		successPilot.sprite = SpriteManager.i.pilotHappyFull[currentPilot];
        // Only the highest earned medal is shown. Silver and bronze also show the target for the
        // next tier up: silver fills in the gold target and bronze fills in the silver target.
        if (ObjectiveManager.i.GetActiveObjective().tempMedals.goldEarned)
        {
            SetMedal(3, goldMedalSpawn);
            goldPanel.SetActive(true);   
        }
        else if (ObjectiveManager.i.GetActiveObjective().tempMedals.silverEarned)
        {
            SetMedal(2, silverMedalSpawn);
            silverPanel.SetActive(true);

            switch (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().scoreType)
            {
                case Conditions.ScoreType.KILLS:
                    // Counts are padded to four digits and scores to six, for example 42 kills
                    // becomes "0042". The time targets go through TimerText.
                    GoldRequirments[0].text = ObjectiveManager.i.GetActiveObjective().GoldTarget.ToString("0000");
                    break;
                case Conditions.ScoreType.TIME_REMAINING:
                    GoldRequirments[1].text = TimerText(ObjectiveManager.i.GetActiveObjective().GoldTarget);
                    break;
                case Conditions.ScoreType.TOTAL_TIME:
                    GoldRequirments[2].text = TimerText(ObjectiveManager.i.GetActiveObjective().GoldTarget);
                    break;
                case Conditions.ScoreType.SCORE:
                    GoldRequirments[3].text = ObjectiveManager.i.GetActiveObjective().GoldTarget.ToString("000000");
                    break;
                default:
                    break;
            }
        }
        else if (ObjectiveManager.i.GetActiveObjective().tempMedals.bronzeEarned)
        {
            SetMedal(1, bronzeMedalSpawn);
            bronzePanel.SetActive(true);

            switch (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().scoreType)
            {
                case Conditions.ScoreType.KILLS:
                    SilverRequirements[0].text = ObjectiveManager.i.GetActiveObjective().SilverTarget.ToString("0000");
                    break;
                case Conditions.ScoreType.TIME_REMAINING:
                    SilverRequirements[1].text = TimerText(ObjectiveManager.i.GetActiveObjective().SilverTarget);
                    break;
                case Conditions.ScoreType.TOTAL_TIME:
                    SilverRequirements[2].text = TimerText(ObjectiveManager.i.GetActiveObjective().SilverTarget);
                    break;
                case Conditions.ScoreType.SCORE:
                    SilverRequirements[3].text = ObjectiveManager.i.GetActiveObjective().SilverTarget.ToString("000000");
                    break;
                default:
                    break;
            }
        }

		// Stats are filled on the success and finished panels only; SetFailPanel does not call
		// this.
		SetStats ();
	}

	/// <summary>
	/// Spawns the 3D medal model for tier i under modelPos. A repeated call with the tier already
	/// shown returns at once, so the model is not rebuilt.
	/// </summary>
	public void SetMedal(int i, Transform modelPos){
        if (i == currentEarned) return;

        currentEarned = i;
        Characters pilot;
		// An objective with pilot NONE falls back to the pilot selected in the save.
		if(ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().pilot != Characters.NONE){
			pilot = ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().pilot;
		}else{
			pilot = (Characters)SaveDataManager.i.save.selectedPilot;
		}



		// Only one medal model exists at a time; the previous one is destroyed before the new one
		// is made.
		if(model != null){
			Destroy(model);
		}
		GameObject newModel = null;

		switch (pilot) {
		case Characters.ANDREA:
			newModel = andreaMedals [i];
			break;
		case Characters.EVA:
			newModel = evaMedals [i];
			break;
		case Characters.HAYDE:
			newModel = haydeMedals [i];
			break;
		case Characters.HINA:
			newModel = hinaMedals [i];
			break;
		case Characters.ROB:
			newModel = robMedals [i];
			break;
		case Characters.SIL:
			newModel = silMedals [i];
			break;
		}

		model = Instantiate (newModel, Vector3.zero, Quaternion.identity);
		model.name = "Medal";

		Vector3 currentScale = model.transform.localScale;

		// The fixed local position, rotation and 120 scale are applied after parenting, so they
		// are relative to the spawn transform.
		model.transform.SetParent(modelPos);
		model.transform.localPosition = new Vector3(641f, -8.000054f, -258.0005f);
		model.transform.localRotation = Quaternion.Euler(new Vector3(0, -156.13f ,0));

		model.transform.localScale = new Vector3(120, 120, 120);
		model.SetActive (true);

	}

	/// <summary>
	/// Writes the same value to every Text in each array, so each stat can appear on several panels
	/// at once.
	/// </summary>
	public void SetStats(){

		//	Damage Done
		foreach (Text txt in DamageDone) {
			txt.text = InGameStatTracker.i.damageDealt.ToString("0000");
		}

		//	Damage Recieved
		foreach (Text txt in DamageRecieved) {
			txt.text = InGameStatTracker.i.damageTaken.ToString("0000");
		}

		//		Points
		foreach (Text txt in Points) {
			txt.text = PlayerManager.Instance.playerScores[0].ToString("000000");
		}

		//		Enemies Destroyed
		foreach (Text txt in EnemiesDestroyed) {
			txt.text = InGameStatTracker.i.enemiesDestroyed.ToString("0000");
		}

		//		Total Time
		foreach (Text txt in TotalTime) {
			txt.text = TimerText (PlayerManager.Instance.levelTime);
		}


	}

	public void SetFinishedPanel(){

		finishedPanel.SetActive (true);

		FinishedPilot.sprite = SpriteManager.i.pilotHappyFull[currentPilot];
		SetStats ();
	}

	public void SetFailPanel(){

		failPanel.SetActive (true);

		failedPilot.sprite = SpriteManager.i.pilotAngryFull[currentPilot];

		failedObjectiveText.text = ObjectiveManager.i.GetActiveObjective ().UnlockedDescription;

	}

	/// <summary>
	/// Clears the static pause and game-over flags and saves before reloading the gameplay scene.
	/// This save also persists skill points and unlocks changed on this screen.
	/// </summary>
	public void Restart(){

		GameController.isPaused = false;
		GameController.isGameOver = false;
		SaveDataManager.i.SaveData();

		LoadingScreen.show ("Gameplay Scene");
	}

	public void Quit(){

		GameController.isPaused = false;
		GameController.isGameOver = false;
		SaveDataManager.i.SaveData();
		// Objective 63 stores 3 and any objective other than 0 stores 2. Objective 0 leaves
		// ReplayIntro unchanged.
		if(ObjectiveManager.i.activeObjectiveIndex == 63)
		{
			PlayerPrefs.SetInt("ReplayIntro", 3);
		}
       else if(ObjectiveManager.i.activeObjectiveIndex != 0)
        {
            PlayerPrefs.SetInt("ReplayIntro", 2);
        }
		
        LoadingScreen.show ("MainMenu");
	}

	public void QuitToOS(){

		SaveDataManager.i.SaveData();
		Application.Quit ();
	}


	/// <summary>
	/// Loads the pilot's saved skill levels into skillPoints and fills the three skill rows.
	/// Callers must set extraPts before calling, because it is taken here as the number of points
	/// available.
	/// </summary>
	public void SetLevelUpWindow(){

        switch ((Characters)currentPilot)
        {
            case Characters.ANDREA:
                skillPoints[0] = SaveDataManager.i.save.andrea_Skill1Points;
                skillPoints[1] = SaveDataManager.i.save.andrea_Skill2Points;
                skillPoints[2] = SaveDataManager.i.save.andrea_Skill3Points;
                break;
            case Characters.EVA:
                skillPoints[0] = SaveDataManager.i.save.eva_Skill1Points;
                skillPoints[1] = SaveDataManager.i.save.eva_Skill2Points;
                skillPoints[2] = SaveDataManager.i.save.eva_Skill3Points;
                break;
            case Characters.HAYDE:
                skillPoints[0] = SaveDataManager.i.save.hayde_Skill1Points;
                skillPoints[1] = SaveDataManager.i.save.hayde_Skill2Points;
                skillPoints[2] = SaveDataManager.i.save.hayde_Skill3Points;
                break;
            case Characters.HINA:
                skillPoints[0] = SaveDataManager.i.save.hina_Skill1Points;
                skillPoints[1] = SaveDataManager.i.save.hina_Skill2Points;
                skillPoints[2] = SaveDataManager.i.save.hina_Skill3Points;
                break;
            case Characters.SIL:
                skillPoints[0] = SaveDataManager.i.save.sil_Skill1Points;
                skillPoints[1] = SaveDataManager.i.save.sil_Skill2Points;
                skillPoints[2] = SaveDataManager.i.save.sil_Skill3Points;
                break;
            case Characters.ROB:
                skillPoints[0] = SaveDataManager.i.save.rob_Skill1Points;
                skillPoints[1] = SaveDataManager.i.save.rob_Skill2Points;
                skillPoints[2] = SaveDataManager.i.save.rob_Skill3Points;
                break;
        }

		skillNameLvl [0].text = pilotInfo [currentPilot].skillNames[0];
		skillNameLvl [1].text = pilotInfo [currentPilot].skillNames[1];
		skillNameLvl [2].text = pilotInfo [currentPilot].skillNames[2];

		skillLevelLvl [0].text = "Level " + skillPoints [0].ToString ();
		skillLevelLvl [1].text = "Level " + skillPoints [1].ToString ();
		skillLevelLvl [2].text = "Level " + skillPoints [2].ToString ();

		skillDescription [0].text = pilotInfo [currentPilot].skillDescriptions [0];
		skillDescription [1].text = pilotInfo [currentPilot].skillDescriptions [1];
		skillDescription [2].text = pilotInfo [currentPilot].skillDescriptions [2];

		// Skill icons are stored three per pilot in pilot order; for example, pilot 2 uses icons
		// 6, 7 and 8.
		skillIconLvl [0].sprite = SpriteManager.i.pilotSkillIcons [(currentPilot*3)];
		skillIconLvl [1].sprite = SpriteManager.i.pilotSkillIcons [(currentPilot*3)+1];
		skillIconLvl [2].sprite = SpriteManager.i.pilotSkillIcons [(currentPilot*3)+2];

		EventSystem.current.SetSelectedGameObject (confirmButton);
		initExtraPts = extraPts;

		extraPtsText.text = extraPts.ToString ();
	}

	/// <summary>
	/// Copies skillPoints back into the in-memory save for the current pilot. Nothing is written to
	/// disk until SaveDataManager.SaveData runs.
	/// </summary>
	public void SaveLevelUp(){
		switch ((Characters)currentPilot)
		{
		case Characters.ANDREA:
			SaveDataManager.i.save.andrea_Skill1Points = skillPoints [0];
			SaveDataManager.i.save.andrea_Skill2Points = skillPoints [1];
			SaveDataManager.i.save.andrea_Skill3Points = skillPoints [2];
			break;
		case Characters.EVA:
			SaveDataManager.i.save.eva_Skill1Points = skillPoints [0];
			SaveDataManager.i.save.eva_Skill2Points = skillPoints [1];
			SaveDataManager.i.save.eva_Skill3Points = skillPoints [2];
			break;
		case Characters.HAYDE:
			SaveDataManager.i.save.hayde_Skill1Points = skillPoints [0];
			SaveDataManager.i.save.hayde_Skill2Points = skillPoints [1];
			SaveDataManager.i.save.hayde_Skill3Points = skillPoints [2];
			break;
		case Characters.HINA:
			SaveDataManager.i.save.hina_Skill1Points = skillPoints [0];
			SaveDataManager.i.save.hina_Skill2Points = skillPoints [1];
			SaveDataManager.i.save.hina_Skill3Points = skillPoints [2];
			break;
		case Characters.SIL:
			SaveDataManager.i.save.sil_Skill1Points = skillPoints [0];
			SaveDataManager.i.save.sil_Skill2Points = skillPoints [1];
			SaveDataManager.i.save.sil_Skill3Points = skillPoints [2];
			break;
		case Characters.ROB:
			SaveDataManager.i.save.rob_Skill1Points = skillPoints [0];
			SaveDataManager.i.save.rob_Skill2Points = skillPoints [1];
			SaveDataManager.i.save.rob_Skill3Points = skillPoints [2];
			break;
		}
	}

	public void UpdateLevelBox(){
		skillLevelLvl [0].text = "Level " + skillPoints [0].ToString ();
		skillLevelLvl [1].text = "Level " + skillPoints [1].ToString ();
		skillLevelLvl [2].text = "Level " + skillPoints [2].ToString ();
		extraPtsText.text = extraPts.ToString ();
	}

	/// <summary>
	/// Spends one point on the given skill (0 to 2). The confirm button appears and takes focus
	/// only once every point is spent.
	/// </summary>
	public void IncreaseStat(int skill){
		if (extraPts > 0) {
			skillPoints [skill]++;
			extraPts--;

			UpdateLevelBox ();

			if (extraPts == 0) {
				confirmButton.SetActive (true);
				EventSystem.current.SetSelectedGameObject (confirmButton);
			}
		}
	}

	public void DecreaseStat(int skill){
		// Points can be taken back from any skill above zero, as long as the number returned does
		// not exceed the number spent. Taking a point back hides the confirm button again.
		if (skillPoints [skill] > 0 && extraPts < initExtraPts) {
			skillPoints [skill]--;
			extraPts++;

			UpdateLevelBox ();

			if (extraPts != 0) {
				confirmButton.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Saves the allocation, then hands off to the upgrade window. Only the last step of the
	/// level-up flow opens the blueprint page.
	/// </summary>
	public void ConfirmStats(){
		SaveLevelUp ();

		levelPanel.SetActive (false);

		OpenUpgradeWindow ();
	}

	/// <summary>
	/// Re-enables the pick buttons and disables the confirm button each time, because the window
	/// reopens once for each extra level.
	/// </summary>
	public void OpenUpgradeWindow(){
		foreach(Selectable upgradeButton in upgradebuttons){
			upgradeButton.interactable = true;
		}
		upgradeConfirmbutton.interactable = false;

		LoadUpgradeWindow ();

		upgradeWindow.SetActive (true);

		EventSystem.current.SetSelectedGameObject (button1);	
	}	

    public void LoadUpgradeWindow()
    {
        // Each button fills its own slot and selection field, so all three are rerolled on every
        // open.
        LoadFirstButton();
        LoadSecondButton();
        LoadThirdButton();
    }

    /// <summary>
    /// Fills slot 0, trying categories in order: upgrades, then weapons, then wingman upgrades. The
    /// flag becomes true as soon as any entry in a category is still locked.
    /// </summary>
    public void LoadFirstButton()
    {
        bool allUpgradesUnlocked = false;

        // Starts at 1, so upgrade entry 0 is never offered.
        for (int i = 1; i < ContentManager.i.loadedData.isUpgradeUnlocked.Length; i++)
        {
            if (ContentManager.i.loadedData.isUpgradeUnlocked[i].isUnlocked) continue;
            else allUpgradesUnlocked = true;
        }

        if (allUpgradesUnlocked)
        {
            // Random.Range with ints excludes the upper bound, so this draws 1 to 34. The draw
            // repeats until it finds a locked upgrade.
            int upgrade = UnityEngine.Random.Range(1, 35);

            while (ContentManager.i.loadedData.isUpgradeUnlocked[upgrade].isUnlocked) upgrade = UnityEngine.Random.Range(1, 35);

            Names[0].text = Upgrades[upgrade].Name;
            Descriptions[0].text = Upgrades[upgrade].Description;
            Sprites[0].sprite = SpriteManager.i.upgradeIcons[upgrade];
            firstSelection = upgrade;
            return;
        }

        allUpgradesUnlocked = false;
        for (int i = 0; i < ContentManager.i.loadedData.isWeaponUnlocked.Length; i++)
        {
            if (ContentManager.i.loadedData.isWeaponUnlocked[i].isUnlocked) continue;
            else allUpgradesUnlocked = true;
        }

        if (allUpgradesUnlocked)
        {
            // Draws 0 to 11 and repeats until it finds a locked weapon.
            int weapon = UnityEngine.Random.Range(0, 12);

            while (ContentManager.i.loadedData.isWeaponUnlocked[weapon].isUnlocked) weapon = UnityEngine.Random.Range(0, 12);

            Names[0].text = Weapons[weapon].Name;
            Descriptions[0].text = Weapons[weapon].Description;
            Sprites[0].sprite = SpriteManager.i.weaponIcons[weapon];
            // Stored as a negative number so SelectUpgrade can tell weapons from upgrades; weapon
            // 0 becomes 0, which is still read as a weapon.
            firstSelection = -weapon;
            return;
        }

        allUpgradesUnlocked = false;
        for (int i = 0; i < 6; i++)
        {
            if (ContentManager.i.loadedData.isWingmanUpgradeUnlocked[i].isUnlocked) continue;
            else allUpgradesUnlocked = true;
        }

        if (allUpgradesUnlocked)
        {
            // Wingman upgrades are drawn as 38 to 43 and shifted down by 38 to index the 6-entry
            // arrays; for example, 40 maps to entry 2.
            int wingmanUpgrade = UnityEngine.Random.Range(38, 44);

            while (ContentManager.i.loadedData.isWingmanUpgradeUnlocked[wingmanUpgrade - 38].isUnlocked) wingmanUpgrade = UnityEngine.Random.Range(38, 44);

            Names[0].text = WingmanUpgrades[wingmanUpgrade - 38].Name;
            Descriptions[0].text = WingmanUpgrades[wingmanUpgrade - 38].Description;
            Sprites[0].sprite = SpriteManager.i.wingmanIcons[wingmanUpgrade - 38];
            firstSelection = wingmanUpgrade;
            return;
        }

        // When every category is fully unlocked, the slot shows placeholder text and the last
        // neutral pilot sprite. firstSelection keeps its earlier value.
        Names[0].text = "No Upgrades Left";
        Descriptions[0].text = "No Upgrades Left";
        Sprites[0].sprite = SpriteManager.i.pilotNeutralFull[SpriteManager.i.pilotNeutralFull.Length - 1];
    }

    /// <summary>
    /// Same as LoadFirstButton for slot 1, but tries weapons first, then upgrades, then wingman
    /// upgrades.
    /// </summary>
    public void LoadSecondButton()
    {
        bool allUpgradesUnlocked = false;

        for (int i = 0; i < ContentManager.i.loadedData.isWeaponUnlocked.Length; i++)
        {
            if (ContentManager.i.loadedData.isWeaponUnlocked[i].isUnlocked) continue;
            else allUpgradesUnlocked = true;
        }

        if (allUpgradesUnlocked)
        {
            int weapon = UnityEngine.Random.Range(0, 12);

            while (ContentManager.i.loadedData.isWeaponUnlocked[weapon].isUnlocked) weapon = UnityEngine.Random.Range(0, 12);

            Names[1].text = Weapons[weapon].Name;
            Descriptions[1].text = Weapons[weapon].Description;
            Sprites[1].sprite = SpriteManager.i.weaponIcons[weapon];
            secondSelection = -weapon;
            return;
        }

        allUpgradesUnlocked = false;
        for (int i = 1; i < ContentManager.i.loadedData.isUpgradeUnlocked.Length; i++)
        {
            if (ContentManager.i.loadedData.isUpgradeUnlocked[i].isUnlocked) continue;
            else allUpgradesUnlocked = true;
        }

        if (allUpgradesUnlocked)
        {
            int upgrade = UnityEngine.Random.Range(1, 35);

            while (ContentManager.i.loadedData.isUpgradeUnlocked[upgrade].isUnlocked) upgrade = UnityEngine.Random.Range(1, 35);

            Names[1].text = Upgrades[upgrade].Name;
            Descriptions[1].text = Upgrades[upgrade].Description;
            Sprites[1].sprite = SpriteManager.i.upgradeIcons[upgrade];
            secondSelection = upgrade;
            return;
        }

        allUpgradesUnlocked = false;
        for (int i = 0; i < 6; i++)
        {
            if (ContentManager.i.loadedData.isWingmanUpgradeUnlocked[i].isUnlocked)  continue;
            else allUpgradesUnlocked = true;
        }

        if (allUpgradesUnlocked)
        {
            int wingmanUpgrade = UnityEngine.Random.Range(38, 44);

            while (ContentManager.i.loadedData.isWingmanUpgradeUnlocked[wingmanUpgrade-38].isUnlocked) wingmanUpgrade = UnityEngine.Random.Range(38, 44);

            Names[1].text = WingmanUpgrades[wingmanUpgrade - 38].Name;
            Descriptions[1].text = WingmanUpgrades[wingmanUpgrade - 38].Description;
            Sprites[1].sprite = SpriteManager.i.wingmanIcons[wingmanUpgrade - 38];
            secondSelection = wingmanUpgrade;
            return;
        }

        Names[1].text = "No Upgrades Left";
        Descriptions[1].text = "No Upgrades Left";
        Sprites[1].sprite = SpriteManager.i.pilotNeutralFull[SpriteManager.i.pilotNeutralFull.Length - 1];
    }

    /// <summary>
    /// Same scheme for slot 2, trying wingman upgrades first, then upgrades, then weapons.
    /// </summary>
    public void LoadThirdButton()
    {
        bool allUpgradesUnlocked = false;

        for (int i = 0; i < 6; i++)
        {
            if (ContentManager.i.loadedData.isWingmanUpgradeUnlocked[i].isUnlocked) continue;
            else allUpgradesUnlocked = true;
        }

        if (allUpgradesUnlocked)
        {
            int wingmanUpgrade = UnityEngine.Random.Range(38, 44);

            while (ContentManager.i.loadedData.isWingmanUpgradeUnlocked[wingmanUpgrade - 38].isUnlocked) wingmanUpgrade = UnityEngine.Random.Range(38, 44);

            Names[2].text = WingmanUpgrades[wingmanUpgrade - 38].Name;
            Descriptions[2].text = WingmanUpgrades[wingmanUpgrade - 38].Description;
            Sprites[2].sprite = SpriteManager.i.wingmanIcons[wingmanUpgrade - 38];
            thirdSelection = wingmanUpgrade;
            return;
        }

        allUpgradesUnlocked = false;
        for (int i = 1; i < ContentManager.i.loadedData.isUpgradeUnlocked.Length; i++)
        {
            if (ContentManager.i.loadedData.isUpgradeUnlocked[i].isUnlocked) continue;
            else allUpgradesUnlocked = true;
        }

        if (allUpgradesUnlocked)
        {
            int upgrade = UnityEngine.Random.Range(1, 35);

            while (ContentManager.i.loadedData.isUpgradeUnlocked[upgrade].isUnlocked) upgrade = UnityEngine.Random.Range(1, 35);

            Names[2].text = Upgrades[upgrade].Name;
            Descriptions[2].text = Upgrades[upgrade].Description;
            Sprites[2].sprite = SpriteManager.i.upgradeIcons[upgrade];
            thirdSelection = upgrade;
            return;
        }

        allUpgradesUnlocked = false;
        for (int i = 0; i < ContentManager.i.loadedData.isWeaponUnlocked.Length; i++)
        {
            if (ContentManager.i.loadedData.isWeaponUnlocked[i].isUnlocked) continue;
            else allUpgradesUnlocked = true;
        }

        if (allUpgradesUnlocked)
        {
            int weapon = UnityEngine.Random.Range(0, 12);

            while (ContentManager.i.loadedData.isWeaponUnlocked[weapon].isUnlocked) weapon = UnityEngine.Random.Range(0, 12);

            Names[2].text = Weapons[weapon].Name;
            Descriptions[2].text = Weapons[weapon].Description;
            Sprites[2].sprite = SpriteManager.i.weaponIcons[weapon];
            thirdSelection = -weapon;
            return;
        }

        Names[2].text = "No Upgrades Left";
        Descriptions[2].text = "No Upgrades Left";
        Sprites[2].sprite = SpriteManager.i.pilotNeutralFull[SpriteManager.i.pilotNeutralFull.Length - 1];
    }

    /// <summary>
    /// Decodes the chosen button's selection and unlocks it in ContentManager's loaded data. The
    /// popup coroutine starts first and runs alongside the rest of this method.
    /// </summary>
    public void SelectUpgrade(int button)
    {
        int selection = 0;

        if (button == 0)
        {
            selection = firstSelection;
        }
        else if (button == 1) selection = secondSelection;
        else if (button == 2) selection = thirdSelection;
        Debug.Log("Selecting Upgrade");
        StartCoroutine(ToggleConfirmationWindow());
        // Zero or negative means a weapon (its absolute value is the index), 1 to 34 an upgrade,
        // and anything from 35 up a wingman upgrade, shifted down by 38.
        if (selection <= 0)
        {

            ContentManager.i.loadedData.isWeaponUnlocked[Mathf.Abs(selection)].isUnlocked = true;
            Debug.Log(ContentManager.i.loadedData.isWeaponUnlocked[Mathf.Abs(selection)].isUnlocked.ToString());
            // While more than one gained level remains, the window reopens with fresh picks. On
            // the last pick the window stays open until CloseUpgradeWindow runs.
            if (levelDiff > 1)
            {
                levelDiff--;
                OpenUpgradeWindow();
            }
        }
        else if (selection < 35)
        {
            ContentManager.i.loadedData.isUpgradeUnlocked[selection].isUnlocked = true;
            if (levelDiff > 1)
            {
                levelDiff--;
                OpenUpgradeWindow();
            }
        }
        else
        {
            ContentManager.i.loadedData.isWingmanUpgradeUnlocked[selection-38].isUnlocked = true;
            if (levelDiff > 1)
            {
                levelDiff--;
                OpenUpgradeWindow();
            }
        }
    }

    /// <summary>
    /// Shows the confirmation popup for one second, then moves focus to the upgrade window's
    /// confirm control.
    /// </summary>
    public IEnumerator ToggleConfirmationWindow()
    {
        confirmationPopup.SetActive(true);
        yield return new WaitForSeconds(1f);
        confirmationPopup.SetActive(false);
        EventSystem.current.SetSelectedGameObject(upgradeConfirmWindow.gameObject);

    }

    /// <summary>
    /// Counts down levelDifference separately from levelDiff. The window reopens until one level is
    /// left, and then it closes and, if any blueprints were collected, the blueprint page opens.
    /// </summary>
    public void CloseUpgradeWindow(){
		if (levelDifference > 1) {
			levelDifference--;
			OpenUpgradeWindow ();
		} else {
			upgradeWindow.SetActive (false);


			EventSystem.current.SetSelectedGameObject (button);
			if (PlayerManager.Instance.blueprintsCollected >= 1) {
				OpenBlueprintPage ();
			}
		}
	}

	/// <summary>
	/// Awards a blueprint through CreatePlane before the page is shown.
	/// </summary>
	public void OpenBlueprintPage(){
		CreatePlane ();
		EventSystem.current.SetSelectedGameObject (bpConfirmButton);
		BlueprintPage.SetActive (true);
	}

	public void CloseBlueprintPage(){
		BlueprintPage.SetActive (false);
		EventSystem.current.SetSelectedGameObject (button);
	}

	/// <summary>
	/// Awards another blueprint while any remain; otherwise closes the page.
	/// </summary>
	public void CollectBlueprint(){
		if(PlayerManager.Instance.blueprintsCollected > 0){
			CreatePlane ();
		}else{
			CloseBlueprintPage ();
		}
				
	}

	/// <summary>
	/// Shows the confirmation for one second, waits a further 0.2 seconds, then closes the
	/// blueprint page.
	/// </summary>
	public IEnumerator CyclePrints(){
		blueprintConfirmWindow.SetActive (true);
		yield return new WaitForSeconds(1.0f);
		blueprintConfirmWindow.SetActive (false);
		yield return new WaitForSeconds (0.2f);
		CloseBlueprintPage ();
	}

	public void CreatePlane(){

		// The count drops before the max-level check, so a blueprint is used up even when every
		// plane is already at level 7 and nothing is upgraded.
		PlayerManager.Instance.blueprintsCollected--;

        if (PlaneCollection.i.stats.TrueForAll(s => s.level >= 7)) return;

        // Draws planes at random until it finds one below level 7. The TrueForAll check above
        // ensures such a plane exists.
        int randomPrint = UnityEngine.Random.Range(0, PlaneCollection.i.stats.Count);



        while (PlaneCollection.i.stats[randomPrint].level >= 7)
        {
            randomPrint = UnityEngine.Random.Range(0, PlaneCollection.i.stats.Count);
        }

		PlaneCollection.i.UpgradePlane(randomPrint);

		SetBlueprint (randomPrint);
	}

	public void SetBlueprint(int index){
		PlaneType type = PlaneCollection.i.stats [index].type;
		// Loads the sprite for the plane's new level from Resources, at a path built as the type
		// name, a folder, and then type_level; for example, a level 3 plane loads
		// "<type>/<type>_3".
		Sprite s = Resources.Load ("Blueprints/BluePrints/Maps/" + type.ToString () + "/" + type.ToString () + "_" + (PlaneCollection.i.stats[index].level).ToString (), typeof(Sprite)) as Sprite;
		BlueprintSpawnPoint.GetComponent<Image> ().sprite = s;
	}

	/// <summary>
	/// Formats seconds as minutes:seconds.hundredths; for example, 75.5 gives "1:15.50".
	/// </summary>
	public string TimerText(float time){
		return string.Format ("{0:0}:{1:00}.{2:00}", 
			Mathf.Floor (time/60), 
			Mathf.Floor(time) % 60, 
			Mathf.Floor((time * 100) % 100));
	}

    
}

/// <summary>
/// Serializable so Upgrades, Weapons and WingmanUpgrades can be filled in the Unity inspector; each
/// entry is a display name and description for one upgrade button.
/// </summary>
[Serializable]
public class WindowStat{
	public string Name;
	public string Description;
}
