/*
 * Drives the main menu screen. It reads the saved pilot and loadout preset, then shows the pilot's
 * portrait, skills and XP. It spawns a 3D model of the preset's plane with its stats and upgrade
 * icons, and lets player 0 cycle pilots and presets with Rewired buttons. currentPilot and
 * currentPreset are the shared state: the cycling methods change them, then a coroutine waits to
 * the end of the frame, redraws through RefreshPilot or SetPlaneModel and writes the choice back
 * through SaveSelections. Refresh is the full redraw, run from Start when this menu is current,
 * and the play buttons save the selection before loading the gameplay scene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Extends Menu, so IsOpen, _animator and the CanvasGroup toggling in the base Update apply to this
/// screen too.
/// </summary>
public class MainMenu : Menu {

	public GameObject playButton;

	public Image selectedPilot;
	[NonSerialized]
	public GameObject model;
	public Transform modelPos;

	[HideInInspector]
	public int currentPilot;
    [HideInInspector]
    public int currentPreset;
	/// <summary>
	/// Six sliders and six labels in the order armor, speed, damage, tech, special, wings; SetStats
	/// writes indices 0 to 5 of each.
	/// </summary>
	public Slider[]stats;
	public Text[] statNumbers; 
	public Image planeName;

    /// <summary>
    /// Rewired player 0, the only input source this menu reads.
    /// </summary>
    private Rewired.Player p;

    public GameObject campaignButton;

	public GameObject planePilotObject;
	public Animator planeAnimator;
	public Image[] upgrades;
	public Image[] weaponUpgrades;
	public Image[] wingmanUpgrades;

	public Image[] pilotSkills;
	public Text[] pilotSkillPoints;
	public Image pilotName;
	public Slider xpBar;
	public Text level;
	public Image prevButton;
	public Image nextButton;


	/// <summary>
	/// True while the play sub-menu is open; set only by PlaySubMenu and CLoseSubMenu, and read by
	/// Refresh and ExitButton to choose the focused button and what cancel does.
	/// </summary>
	public bool subMenuOpen;


	public Animator loadoutAnimator;

	public GameObject quitDialogue;
	public GameObject quitNo;

	/// <summary>
	/// Selection saved when the quit dialogue opens so ExitQuitDialogue can put focus back.
	/// </summary>
	private GameObject previousButton;


	public void Start(){
		p = Rewired.ReInput.players.GetPlayer (0);
		GameController.isHardcore = false;
		currentPilot = SaveDataManager.i.save.selectedPilot;
        // currentPreset is read from selectedPlane here, but SetPlaneModel replaces it with
        // selectedPreset as soon as Refresh runs.
        currentPreset = SaveDataManager.i.save.selectedPlane;
		// Only redraws when this is the active menu; otherwise the redraw waits for a later
		// Refresh call.
		if (MenuManager.Instance.CurrentMenu == this) {
			Refresh ();
		}
	}

	public void Refresh(){
		if (!planePilotObject.activeInHierarchy) {
			planePilotObject.SetActive (true);
		}
		// Restarts the plane animator from Empty unless it is already in the loop state; a plane
		// left in FlyOut is reset as well, and flyOut is cleared so it doesn't leave again.
		if (!planeAnimator.GetCurrentAnimatorStateInfo (0).IsName ("UI_MainMenu Plane Loop") || planeAnimator.GetCurrentAnimatorStateInfo (0).IsName ("FlyOut")) {
			planeAnimator.Play ("Empty");
		}
		planeAnimator.SetBool ("flyOut", false);
		RefreshPilot();
        
        SetPlaneModel();
		// clear all selected objects, setting one button as always native
		EventSystem.current.SetSelectedGameObject(null);
        
		if (subMenuOpen){
			EventSystem.current.SetSelectedGameObject(campaignButton);
		}else{
			EventSystem.current.SetSelectedGameObject(playButton);
			// Calls the button's select handler directly as well, so its selected look shows right
			// after the selection was cleared above.
			playButton.GetComponent<Button>().OnSelect(null);
		}


	}


	public void RefreshPilot(){
		selectedPilot.sprite = SpriteManager.i.pilotHappyFull[currentPilot];
		SetPilotSkills ();
	}

	public void SetStats(){
		// Each stat is shown as a fraction of 150: armor 75 gives a slider value of 0.5.
		stats [0].value = PlaneCollection.i.stats [currentPreset].armor / 150f;
		stats [1].value = PlaneCollection.i.stats [currentPreset].speed / 150f;
		stats [2].value = PlaneCollection.i.stats [currentPreset].damage / 150f;
		stats [3].value = PlaneCollection.i.stats [currentPreset].tech / 150f;
		stats [4].value = PlaneCollection.i.stats [currentPreset].special / 150f;
        stats [5].value = PlaneCollection.i.stats [currentPreset].wings / 150f;

        // Format "00" pads to at least two digits: 7 shows as "07", 120 as "120".
        statNumbers [0].text = PlaneCollection.i.stats [currentPreset].armor.ToString ("00");
		statNumbers [1].text = PlaneCollection.i.stats [currentPreset].speed.ToString ("00");
		statNumbers [2].text = PlaneCollection.i.stats [currentPreset].damage.ToString ("00");
		statNumbers [3].text = PlaneCollection.i.stats [currentPreset].tech.ToString ("00");
		statNumbers [4].text = PlaneCollection.i.stats [currentPreset].special.ToString ("00");
        statNumbers [5].text = PlaneCollection.i.stats [currentPreset].wings.ToString ("00");
	}

	public void ReturnToMainMenu(){
		LoadingScreen.show ("MainMenu");
	}

	public void SetPlaneModel(){
		//searches plane collection and instantiates the appropriate model
        currentPreset = SaveDataManager.i.save.selectedPreset;
        // Guards the stats index read below: a saved preset of 25 becomes 19, and -1 becomes 0.
        currentPreset = Mathf.Clamp(currentPreset, 0, 19);
        PlaneType type = PlaneCollection.i.stats[currentPreset].type;
        if (model != null)
            Destroy (model);
		// The path is built from the PlaneType name, so a type named X loads
		// PlayerPlanes/_MainMenu/X_Menu; if no such prefab exists, prefab is null and Instantiate
		// throws.
		GameObject prefab = Resources.Load("PlayerPlanes/_MainMenu/"+type+"_Menu",typeof(GameObject)) as GameObject;
		model = Instantiate (prefab, Vector3.zero, Quaternion.identity);
		model.name = "Plane";
		// Scale is captured before SetParent because parenting with worldPositionStays true
		// rewrites localScale to keep the world scale; restoring it keeps the prefab's own scale
		// under modelPos.
		Vector3 s = model.transform.localScale;
		model.transform.SetParent (modelPos, true);
		model.transform.localPosition = Vector3.zero;
		model.transform.localRotation = Quaternion.identity;
		model.transform.localScale = s;
		model.SetActive (true);
		// Icons, stats and navigation buttons all read currentPreset, so they are refreshed only
		// after it has been reloaded and clamped above.
		SetUpgradeImages ();


        SetButtons();

	}

    public override void Update()
    {
        base.Update();

        // PrevItem and NextItem cycle pilots, PrevItem1 and NextItem1 cycle plane presets, and
        // StatCheck plays the stat animation; all are ignored while the menu isn't open.
        if (IsOpen && p.GetButtonDown("PrevItem"))
            PrevPilot();
        if (IsOpen && p.GetButtonDown("NextItem"))
            NextPilot();

        if (IsOpen && p.GetButtonDown("PrevItem1"))
            PrevPlane();
        if (IsOpen && p.GetButtonDown("NextItem1"))
            NextPlane();

        if (IsOpen && p.GetButtonDown("StatCheck"))
            CheckStats();

		// Cancel only acts while the menu animator is in a visible state, not Closed,
		// MainMenuEmpty or Closing, so a press during the close animation doesn't run ExitButton
		// again.
		if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Closed")) {
			if (!_animator.GetCurrentAnimatorStateInfo (0).IsName ("MainMenuEmpty")) {
				if (p.GetButtonDown ("UICancel")) {
					if (!_animator.GetCurrentAnimatorStateInfo (0).IsName ("Closing"))
						ExitButton ();
				}
			}
		}
    }

    public void ExitScreen()
    {

    }

	public void SetUpgradeImages(){
        // The plane type's enum value indexes planeNames here and planeIcons in SetButtons, so
        // both arrays follow PlaneType order.
        planeName.sprite = SpriteManager.i.planeNames[(int)PlaneCollection.i.stats[currentPreset].type];
        SetStats (); 
		upgrades [0].sprite = SpriteManager.i.upgradeIcons[PlaneCollection.i.stats[currentPreset].upgradeSlot1];
		upgrades [1].sprite = SpriteManager.i.upgradeIcons[PlaneCollection.i.stats[currentPreset].upgradeSlot2];
        weaponUpgrades[0].sprite = SpriteManager.i.weaponIcons[PlaneCollection.i.stats[currentPreset].selectedWeapon];
        // The second weapon icon is shown only when either upgrade slot holds DUALWEAPONRY.
        if(PlaneCollection.i.stats[currentPreset].upgradeSlot1 == (int)UpgradeType.DUALWEAPONRY || PlaneCollection.i.stats[currentPreset].upgradeSlot2 == (int)UpgradeType.DUALWEAPONRY)
        {
            weaponUpgrades[1].transform.gameObject.SetActive(true);
            weaponUpgrades[1].sprite = SpriteManager.i.weaponIcons[PlaneCollection.i.stats[currentPreset].secondaryWeapon];
        }
        else
        {
            weaponUpgrades[1].transform.gameObject.SetActive(false);
        }

        // A stored wingman upgrade value is offset by 38 into wingmanIcons: a value of 40 shows
        // wingmanIcons[2], while a value of 0 shows upgradeIcons[0] instead.
        if (PlaneCollection.i.stats[currentPreset].hunterUpgrade1 != 0)
        {
            wingmanUpgrades[0].sprite = SpriteManager.i.wingmanIcons[PlaneCollection.i.stats[currentPreset].hunterUpgrade1 - 38];
        }
		else 
			wingmanUpgrades[0].sprite = SpriteManager.i.upgradeIcons[0];

        if (PlaneCollection.i.stats[currentPreset].shieldUpgrade1 != 0)
        {
            wingmanUpgrades[1].sprite = SpriteManager.i.wingmanIcons[PlaneCollection.i.stats[currentPreset].shieldUpgrade1 - 38];
        }
        else
            wingmanUpgrades[1].sprite = SpriteManager.i.upgradeIcons[0];

        // The third and fourth wingman slots are filled only when a slot holds NEXTGENWINGMAN;
        // this branch plays the parent's extra-wingman animation and doesn't call SetActive on
        // those icons, while the else branch deactivates them.
        if (PlaneCollection.i.stats[currentPreset].upgradeSlot1 == (int)UpgradeType.NEXTGENWINGMAN || PlaneCollection.i.stats[currentPreset].upgradeSlot2 == (int)UpgradeType.NEXTGENWINGMAN)
        {
            wingmanUpgrades[2].transform.parent.gameObject.GetComponent<Animator>().Play("UI_Wingman Extra ONOFF");
            if (PlaneCollection.i.stats[currentPreset].hunterUpgrade2 != 0)
            {
                wingmanUpgrades[2].sprite = SpriteManager.i.wingmanIcons[PlaneCollection.i.stats[currentPreset].hunterUpgrade2 - 38];
            }
            else
                wingmanUpgrades[2].sprite = SpriteManager.i.upgradeIcons[0];

            if (PlaneCollection.i.stats[currentPreset].shieldUpgrade2 != 0)
            {
                wingmanUpgrades[3].sprite = SpriteManager.i.wingmanIcons[PlaneCollection.i.stats[currentPreset].shieldUpgrade2 - 38];
            }
            else
                wingmanUpgrades[3].sprite = SpriteManager.i.upgradeIcons[0];
        }
        else
        {
            wingmanUpgrades[2].transform.gameObject.SetActive(false);
            wingmanUpgrades[3].transform.gameObject.SetActive(false);
        }
        

	}
	//fills in the appropriate UI data and images for pilots
	public void SetPilotSkills(){
		pilotName.sprite = SpriteManager.i.pilotNames [currentPilot];
		// Skill icons are stored three per pilot in Characters order: pilot 2 uses indices 6, 7
		// and 8.
		pilotSkills [0].sprite = SpriteManager.i.pilotSkillIcons[currentPilot*3];
		pilotSkills [1].sprite = SpriteManager.i.pilotSkillIcons[currentPilot*3+1];
		pilotSkills [2].sprite = SpriteManager.i.pilotSkillIcons[currentPilot*3+2];
		// Each case reads that pilot's own save fields; a Characters value with no case here
		// leaves the previous pilot's skill points, level and XP on screen.
		switch ((Characters)currentPilot) {
		case Characters.ANDREA:
			pilotSkillPoints [0].text = SaveDataManager.i.save.andrea_Skill1Points.ToString ();
			pilotSkillPoints [1].text = SaveDataManager.i.save.andrea_Skill2Points.ToString ();
			pilotSkillPoints [2].text = SaveDataManager.i.save.andrea_Skill3Points.ToString ();
            level.text = SaveDataManager.i.save.andrea_level.ToString();
			if (SaveDataManager.i.save.andrea_level == 10) { //lock XP bar at max
				// At level 10 the divisor is xpTargets[10], the same entry the lower-level branch
				// clamps to.
				xpBar.value = ((float)(SaveDataManager.i.save.andrea_exp / SaveDataManager.i.save.xpTargets [SaveDataManager.i.save.andrea_level]));
			} else {
				// Below max level the bar is exp over the next level's target: level 3 with 150
				// exp and xpTargets[4] of 300 gives 0.5.
				xpBar.value = (float)SaveDataManager.i.save.andrea_exp/(float)SaveDataManager.i.save.xpTargets [Mathf.Clamp(SaveDataManager.i.save.andrea_level+1,0,10)];
			}
			break;
		case Characters.EVA:
			pilotSkillPoints [0].text = SaveDataManager.i.save.eva_Skill1Points.ToString ();
			pilotSkillPoints [1].text = SaveDataManager.i.save.eva_Skill2Points.ToString ();
			pilotSkillPoints [2].text = SaveDataManager.i.save.eva_Skill3Points.ToString ();
			level.text = SaveDataManager.i.save.eva_level.ToString ();
			if (SaveDataManager.i.save.eva_level == 10) { //lock XP bar at max
				xpBar.value = ((float)(SaveDataManager.i.save.eva_exp / SaveDataManager.i.save.xpTargets [SaveDataManager.i.save.eva_level]));
			} else {
				xpBar.value = (float)SaveDataManager.i.save.eva_exp/(float)SaveDataManager.i.save.xpTargets [Mathf.Clamp(SaveDataManager.i.save.eva_level+1,0,10)];
			}
			break;
		case Characters.HAYDE:
			pilotSkillPoints [0].text = SaveDataManager.i.save.hayde_Skill1Points.ToString ();
			pilotSkillPoints [1].text = SaveDataManager.i.save.hayde_Skill2Points.ToString ();
			pilotSkillPoints [2].text = SaveDataManager.i.save.hayde_Skill3Points.ToString ();
			level.text = SaveDataManager.i.save.hayde_level.ToString ();
			if (SaveDataManager.i.save.hayde_level == 10) { //lock XP bar at max
				xpBar.value = ((float)(SaveDataManager.i.save.hayde_exp / SaveDataManager.i.save.xpTargets [SaveDataManager.i.save.hayde_level]));
			} else {
				xpBar.value = (float)SaveDataManager.i.save.hayde_exp/(float)SaveDataManager.i.save.xpTargets [Mathf.Clamp(SaveDataManager.i.save.hayde_level+1,0,10)];
			}
			break;
		case Characters.HINA:
			pilotSkillPoints [0].text = SaveDataManager.i.save.hina_Skill1Points.ToString ();
			pilotSkillPoints [1].text = SaveDataManager.i.save.hina_Skill2Points.ToString ();
			pilotSkillPoints [2].text = SaveDataManager.i.save.hina_Skill3Points.ToString ();
			level.text = SaveDataManager.i.save.hina_level.ToString ();
			if (SaveDataManager.i.save.hina_level == 10) { //lock XP bar at max
				xpBar.value = ((float)(SaveDataManager.i.save.hina_exp / SaveDataManager.i.save.xpTargets [SaveDataManager.i.save.hina_level]));
			} else {
				xpBar.value = (float)SaveDataManager.i.save.hina_exp/(float)SaveDataManager.i.save.xpTargets [Mathf.Clamp(SaveDataManager.i.save.hina_level+1,0,10)];
			}
			break;
		case Characters.SIL:
			pilotSkillPoints [0].text = SaveDataManager.i.save.sil_Skill1Points.ToString ();
			pilotSkillPoints [1].text = SaveDataManager.i.save.sil_Skill2Points.ToString ();
			pilotSkillPoints [2].text = SaveDataManager.i.save.sil_Skill3Points.ToString ();
			level.text = SaveDataManager.i.save.sil_level.ToString ();
			if (SaveDataManager.i.save.sil_level == 10) { //lock XP bar at max
				xpBar.value = ((float)(SaveDataManager.i.save.sil_exp / SaveDataManager.i.save.xpTargets [SaveDataManager.i.save.sil_level]));
			} else {
				xpBar.value = (float)SaveDataManager.i.save.sil_exp/(float)SaveDataManager.i.save.xpTargets [Mathf.Clamp(SaveDataManager.i.save.sil_level+1,0,10)];
			}
			break;
		case Characters.ROB:
			pilotSkillPoints [0].text = SaveDataManager.i.save.rob_Skill1Points.ToString ();
			pilotSkillPoints [1].text = SaveDataManager.i.save.rob_Skill2Points.ToString ();
			pilotSkillPoints [2].text = SaveDataManager.i.save.rob_Skill3Points.ToString ();
			level.text = SaveDataManager.i.save.rob_level.ToString ();
			if (SaveDataManager.i.save.rob_level == 10) { //lock XP bar at max
				xpBar.value = ((float)(SaveDataManager.i.save.rob_exp / SaveDataManager.i.save.xpTargets [SaveDataManager.i.save.rob_level]));
			} else {
				xpBar.value = (float)SaveDataManager.i.save.rob_exp/(float)SaveDataManager.i.save.xpTargets [Mathf.Clamp(SaveDataManager.i.save.rob_level+1,0,10)];
			}
			break;
		}
	}
	//saves the current pilot and plane selections
	public void SaveSelections(){
		SaveDataManager.i.save.selectedPilot = currentPilot;
        SaveDataManager.i.save.selectedPreset = currentPreset;
		// selectedPlane receives the plane type's enum value, while selectedPreset receives the
		// stats index.
		SaveDataManager.i.save.selectedPlane = (int)PlaneCollection.i.stats [currentPreset].type;
        // The preset's weapons, wingman upgrades and slotted upgrades are copied into the save
        // before SaveData persists it.
        SaveDataManager.i.save.selectedWeapon = PlaneCollection.i.stats[currentPreset].selectedWeapon;
        SaveDataManager.i.save.secondaryWeapon = PlaneCollection.i.stats[currentPreset].secondaryWeapon;
        SaveDataManager.i.save.hunterUpgrade1 = PlaneCollection.i.stats[currentPreset].hunterUpgrade1;
        SaveDataManager.i.save.hunterUpgrade2 = PlaneCollection.i.stats[currentPreset].hunterUpgrade2;
		SaveDataManager.i.save.shieldUpgrade1 = PlaneCollection.i.stats[currentPreset].shieldUpgrade1;
        SaveDataManager.i.save.shieldUpgrade2 = PlaneCollection.i.stats[currentPreset].shieldUpgrade2;
        SaveDataManager.i.save.slottedUpgrade1 = PlaneCollection.i.stats[currentPreset].upgradeSlot1;
        SaveDataManager.i.save.slottedUpgrade2 = PlaneCollection.i.stats[currentPreset].upgradeSlot2;
		SaveDataManager.i.SaveData ();
	}

	public void PlayButton(){
		// isHardcore is a static flag set before the scene load; Start puts it back to false
		// whenever this menu starts.
		GameController.isHardcore = false;
        // The objective index is reset and the selection saved before the scene change, so the
        // chosen loadout is in save data when gameplay loads.
        ObjectiveManager.i.SetActiveIndex(0); 
        SaveSelections();
		LoadingScreen.show ("Gameplay Scene");
	}

	public void PlayHardcoreButton(){
		GameController.isHardcore = true;
		ObjectiveManager.i.SetActiveIndex(0);
		SaveSelections();

		LoadingScreen.show ("Gameplay Scene");
	}

	public void PlayMultiplayer (){
		Debug.LogError ("Not implemented Yet! Don't jump the gun!");
	}

	/// <summary>
	/// Cancel order: an open quit dialogue closes first, then an open sub-menu closes and focus
	/// returns to Play, and only otherwise does the quit dialogue open.
	/// </summary>
	public void ExitButton(){
		
		if (quitDialogue.activeInHierarchy) {
			ExitQuitDialogue ();
		} else {
			if (subMenuOpen) {
				CLoseSubMenu ();
				EventSystem.current.SetSelectedGameObject (playButton);
			} else {
				OpenQuitDialogue ();
			}
		}

	}

	public void ExitToOS(){
		Application.Quit ();
	}

    public void SetButtons()
    {
        // Forward scan for the next preset with level 1 or more, stopping two short of the
        // PlaneType name count per the inline note; it also skips the index equal to the
        // Characters name count minus 2. The first hit shows its plane icon on nextButton.
        for (int i = currentPreset + 1; i < System.Enum.GetNames(typeof(PlaneType)).Length-2; i++ ) //-2 accounts for removing Hurricane from inventory (used in campaign)
        {
			if (i != System.Enum.GetNames (typeof(Characters)).Length - 2) {
				if (PlaneCollection.i.stats [i].level >= 1) {
					nextButton.transform.gameObject.SetActive (true);
					nextButton.sprite = SpriteManager.i.planeIcons [(int)PlaneCollection.i.stats [i].type];
					break;
				} 
			}
        }
		// Backward scan for the nearest earlier preset with level 1 or more, shown on prevButton.
		// Neither scan hides a button when nothing is found, so a button shown earlier keeps its
		// last icon.
		for (int i = currentPreset - 1; i >= 0; i-- )
		{
			if (PlaneCollection.i.stats[i].level >= 1)
			{
				prevButton.transform.gameObject.SetActive(true);
				prevButton.sprite = SpriteManager.i.planeIcons[(int)PlaneCollection.i.stats[i].type];
				break;
			}
		}
    }

	/// <summary>
	/// Works as a toggle: a second call closes the sub-menu. The Play button's Animator stays
	/// disabled while the sub-menu is open and is re-enabled by CLoseSubMenu.
	/// </summary>
	public void PlaySubMenu(){
		if (subMenuOpen == true) {
			CLoseSubMenu ();
			return;
		}
		_animator.Play ("UI_MainMenu Enter Play");
		subMenuOpen = true;
		playButton.GetComponent<Animator> ().enabled = false;

	}

	public void CLoseSubMenu(){
		// Returns early when already closed so the reverse animation isn't replayed.
		if (subMenuOpen == false) {
			return;
		}
		_animator.Play ("UI_MainMenu Enter Play Reverse");
		playButton.GetComponent<Animator> ().enabled = true;
		subMenuOpen = false;

	}

	public void HangarButton(){
		LoadingScreen.show ("Hangar");
	}

	public void NextPilot(){
		// Resets the load-out animation and stops any pending reversePilot or reverseAnimation so
		// only the latest press redraws; it also stops a SetCurrentDelayed started by the base
		// Menu.
		loadoutAnimator.Play ("Empty");
        StopAllCoroutines();
        
		//no need to check when already max pilots
		if (currentPilot >= System.Enum.GetNames (typeof(Characters)).Length - 2)
			return;
        
		// With N Characters names, this checks pilots currentPilot+1 up to N-4 and picks the first
		// unlocked one.
		for (int i = currentPilot; i < System.Enum.GetNames (typeof(Characters)).Length - 4; i ++ ){
			if (i != System.Enum.GetNames (typeof(Characters)).Length - 4)
				if (ContentManager.i.loadedData.isPilotUnlocked [i + 1].isUnlocked == true) {
					currentPilot = i + 1;
					currentPilot = Mathf.Clamp (currentPilot, 0, System.Enum.GetNames (typeof(Characters)).Length - 2);
					StartCoroutine (reversePilot ());
					return;
				}
		}
        //if you realize you went too far, start at the beginning and find the first unlocked pilot
        for (int i = -1; i <= System.Enum.GetNames(typeof(Characters)).Length -4 ; i++)
        {
            // The wrap-around pass checks pilots 0 through N-4 from the start; if none is
            // unlocked, currentPilot stays as it was and nothing redraws.
            if (i == System.Enum.GetNames(typeof(Characters)).Length - 4)
                return;
            if (ContentManager.i.loadedData.isPilotUnlocked[i + 1].isUnlocked == true)
            {
                currentPilot = i + 1;
                currentPilot = Mathf.Clamp(currentPilot, 0, System.Enum.GetNames(typeof(Characters)).Length -2);
                StartCoroutine(reversePilot());
                return;
            }
        }

        
    }
	public IEnumerator reversePilot(){
		// Waiting to the end of the frame puts the caller's Empty and this UI_MMLoadOut Play call
		// in different frames, so the load-out animation restarts from Empty.
		yield return new WaitForEndOfFrame ();
		RefreshPilot ();
		SaveSelections ();
		loadoutAnimator.Play ("UI_MMLoadOut");
		yield return 1;
	}

	public void PrevPilot(){
		loadoutAnimator.Play ("Empty");
        StopAllCoroutines();
      
		//if at the first pilot, start at other end of roster
		if (currentPilot == 0) {
			// From pilot 0 this checks unlocked entries N-4 down to 0 and takes the highest
			// unlocked one; if none is found, the loop below does nothing and currentPilot stays
			// 0.
			for (int i = System.Enum.GetNames (typeof(Characters)).Length-3; i > currentPilot; i --) {
				if (ContentManager.i.loadedData.isPilotUnlocked [i-1].isUnlocked == true) {
					currentPilot = i - 1;
					currentPilot = Mathf.Clamp (currentPilot, 0, System.Enum.GetNames (typeof(Characters)).Length - 2);
					StartCoroutine (reversePilot ());
					return;
				}
			}
		}

		// Otherwise this checks pilots currentPilot-1 down to 0 and takes the first unlocked one.
		for (int i = currentPilot; i > 0; i --) {
			if (i != 0)
				if (ContentManager.i.loadedData.isPilotUnlocked [i-1].isUnlocked == true) {
					currentPilot = i - 1;
					currentPilot = Mathf.Clamp (currentPilot, 0, System.Enum.GetNames (typeof(Characters)).Length - 2);
					StartCoroutine (reversePilot ());
					return;
				}
		}
    

    }

	/*
	 * 
	 * Starting at The current preset and moving forward until it finds an unlocked preset, the app will cycle through the loadout
	 * Afterwards, the main app's settings will be rewritten to accommodate the newly selected pilot/plane
	 * 
	*/
	public void NextPlane(){
		
		loadoutAnimator.Play ("Empty");
        StopAllCoroutines();
        
		//if you're at the end of the list, we need to start over at the beginning.
		if (currentPreset == PlaneCollection.i.stats.Count - 1) {
			// The wrap-around takes the first preset with level 1 or more, scanning from index 0
			// up to the PlaneType name count minus 1.
			for (int i = 0; i <= System.Enum.GetNames (typeof(PlaneType)).Length - 1; i ++) {
				if (PlaneCollection.i.stats[i].level >= 1) {
					currentPreset = i;
					currentPreset = Mathf.Clamp (currentPreset, 0, PlaneCollection.i.stats.Count-1);
					
					StartCoroutine (reverseAnimation ());
					return;
				}
			}
		}


		// Takes the first preset after currentPreset with level 1 or more.
		for (int i = currentPreset+1; i <= PlaneCollection.i.stats.Count-1; i ++ ) {
			if (PlaneCollection.i.stats[i].level >= 1) {
				currentPreset = i;
				currentPreset = Mathf.Clamp (currentPreset, 0, PlaneCollection.i.stats.Count-1);

				StartCoroutine (reverseAnimation ());
				return;
			}
		}
		// If no later preset qualifies, the redraw and save still run with currentPreset
		// unchanged.
		StartCoroutine (reverseAnimation ());
	}
	/*
	 * 
	 * Starting at The current preset and moving backwards until it finds an unlocked preset, the app will cycle through the loadout
	 * Afterwards, the main app's settings will be rewritten to accommodate the newly selected pilot/plane
	 * 
	*/
	public void PrevPlane(){
		loadoutAnimator.Play ("Empty");
        StopAllCoroutines();
        

		//if you're at the start of the list, we need to start over at the end.
		if (currentPreset == 0) {
			// The wrap-around from preset 0 takes the last preset with level 1 or more.
			for (int i = PlaneCollection.i.stats.Count-1; i >= 0; i --) {
				if (PlaneCollection.i.stats[i].level >= 1) {
					currentPreset = i;
					currentPreset = Mathf.Clamp (currentPreset, 0, PlaneCollection.i.stats.Count-1);

					StartCoroutine (reverseAnimation ());
					return;
				}
			}
		}


		for (int i = currentPreset-1; i >= 0; i --) {
			if (PlaneCollection.i.stats[i].level >= 1) {
				currentPreset = i;
				currentPreset = Mathf.Clamp (currentPreset, 0, PlaneCollection.i.stats.Count-1);

				StartCoroutine (reverseAnimation ());
				return;
			}
		}
		// As in NextPlane, when no earlier preset qualifies the current one is redrawn and saved
		// again.
		StartCoroutine (reverseAnimation ());

	}

	/// <summary>
	/// Bound to the StatCheck action in Update; it only changes the load-out animator state.
	/// </summary>
	public void CheckStats(){
		loadoutAnimator.Play ("Empty");
        Debug.Log("StatCheck");
		loadoutAnimator.Play ("StatCheck");
	}
		
	public IEnumerator reverseAnimation(){
		
		// selectedPreset must be written before SetPlaneModel, which reloads currentPreset from
		// it; without this the new choice would be replaced by the old saved preset.
		SaveDataManager.i.save.selectedPreset = currentPreset;
		yield return new WaitForEndOfFrame ();
		SetPlaneModel ();
        SetButtons();
		SaveSelections ();
        loadoutAnimator.Play("UI_MMLoadOutPLANE");

        yield return null;
	}

	public void OpenQuitDialogue(){
		quitDialogue.SetActive (true);
		// Remembers the focused object before moving focus to the dialogue's no button, so backing
		// out returns focus to where it was.
		previousButton = EventSystem.current.currentSelectedGameObject;
		EventSystem.current.SetSelectedGameObject (quitNo);
	}

	public void ExitQuitDialogue(){
		quitDialogue.SetActive (false);
		EventSystem.current.SetSelectedGameObject (previousButton);
		// Cleared after use so a later ExitQuitDialogue doesn't reselect an old object.
		previousButton = null;
	}




}
