/*
 * Fills the pause screen and handles its buttons. Load saves the pilot and shows level and
 * experience. It then picks one of two sources by objective index: the saved preset and selected
 * pilot, or the active objective's own pilot and loadout. It then calls the matching upgrade-image
 * and skill methods, which read the fields it sets. Update resumes on UICancel while paused. Quit
 * leaves a ReplayIntro value in PlayerPrefs that MenuManager.Awake reads on the main menu scene to
 * reopen the list the player came from.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Rewired;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class PauseMenu : Menu
{
    /// <summary>
    /// Rewired player 0, read for UICancel in Update.
    /// </summary>
    Player p;

    [Header("Stats")]
    public Slider expBar;
    public Text levelText;
    public Text expText;

    public Image pilotName;
    /// <summary>
    /// Index into PlaneCollection.i.stats, set by Load from the save's selected preset.
    /// </summary>
    int currentPreset;
    /// <summary>
    /// Pilot index; used for the pilot name sprite and for three consecutive skill icons starting
    /// at currentPilot * 3.
    /// </summary>
    int currentPilot;

    public Text objectiveText;

    public GameObject resumeButton;

    /// <summary>
    /// Six bars in the order armor, speed, damage, tech, special, wings; statNumber follows the
    /// same order.
    /// </summary>
    public Slider[] stats;
    public Image planeName;
    public Image[] upgrades;
    public Image[] weaponUpgrades;
    public Image[] wingmanUpgrades;
    public Image[] pilotSkills;
    public Text[] pilotSkillPoints;

    /// <summary>
    /// Assigned only on Load's objective path; the objective upgrade and stat methods read it.
    /// </summary>
    PlaneStats loadout;
    public Text[] statNumber;

    public void Load()
    {
        // Fetched here as well as in Start, so Load works even if it runs first.
        p = ReInput.players.GetPlayer(0);

        currentPreset = SaveDataManager.i.save.selectedPreset;
        // Saves the pilot before its experience is read for the bar.
        PlayerManager.Instance.players[0].GetComponent<Pilot>().SavePilot();
        expBar.value = PlayerManager.Instance.players[0].GetComponent<Pilot>().experience.GetPercentInToLevel();
        levelText.text = PlayerManager.Instance.pilotsExp[0].GetCurrentLevel().ToString("0");
        // The target shown is xpTargets at level + 1, e.g. level 3 shows current XP over
        // xpTargets[4], and the top level its own target; the "0" format rounds to whole numbers.
        expText.text = PlayerManager.Instance.pilotsExp[0].GetCurrentXp().ToString("0") + " / " + (SaveDataManager.i.save.xpTargets[Mathf.Clamp(PlayerManager.Instance.pilotsExp[0].GetCurrentLevel() + 1, 0, 10)]).ToString("0");

        //Reload desc and favorite plane for Objective
        if (ObjectiveManager.i.activeObjectiveIndex != 0 && ObjectiveManager.i.activeObjectiveIndex != 63)
        {
            // Reached for objective indexes other than 0 and 63, which use the saved preset and
            // pilot instead; without tag team, pilot and loadout come straight from the
            // objective's components.
            if (!PlayerManager.Instance.tagTeamActive)
            {
                currentPilot = (int)ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().pilot;
                loadout = ObjectiveManager.i.GetActiveObjective().GetComponent<LoadoutComponent>().objectiveLoadout;
            }
            else
            {
                // Mathf.Clamp01(numTimesRespawned - 1) yields only 0 or 1: zero or one respawn
                // picks entry 0, two or more pick entry 1, so only the first two tag-team entries
                // are read here.
                currentPilot = (int)ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].tagTeamPilot;
                loadout = ObjectiveManager.i.GetActiveObjective().GetComponent<LoadoutComponent>().tagTeamObjectiveLoadout[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)];
            }

            // Skill points on this path come from the objective, not the save.
            SetCampaignPilotSkills();
            SetObjectiveUpgradeImages();
        }
        else
        {
            // Index 0 and 63 path: the player's own selected pilot and preset.
            currentPilot = SaveDataManager.i.save.selectedPilot;
            SetFavoriteUpgradeImages();
            SetPilotSkills();
        }

        // Runs after both branches, since each sets currentPilot.
        pilotName.sprite = SpriteManager.i.pilotNames[currentPilot];
        // The objective description is shown on both paths, including indexes 0 and 63.
        objectiveText.text = ObjectiveManager.i.GetActiveObjective().UnlockedDescription;

        // Gives pad and keyboard input a starting button.
        EventSystem.current.SetSelectedGameObject(resumeButton);
    }

    public void Start()
    {
        p = ReInput.players.GetPlayer(0);
    }

    //Input Handling
    public override void Update()
    {
        //Render
        base.Update();

        // UICancel resumes only while paused and once the animator's layer 0 state is not
        // "Closed", so the press is ignored while the menu is shut.
        if (GameController.isPaused)
        {
            //Button Control
            if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Closed"))
            {
                //Exit pause menu on B
                if (p.GetButtonDown("UICancel"))
                {
                    Resume();
                }
            }
        }
    }

    public void Resume()
    {
        PlayerManager.Instance.PauseGame(false);
        // Clearing the selection leaves no menu button focused after unpausing.
        EventSystem.current.SetSelectedGameObject(null);
    }

    public void Restart()
    {
        PlayerManager.Instance.PauseGame(false);
        LoadingScreen.show("Gameplay Scene");
    }

    public void Quit()
    {
        PlayerManager.Instance.PauseGame(false);

        // Tells MenuManager.Awake where to land: index 63 writes 3, reopening the custom games
        // screen; any other non-zero index writes 2, reopening level select on that objective;
        // index 0 writes nothing, so the main menu opens normally.
        if (ObjectiveManager.i.activeObjectiveIndex == 63)
        {
            PlayerPrefs.SetInt("ReplayIntro", 3);
        }
        else if(ObjectiveManager.i.activeObjectiveIndex != 0)
        {
            PlayerPrefs.SetInt("ReplayIntro", 2);
        }

        LoadingScreen.show("MainMenu");
    }

    public void QuitToOS()
    {
        Application.Quit();
    }

    /// <summary>
    /// Draws the saved preset's plane, stats and upgrade icons; it mirrors
    /// SetObjectiveUpgradeImages, which does the same from loadout, so changes belong in both.
    /// </summary>
    public void SetFavoriteUpgradeImages()
    {
        //Plane desc picture and set stats
        planeName.sprite = SpriteManager.i.planeNames[(int)PlaneCollection.i.stats[currentPreset].type];
        SetFavoriteStats();

        //weapon images
        upgrades[0].sprite = SpriteManager.i.upgradeIcons[PlaneCollection.i.stats[currentPreset].upgradeSlot1];
        upgrades[1].sprite = SpriteManager.i.upgradeIcons[PlaneCollection.i.stats[currentPreset].upgradeSlot2];

        weaponUpgrades[0].sprite = SpriteManager.i.weaponIcons[PlaneCollection.i.stats[currentPreset].selectedWeapon];

        //determine if we have a second weapon
        if (PlaneCollection.i.stats[currentPreset].upgradeSlot1 == (int)UpgradeType.DUALWEAPONRY || PlaneCollection.i.stats[currentPreset].upgradeSlot2 == (int)UpgradeType.DUALWEAPONRY)
        {
            // Reached when either upgrade slot holds 7; the else hides this icon and leaves its
            // old sprite.
            weaponUpgrades[1].transform.gameObject.SetActive(true);
            weaponUpgrades[1].sprite = SpriteManager.i.weaponIcons[PlaneCollection.i.stats[currentPreset].secondaryWeapon];
        }
        else
        {
            weaponUpgrades[1].transform.gameObject.SetActive(false);
        }

        //Set wingman images
        if (PlaneCollection.i.stats[currentPreset].hunterUpgrade1 != 0)
        {
            // Wingman values are offset by 38 into wingmanIcons, e.g. 40 gives wingmanIcons[2]; 0
            // means empty and shows upgradeIcons[0] instead.
            wingmanUpgrades[0].sprite = SpriteManager.i.wingmanIcons[PlaneCollection.i.stats[currentPreset].hunterUpgrade1 - 38];
        }
        else
        {
            wingmanUpgrades[0].sprite = SpriteManager.i.upgradeIcons[0];
        }

        if (PlaneCollection.i.stats[currentPreset].shieldUpgrade1 != 0)
        {
            wingmanUpgrades[1].sprite = SpriteManager.i.wingmanIcons[PlaneCollection.i.stats[currentPreset].shieldUpgrade1 - 38];
        }
        else
        {
            wingmanUpgrades[1].sprite = SpriteManager.i.upgradeIcons[0];
        }

        if (PlaneCollection.i.stats[currentPreset].upgradeSlot1 == (int)UpgradeType.NEXTGENWINGMAN || PlaneCollection.i.stats[currentPreset].upgradeSlot2 == (int)UpgradeType.NEXTGENWINGMAN)
        {
            // Reached when either upgrade slot holds 24, which shows a second hunter and shield
            // pair; otherwise both extra icons are hidden.
            wingmanUpgrades[2].transform.gameObject.SetActive(true);
            wingmanUpgrades[3].transform.gameObject.SetActive(true);

            //Set 2nd hunter upgrade
            if (PlaneCollection.i.stats[currentPreset].hunterUpgrade2 != 0)
            {
                wingmanUpgrades[2].sprite = SpriteManager.i.wingmanIcons[PlaneCollection.i.stats[currentPreset].hunterUpgrade2 - 38];
            }
            else
            {
                wingmanUpgrades[2].sprite = SpriteManager.i.upgradeIcons[0];
            }

            if (PlaneCollection.i.stats[currentPreset].shieldUpgrade2 != 0)
            {
                wingmanUpgrades[3].sprite = SpriteManager.i.wingmanIcons[PlaneCollection.i.stats[currentPreset].shieldUpgrade2 - 38];
            }
            else
            {
                wingmanUpgrades[3].sprite = SpriteManager.i.upgradeIcons[0];
            }
        }
        else
        {
            wingmanUpgrades[2].transform.gameObject.SetActive(false);
            wingmanUpgrades[3].transform.gameObject.SetActive(false);
        }
    }

    public void SetFavoriteStats()
    {
        // Each stat fills its bar as a fraction of 150, e.g. armor 75 sets 0.5, while the number
        // shows at least two digits, so 5 reads "05".
        stats[0].value = PlaneCollection.i.stats[currentPreset].armor / 150f;
        stats[1].value = PlaneCollection.i.stats[currentPreset].speed / 150f;
        stats[2].value = PlaneCollection.i.stats[currentPreset].damage / 150f;
        stats[3].value = PlaneCollection.i.stats[currentPreset].tech / 150f;
        stats[4].value = PlaneCollection.i.stats[currentPreset].special / 150f;
        stats[5].value = PlaneCollection.i.stats[currentPreset].wings / 150f;
        statNumber[0].text = PlaneCollection.i.stats[currentPreset].armor.ToString("00");
        statNumber[1].text = PlaneCollection.i.stats[currentPreset].speed.ToString("00");
        statNumber[2].text = PlaneCollection.i.stats[currentPreset].damage.ToString("00");
        statNumber[3].text = PlaneCollection.i.stats[currentPreset].tech.ToString("00");
        statNumber[4].text = PlaneCollection.i.stats[currentPreset].special.ToString("00");
        statNumber[5].text = PlaneCollection.i.stats[currentPreset].wings.ToString("00");
    }

    public void SetObjectiveUpgradeImages()
    {
        //Plane desc picture and set stats
        planeName.sprite = SpriteManager.i.planeNames[(int)loadout.type];
        // Same layout as the favorite path, but every value comes from loadout, so Load must
        // already have set it.
        SetObjectiveStats();

        //weapon images
        upgrades[0].sprite = SpriteManager.i.upgradeIcons[loadout.upgradeSlot1];
        upgrades[1].sprite = SpriteManager.i.upgradeIcons[loadout.upgradeSlot2];

        weaponUpgrades[0].sprite = SpriteManager.i.weaponIcons[loadout.selectedWeapon];

        //determine if we have a second weapon
        if (loadout.upgradeSlot1 == (int)UpgradeType.DUALWEAPONRY || loadout.upgradeSlot2 == (int)UpgradeType.DUALWEAPONRY)
        {
            // Shown only when either loadout slot holds 7.
            weaponUpgrades[1].transform.gameObject.SetActive(true);
            weaponUpgrades[1].sprite = SpriteManager.i.weaponIcons[loadout.secondaryWeapon];
        }
        else
        {
            weaponUpgrades[1].transform.gameObject.SetActive(false);
        }

        //Set wingman images
        if (loadout.hunterUpgrade1 != 0)
        {
            // Same minus-38 offset as the favorite path; 0 falls back to upgradeIcons[0].
            wingmanUpgrades[0].sprite = SpriteManager.i.wingmanIcons[loadout.hunterUpgrade1 - 38];
        }
        else
        {
            wingmanUpgrades[0].sprite = SpriteManager.i.upgradeIcons[0];
        }

        if (loadout.shieldUpgrade1 != 0)
        {
            wingmanUpgrades[1].sprite = SpriteManager.i.wingmanIcons[loadout.shieldUpgrade1 - 38];
        }
        else
        {
            wingmanUpgrades[1].sprite = SpriteManager.i.upgradeIcons[0];
        }

        if (loadout.upgradeSlot1 == (int)UpgradeType.NEXTGENWINGMAN || loadout.upgradeSlot2 == (int)UpgradeType.NEXTGENWINGMAN)
        {
            // Shown only when either loadout slot holds 24.
            wingmanUpgrades[2].transform.gameObject.SetActive(true);
            wingmanUpgrades[3].transform.gameObject.SetActive(true);

            //Set 2nd hunter upgrade
            if (loadout.hunterUpgrade2 != 0)
            {
                wingmanUpgrades[2].sprite = SpriteManager.i.wingmanIcons[loadout.hunterUpgrade2 - 38];
            }
            else
            {
                wingmanUpgrades[2].sprite = SpriteManager.i.upgradeIcons[0];
            }

            if (loadout.shieldUpgrade2 != 0)
            {
                wingmanUpgrades[3].sprite = SpriteManager.i.wingmanIcons[loadout.shieldUpgrade2 - 38];
            }
            else
            {
                wingmanUpgrades[3].sprite = SpriteManager.i.upgradeIcons[0];
            }
        }
        else
        {
            //hide 2nd wingman icons
            wingmanUpgrades[2].transform.gameObject.SetActive(false);
            wingmanUpgrades[3].transform.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Icons for pilot n sit at n*3 to n*3+2, e.g. pilot 2 uses 6, 7 and 8; points come from that
    /// character's save fields.
    /// </summary>
    public void SetPilotSkills()
    {
        //Set icons based on selected pilot
        pilotSkills[0].sprite = SpriteManager.i.pilotSkillIcons[currentPilot * 3];
        pilotSkills[1].sprite = SpriteManager.i.pilotSkillIcons[(currentPilot * 3) + 1];
        pilotSkills[2].sprite = SpriteManager.i.pilotSkillIcons[(currentPilot * 3) + 2];

        // A pilot value matching no case leaves the point texts from the previous fill.
        switch ((Characters)currentPilot)
        {
            case Characters.ANDREA:
                pilotSkillPoints[0].text = SaveDataManager.i.save.andrea_Skill1Points.ToString();
                pilotSkillPoints[1].text = SaveDataManager.i.save.andrea_Skill2Points.ToString();
                pilotSkillPoints[2].text = SaveDataManager.i.save.andrea_Skill3Points.ToString();
                break;
            case Characters.EVA:
                pilotSkillPoints[0].text = SaveDataManager.i.save.eva_Skill1Points.ToString();
                pilotSkillPoints[1].text = SaveDataManager.i.save.eva_Skill2Points.ToString();
                pilotSkillPoints[2].text = SaveDataManager.i.save.eva_Skill3Points.ToString();
                break;
            case Characters.HAYDE:
                pilotSkillPoints[0].text = SaveDataManager.i.save.hayde_Skill1Points.ToString();
                pilotSkillPoints[1].text = SaveDataManager.i.save.hayde_Skill2Points.ToString();
                pilotSkillPoints[2].text = SaveDataManager.i.save.hayde_Skill3Points.ToString();
                break;
            case Characters.HINA:
                pilotSkillPoints[0].text = SaveDataManager.i.save.hina_Skill1Points.ToString();
                pilotSkillPoints[1].text = SaveDataManager.i.save.hina_Skill2Points.ToString();
                pilotSkillPoints[2].text = SaveDataManager.i.save.hina_Skill3Points.ToString();
                break;
            case Characters.SIL:
                pilotSkillPoints[0].text = SaveDataManager.i.save.sil_Skill1Points.ToString();
                pilotSkillPoints[1].text = SaveDataManager.i.save.sil_Skill2Points.ToString();
                pilotSkillPoints[2].text = SaveDataManager.i.save.sil_Skill3Points.ToString();
                break;
            case Characters.ROB:
                pilotSkillPoints[0].text = SaveDataManager.i.save.rob_Skill1Points.ToString();
                pilotSkillPoints[1].text = SaveDataManager.i.save.rob_Skill2Points.ToString();
                pilotSkillPoints[2].text = SaveDataManager.i.save.rob_Skill3Points.ToString();
                break;
        }
    }

    /// <summary>
    /// Same icon layout as SetPilotSkills, but points come from the active objective's
    /// PilotComponent rather than the save.
    /// </summary>
    public void SetCampaignPilotSkills()
    {
        //Set icons based on selected pilot
        pilotSkills[0].sprite = SpriteManager.i.pilotSkillIcons[currentPilot * 3];
        pilotSkills[1].sprite = SpriteManager.i.pilotSkillIcons[(currentPilot * 3) + 1];
        pilotSkills[2].sprite = SpriteManager.i.pilotSkillIcons[(currentPilot * 3) + 2];

        pilotSkillPoints[0].text = ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().skill1Points.ToString();
        pilotSkillPoints[1].text = ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().skill2Points.ToString();
        pilotSkillPoints[2].text = ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().skill3Points.ToString();
    }

    /// <summary>
    /// Same 150 scale and two-digit format as SetFavoriteStats, read from loadout.
    /// </summary>
    public void SetObjectiveStats()
    {
        statNumber[0].text = loadout.armor.ToString("00");
        statNumber[1].text = loadout.speed.ToString("00");
        statNumber[2].text = loadout.damage.ToString("00");
        statNumber[3].text = loadout.tech.ToString("00");
        statNumber[4].text = loadout.special.ToString("00");
        statNumber[5].text = loadout.wings.ToString("00");

        stats[0].value = loadout.armor / 150f;
        stats[1].value = loadout.speed / 150f;
        stats[2].value = loadout.damage / 150f;
        stats[3].value = loadout.tech / 150f;
        stats[4].value = loadout.special / 150f;
        stats[5].value = loadout.wings / 150f;
    }
}
