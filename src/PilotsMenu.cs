/*
 * Runs the hangar screen for choosing a pilot and respending their skill points. Start copies each
 * pilot's skill points, experience, level and spare points from the save object into the pilots
 * array. SetPilotInfo then pushes the current pilot into the UI widgets, and every later change is
 * made on that array and redrawn the same way. The reset flow zeroes a pilot's skills, lets the
 * player spend points with IncreaseStat and DecreaseStat, and ConfirmStats closes it. While it is
 * open, pilot switching, exit and submenu toggles are ignored. Nothing reaches the save until
 * SaveAndExit copies the array back and writes it.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Rewired;
using UnityEngine.EventSystems;

public class PilotsMenu : Menu
{   
    /// <summary>
    /// Rewired player 0; Update reads its PrevItem, NextItem and UICancel buttons.
    /// </summary>
    Player p;
    public MenuManager menu;
    public HangarMainMenu mainMenu;
    /// <summary>
    /// Slots must line up with the save fields used in LoadPilotInfo and SavePilotInfo: indexes 0
    /// to 5 are all read and written, and each entry needs at least three skillPoints, skillImgs,
    /// skillDescriptions and skillNames.
    /// </summary>
    public PilotMenuInfo[] pilots;
    /// <summary>
    /// Index into pilots of the pilot on show; SaveAndExit also checks it against isPilotUnlocked.
    /// </summary>
    public int pilotIndex;

    /// <summary>
    /// True from OpenResetMenu until ConfirmStats; while set, pilot switching, ExitWindow and the
    /// submenu overrides do nothing.
    /// </summary>
    private bool b_isResetMenuOpen;

    //pilot info    
    public Text exp;
    public Text level;
    public Slider expBar;
    public Text extraPtsText;

    /// <summary>
    /// The skill widget arrays here and in the next two blocks are indexed 0 to 2, one slot per
    /// skill; SetPilotInfo fills the Lvl set with the same data as the plain set.
    /// </summary>
    public Text[] skillName;
    public Text[] skillLevel;
    public Text[] skillDescription;
    public Image[] skillIcon;

    public Text[] skillNameLvl;
    public Text[] skillLevelLvl;
    public Text[] skillDescriptionLvl;
    public Image[] skillIconLvl;

    public Text[] skillLevelDisplay;
    public Text[] skillLevelDisplayLvl;
    public Image[] pilotSkillDisplay;

    public Image specialName;
    public Image specialIcon;
    public Text specialText;
    public Image pilotName;
    public Image pilotImage;

    public GameObject resetWindow;
    /// <summary>
    /// Pilot selected in the save when the menu started; SaveAndExit falls back to it if the pilot
    /// on show is locked.
    /// </summary>
    int initialPilot;
    public GameObject resetButton;
    public GameObject confirmButton;
    public GameObject arrow;

    public void Start()
    {
        p = ReInput.players.GetPlayer(0);

        pilotIndex = SaveDataManager.i.save.selectedPilot;
        initialPilot = SaveDataManager.i.save.selectedPilot;

        // Loading must come first, since SetPilotInfo reads the skill points, level and experience
        // that LoadPilotInfo copies into pilots.
        LoadPilotInfo();
        SetPilotInfo();
    }

    public override void EnableSubMenu(GameObject subMenu)
    {
        // Submenus stay as they are while the reset window is open.
        if (!b_isResetMenuOpen)
            base.EnableSubMenu(subMenu);
    }

    public override void DisableSubMenu(GameObject subMenu)
    {
        if (!b_isResetMenuOpen)
            base.DisableSubMenu(subMenu);
    }

    /// <summary>
    /// Moves to the next unlocked pilot, wrapping to the start. With n names in Characters, it does
    /// nothing once pilotIndex reaches n-2. Otherwise it checks pilotIndex+1 up to n-4, then 0 up
    /// to n-4, and takes the first unlocked one. For n = 8 and pilotIndex 2 it tries 3 and 4, then
    /// 0 through 4; if none is unlocked the index is unchanged.
    /// </summary>
    public void NextPilot()
    {
        if (b_isResetMenuOpen)
            return;

        if (pilotIndex >= Enum.GetNames(typeof(Characters)).Length - 2)
            return;

        // The reverse clip starts before the search, so it plays even when no pilot is found; the
        // forward clip only follows through reversePilot.
        _animator.Play("UI_Pilots_Change Pilot Reverse");

        // The inner test against n-4 never fails inside this loop, as i stays below n-4.
        for (int i = pilotIndex; i < Enum.GetNames(typeof(Characters)).Length - 4; i++)
        {
            if (i != Enum.GetNames(typeof(Characters)).Length - 4)
            {
                if (ContentManager.i.loadedData.isPilotUnlocked[i + 1].isUnlocked)
                {
                    pilotIndex = i + 1;
                    // A value found here is at most n-4, so the clamp to 0..n-2 leaves it as it
                    // is.
                    pilotIndex = Mathf.Clamp(pilotIndex, 0, Enum.GetNames(typeof(Characters)).Length - 2);
                    StartCoroutine(reversePilot());
                    return;
                }
            }
        }
        // Wrap pass: starting at -1 makes index 0 the first candidate, and reaching i = n-4 ends
        // the method with no change.
        for (int i = -1; i <= Enum.GetNames(typeof(Characters)).Length - 4; i++)
        {
            if (i == Enum.GetNames(typeof(Characters)).Length - 4)
                return;
            if (ContentManager.i.loadedData.isPilotUnlocked[i + 1].isUnlocked)
            {
                pilotIndex = i + 1;
                pilotIndex = Mathf.Clamp(pilotIndex, 0, Enum.GetNames(typeof(Characters)).Length - 2);
                StartCoroutine(reversePilot());
                return;
            }
        }
        return;
    }

    /// <summary>
    /// Moves to the previous unlocked pilot. From index 0 it wraps and searches from n-4 down to 0;
    /// for n = 8 that checks 4, 3, 2, 1 and then 0. From any other index it searches from
    /// pilotIndex-1 down to 0 without wrapping, so the index stays put if nothing below is
    /// unlocked.
    /// </summary>
    public void PreviousPilot()
    {
        if (b_isResetMenuOpen)
            return;

        _animator.Play("UI_Pilots_Change Pilot Reverse");

        if (pilotIndex == 0)
        {
            for (int i = Enum.GetNames(typeof(Characters)).Length - 3; i > pilotIndex; i--)
            {
                if (ContentManager.i.loadedData.isPilotUnlocked[i - 1].isUnlocked)
                {
                    pilotIndex = i - 1;
                    pilotIndex = Mathf.Clamp(pilotIndex, 0, Enum.GetNames(typeof(Characters)).Length - 2);
                    StartCoroutine(reversePilot());
                    return;
                }
            }
        }
        // At index 0 this loop runs no passes, so a wrap that finds nothing leaves the index
        // unchanged.
        for (int i = pilotIndex; i > 0; i--)
        {
            if (i != 0)
            {
                if (ContentManager.i.loadedData.isPilotUnlocked[i - 1].isUnlocked)
                {
                    pilotIndex = i - 1;
                    pilotIndex = Mathf.Clamp(pilotIndex, 0, Enum.GetNames(typeof(Characters)).Length - 2);
                    StartCoroutine(reversePilot());
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Swaps the reverse clip for the forward pilot-change clip after half a second of scaled game
    /// time.
    /// </summary>
    public IEnumerator reversePilot()
    {
        yield return new WaitForSeconds(0.5f);
        _animator.Play("UI_Pilots_Change Pilot");
    }

    /// <summary>
    /// Copies every field of the pilot at pilotIndex into the UI, writing each skill into both the
    /// plain and the Lvl widget sets. It only reads pilots, so it can be called again after any
    /// edit to redraw.
    /// </summary>
    public void SetPilotInfo()
    {
        skillLevelDisplay[0].text = pilots[pilotIndex].skillPoints[0].ToString();
        skillLevelDisplay[1].text = pilots[pilotIndex].skillPoints[1].ToString();
        skillLevelDisplay[2].text = pilots[pilotIndex].skillPoints[2].ToString();

        pilotSkillDisplay[0].sprite = pilots[pilotIndex].skillImgs[0];
        pilotSkillDisplay[1].sprite = pilots[pilotIndex].skillImgs[1];
        pilotSkillDisplay[2].sprite = pilots[pilotIndex].skillImgs[2];

        skillDescription[0].text = pilots[pilotIndex].skillDescriptions[0];
        skillDescription[1].text = pilots[pilotIndex].skillDescriptions[1];
        skillDescription[2].text = pilots[pilotIndex].skillDescriptions[2];

        skillName[0].text = pilots[pilotIndex].skillNames[0];
        skillName[1].text = pilots[pilotIndex].skillNames[1];
        skillName[2].text = pilots[pilotIndex].skillNames[2];

        skillLevel[0].text = "Level " + pilots[pilotIndex].skillPoints[0].ToString();
        skillLevel[1].text = "Level " + pilots[pilotIndex].skillPoints[1].ToString();
        skillLevel[2].text = "Level " + pilots[pilotIndex].skillPoints[2].ToString();

        skillIcon[0].sprite = pilots[pilotIndex].skillImgs[0];
        skillIcon[1].sprite = pilots[pilotIndex].skillImgs[1];
        skillIcon[2].sprite = pilots[pilotIndex].skillImgs[2];

        skillDescriptionLvl[0].text = pilots[pilotIndex].skillDescriptions[0];
        skillDescriptionLvl[1].text = pilots[pilotIndex].skillDescriptions[1];
        skillDescriptionLvl[2].text = pilots[pilotIndex].skillDescriptions[2];

        skillNameLvl[0].text = pilots[pilotIndex].skillNames[0];
        skillNameLvl[1].text = pilots[pilotIndex].skillNames[1];
        skillNameLvl[2].text = pilots[pilotIndex].skillNames[2];

        skillLevelLvl[0].text = "Level " + pilots[pilotIndex].skillPoints[0].ToString();
        skillLevelLvl[1].text = "Level " + pilots[pilotIndex].skillPoints[1].ToString();
        skillLevelLvl[2].text = "Level " + pilots[pilotIndex].skillPoints[2].ToString();

        skillIconLvl[0].sprite = pilots[pilotIndex].skillImgs[0];
        skillIconLvl[1].sprite = pilots[pilotIndex].skillImgs[1];
        skillIconLvl[2].sprite = pilots[pilotIndex].skillImgs[2];

        level.text = pilots[pilotIndex].level.ToString();
        // At level 10 the bar measures against xpTargets[10] itself; below that it measures
        // against the next level's target, so xpTargets needs entries up to index 10. For level 3
        // with 150 exp and xpTargets[4] = 300, the text reads 150/300 and the bar sits at 0.5.
        if (pilots[pilotIndex].level == 10)
        {
            exp.text = pilots[pilotIndex].exp.ToString() + "/" + SaveDataManager.i.save.xpTargets[pilots[pilotIndex].level].ToString();
            expBar.value = (float)(pilots[pilotIndex].exp)/(float)(SaveDataManager.i.save.xpTargets[pilots[pilotIndex].level]);
        }
        else
        {
            expBar.value = (float)(pilots[pilotIndex].exp)/(float)(SaveDataManager.i.save.xpTargets[pilots[pilotIndex].level + 1]);
            exp.text = pilots[pilotIndex].exp.ToString() + "/" + SaveDataManager.i.save.xpTargets[pilots[pilotIndex].level + 1].ToString();
        }

        // Spare points show with a plus sign, so 2 reads +2, while 0 reads plain 0.
        if (pilots[pilotIndex].extraPts != 0)
            extraPtsText.text = "+" + pilots[pilotIndex].extraPts.ToString();
        else
            extraPtsText.text = pilots[pilotIndex].extraPts.ToString();

        pilotImage.sprite = pilots[pilotIndex].pilotModel;
        pilotName.sprite = pilots[pilotIndex].name;
        specialName.sprite = pilots[pilotIndex].SpecialName;
        specialIcon.sprite = pilots[pilotIndex].SpecialIcon;
        specialText.text = pilots[pilotIndex].specialDescription;
    }

    /// <summary>
    /// Copies each pilot's three skill point counts, exp, level and spare points from the save
    /// object into pilots. The slot order is fixed here and in SavePilotInfo, and slots 2 through 5
    /// are filled out of field order, so both methods must change together if slots move.
    /// </summary>
    public void LoadPilotInfo()
    {
        pilots[0].skillPoints[0] = SaveDataManager.i.save.rob_Skill1Points;
        pilots[0].skillPoints[1] = SaveDataManager.i.save.rob_Skill2Points;
        pilots[0].skillPoints[2] = SaveDataManager.i.save.rob_Skill3Points;
        pilots[0].exp = SaveDataManager.i.save.rob_exp;
        pilots[0].level = SaveDataManager.i.save.rob_level;
        pilots[0].extraPts = SaveDataManager.i.save.rob_ExtraPoints;

        pilots[1].skillPoints[0] = SaveDataManager.i.save.sil_Skill1Points;
        pilots[1].skillPoints[1] = SaveDataManager.i.save.sil_Skill2Points;
        pilots[1].skillPoints[2] = SaveDataManager.i.save.sil_Skill3Points;
        pilots[1].exp = SaveDataManager.i.save.sil_exp;
        pilots[1].level = SaveDataManager.i.save.sil_level;
        pilots[1].extraPts = SaveDataManager.i.save.sil_ExtraPoints;

        pilots[3].skillPoints[0] = SaveDataManager.i.save.andrea_Skill1Points;
        pilots[3].skillPoints[1] = SaveDataManager.i.save.andrea_Skill2Points;
        pilots[3].skillPoints[2] = SaveDataManager.i.save.andrea_Skill3Points;
        pilots[3].exp = SaveDataManager.i.save.andrea_exp;
        pilots[3].level = SaveDataManager.i.save.andrea_level;
        pilots[3].extraPts = SaveDataManager.i.save.andrea_ExtraPoints;

        pilots[5].skillPoints[0] = SaveDataManager.i.save.hayde_Skill1Points;
        pilots[5].skillPoints[1] = SaveDataManager.i.save.hayde_Skill2Points;
        pilots[5].skillPoints[2] = SaveDataManager.i.save.hayde_Skill3Points;
        pilots[5].exp = SaveDataManager.i.save.hayde_exp;
        pilots[5].level = SaveDataManager.i.save.hayde_level;
        pilots[5].extraPts = SaveDataManager.i.save.hayde_ExtraPoints;

        pilots[4].skillPoints[0] = SaveDataManager.i.save.hina_Skill1Points;
        pilots[4].skillPoints[1] = SaveDataManager.i.save.hina_Skill2Points;
        pilots[4].skillPoints[2] = SaveDataManager.i.save.hina_Skill3Points;
        pilots[4].exp = SaveDataManager.i.save.hina_exp;
        pilots[4].level = SaveDataManager.i.save.hina_level;
        pilots[4].extraPts = SaveDataManager.i.save.hina_ExtraPoints;

        pilots[2].skillPoints[0] = SaveDataManager.i.save.eva_Skill1Points;
        pilots[2].skillPoints[1] = SaveDataManager.i.save.eva_Skill2Points;
        pilots[2].skillPoints[2] = SaveDataManager.i.save.eva_Skill3Points;

        pilots[2].exp = SaveDataManager.i.save.eva_exp;
        pilots[2].level = SaveDataManager.i.save.eva_level;
        pilots[2].extraPts = SaveDataManager.i.save.eva_ExtraPoints;
    }

    /// <summary>
    /// Mirror of LoadPilotInfo, copying the same fields back into the in-memory save object; the
    /// disk write is left to SaveDataManager.SaveData.
    /// </summary>
    public void SavePilotInfo()
    {
        SaveDataManager.i.save.rob_Skill1Points = pilots[0].skillPoints[0];
        SaveDataManager.i.save.rob_Skill2Points = pilots[0].skillPoints[1];
        SaveDataManager.i.save.rob_Skill3Points = pilots[0].skillPoints[2];
        SaveDataManager.i.save.rob_exp = pilots[0].exp;
        SaveDataManager.i.save.rob_level = pilots[0].level;
        SaveDataManager.i.save.rob_ExtraPoints = pilots[0].extraPts;

        SaveDataManager.i.save.sil_Skill1Points = pilots[1].skillPoints[0];
        SaveDataManager.i.save.sil_Skill2Points = pilots[1].skillPoints[1];
        SaveDataManager.i.save.sil_Skill3Points = pilots[1].skillPoints[2];
        SaveDataManager.i.save.sil_exp = pilots[1].exp;
        SaveDataManager.i.save.sil_level = pilots[1].level;
        SaveDataManager.i.save.sil_ExtraPoints = pilots[1].extraPts;

        SaveDataManager.i.save.andrea_Skill1Points = pilots[3].skillPoints[0];
        SaveDataManager.i.save.andrea_Skill2Points = pilots[3].skillPoints[1];
        SaveDataManager.i.save.andrea_Skill3Points = pilots[3].skillPoints[2];
        SaveDataManager.i.save.andrea_exp = pilots[3].exp;
        SaveDataManager.i.save.andrea_level = pilots[3].level;
        SaveDataManager.i.save.andrea_ExtraPoints = pilots[3].extraPts;

        SaveDataManager.i.save.hayde_Skill1Points = pilots[5].skillPoints[0];
        SaveDataManager.i.save.hayde_Skill2Points = pilots[5].skillPoints[1];
        SaveDataManager.i.save.hayde_Skill3Points = pilots[5].skillPoints[2];
        SaveDataManager.i.save.hayde_exp = pilots[5].exp;
        SaveDataManager.i.save.hayde_level = pilots[5].level;
        SaveDataManager.i.save.hayde_ExtraPoints = pilots[5].extraPts;

        SaveDataManager.i.save.hina_Skill1Points = pilots[4].skillPoints[0];
        SaveDataManager.i.save.hina_Skill2Points = pilots[4].skillPoints[1];
        SaveDataManager.i.save.hina_Skill3Points = pilots[4].skillPoints[2];
        SaveDataManager.i.save.hina_exp = pilots[4].exp;
        SaveDataManager.i.save.hina_level = pilots[4].level;
        SaveDataManager.i.save.hina_ExtraPoints = pilots[4].extraPts;

        SaveDataManager.i.save.eva_Skill1Points = pilots[2].skillPoints[0];
        SaveDataManager.i.save.eva_Skill2Points = pilots[2].skillPoints[1];
        SaveDataManager.i.save.eva_Skill3Points = pilots[2].skillPoints[2];
        SaveDataManager.i.save.eva_exp = pilots[2].exp;
        SaveDataManager.i.save.eva_level = pilots[2].level;
        SaveDataManager.i.save.eva_ExtraPoints = pilots[2].extraPts;
    }

    /// <summary>
    /// A locked pilot on show is not stored as the selection; the one selected on entry is kept
    /// instead. Pilot data is copied back before SaveData so the written save includes edits made
    /// here.
    /// </summary>
    public void SaveAndExit()
    {
        if (ContentManager.i.loadedData.isPilotUnlocked[pilotIndex].isUnlocked)
            SaveDataManager.i.save.selectedPilot = pilotIndex;
        else
            SaveDataManager.i.save.selectedPilot = initialPilot;

        SavePilotInfo();
        SaveDataManager.i.SaveData();
    }

    /// <summary>
    /// Each input is acted on only when animator layer 0 is in neither the Closed nor the
    /// MainMenuEmpty state. The three checks are separate, so PrevItem and NextItem pressed in the
    /// same frame both run.
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Closed"))
            if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("MainMenuEmpty") && p.GetButtonDown("PrevItem"))
                PreviousPilot();

        if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Closed"))
            if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("MainMenuEmpty") && p.GetButtonDown("NextItem"))
                NextPilot();

        if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Closed"))
            if(!_animator.GetCurrentAnimatorStateInfo(0).IsName("MainMenuEmpty") && p.GetButtonDown("UICancel"))
                ExitWindow();
 
    }

    /// <summary>
    /// Saves, then returns to the hangar main menu, showing its model and refreshing it; does
    /// nothing while the reset window is open.
    /// </summary>
    public void ExitWindow()
    {   
        if (b_isResetMenuOpen)
            return;

        SaveAndExit();     
        menu.ShowMenu(mainMenu);
        mainMenu.model.SetActive(true);
        mainMenu.Refresh();
    }

    /// <summary>
    /// Refunds the pilot by zeroing all three skills and setting spare points to the pilot's level,
    /// so a level 4 pilot gets 4 points to spend, whatever was spent or spare before.
    /// </summary>
    public void ResetPilot()
    {
        pilots[pilotIndex].skillPoints[0] = 0;
        pilots[pilotIndex].skillPoints[1] = 0;
        pilots[pilotIndex].skillPoints[2] = 0;
        pilots[pilotIndex].extraPts = pilots[pilotIndex].level;
        SetPilotInfo();
    }

    public void OpenResetMenu()
    {
        // A level 0 pilot would get no points back, so the window does not open.
        if (pilots[pilotIndex].level == 0)
            return;

        // The refund happens on opening, before any confirmation; the confirm button stays hidden
        // until IncreaseStat spends the last spare point.
        ResetPilot();

        confirmButton.SetActive(false);
        // Focus moves to the arrow object because the confirm button has just been hidden.
        EventSystem.current.SetSelectedGameObject(arrow);

        _animator.Play("UI_Pilots_Reset IN");
        b_isResetMenuOpen = true;
    }

    /// <summary>
    /// Spends one spare point on skill 0, 1 or 2. When that uses the last point, the confirm button
    /// appears and takes focus. For example, with 1 spare point left, this call leaves 0 and shows
    /// confirm.
    /// </summary>
    public void IncreaseStat(int skill)
    {
        if (pilots[pilotIndex].extraPts > 0)
        {
            pilots[pilotIndex].skillPoints[skill]++;
            pilots[pilotIndex].extraPts--;

            SetPilotInfo();

            if (pilots[pilotIndex].extraPts == 0)
            {
                confirmButton.SetActive(true);
                EventSystem.current.SetSelectedGameObject(confirmButton);
            }  
        }  
    }

    /// <summary>
    /// Takes one point back from a skill that has any and returns it to the spare pool; any spare
    /// point left hides the confirm button again.
    /// </summary>
    public void DecreaseStat(int skill)
    {
        if (pilots[pilotIndex].skillPoints[skill] > 0)
        {
            pilots[pilotIndex].skillPoints[skill]--;
            pilots[pilotIndex].extraPts++;

            SetPilotInfo();

            if (pilots[pilotIndex].extraPts != 0)
            {
                confirmButton.SetActive(false);
            }
        }   
    }

    /// <summary>
    /// Closes the reset window and gives focus to the first skill image; the changed points stay in
    /// memory until SaveAndExit writes them.
    /// </summary>
    public void ConfirmStats()
    {
        _animator.Play("UI_Pilots_Reset OUT");
        confirmButton.SetActive(false);
        EventSystem.current.SetSelectedGameObject(pilotSkillDisplay[0].gameObject);
        resetButton.SetActive(true);

        // Clearing the flag re-enables pilot switching, exit and submenu toggles.
        b_isResetMenuOpen = false;
    }
}
