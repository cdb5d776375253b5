/*
 * Chooses which pilot character flies this plane, loads that pilot's experience and three skills
 * from save data, and tracks the special-ability meter. Awake runs SelectPilot first because the
 * meter size fullCharge is derived from the level it sets. During play SpecialCooldown fills
 * specialCharge, UseSpecial spends it, and AddExp grows experience and refreshes the HUD bar.
 * SavePilot copies experience and level back into the save record and into PlayerManager's
 * per-player list. Pilot choice follows the active objective's PilotComponent when it has one,
 * otherwise the saved selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pilot : MonoBehaviour
{
    public Characters pilot;
    [HideInInspector]
    public int level;
    [HideInInspector]
    public Exp experience;
    [HideInInspector]
    public float specialCharge;
    /// <summary>
    /// Charge needed before the special can fire; set in Awake from the level.
    /// </summary>
    [HideInInspector]
    public float fullCharge;
    private SpecialSkill special = new SpecialSkill();
    public Skill[] skills = new Skill[3];

    private void Awake()
    {
        SelectPilot();
        // Higher levels fill faster: level 4 gives 100 - 10 = 90, level 0 gives 100.
        fullCharge = 100 - (level * 2.5f);
        specialCharge = 0;
    }

    public void SelectPilot()
    {
        // An objective with a PilotComponent can force the pilot; without one the player's saved
        // choice is used.
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>())
        {
            PilotComponent pc = ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>();
            // A fixed pilot applies only outside tag-team mode; tag-team mode and a NONE pilot are
            // handled separately below.
            if (pc.pilot != Characters.NONE && !PlayerManager.Instance.tagTeamActive)
            {
                pilot = pc.pilot;
            }
            else if (PlayerManager.Instance.tagTeamActive)
            {
                // The tag-team slot is (int)Clamp01(respawns - 1): 0 or 1 respawns pick slot 0, 2
                // or more pick slot 1; a NONE entry leaves pilot unchanged.
                if (pc.tagTeamPilots[((int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1))].tagTeamPilot != Characters.NONE) pilot = pc.tagTeamPilots[((int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1))].tagTeamPilot;
            }
            else
            {
                pilot = (Characters)SaveDataManager.i.save.selectedPilot;
            }
        }
        else
        {
            pilot = (Characters)SaveDataManager.i.save.selectedPilot;
        }
        
        // Each known character loads its own saved experience, derives the level from it, and
        // fills the three skill slots with its fixed skill set.
        switch (pilot)
        {
            case Characters.ANDREA:
                experience = new Exp(SaveDataManager.i.save.andrea_exp);
                level = experience.GetCurrentLevel();
                skills[0].skill = PilotSkills.HACKER;
                skills[1].skill = PilotSkills.INTERNALSABOTAGE;
                skills[2].skill = PilotSkills.VIRUS;
                break;
            case Characters.EVA:
                experience = new Exp(SaveDataManager.i.save.eva_exp);
                level = experience.GetCurrentLevel();
                skills[0].skill = PilotSkills.LASTRESORT;
                skills[1].skill = PilotSkills.SURVIVALINSITNCT;
                skills[2].skill = PilotSkills.IRONSKIN;
                break;
            case Characters.HAYDE:
                experience = new Exp(SaveDataManager.i.save.hayde_exp);
                level = experience.GetCurrentLevel();
                skills[0].skill = PilotSkills.LIGHTWEIGHTBODY;
                skills[1].skill = PilotSkills.SPEEDMASTER;
                skills[2].skill = PilotSkills.TACTICALRETREAT;
                break;
            case Characters.HINA:
                experience = new Exp(SaveDataManager.i.save.hina_exp);
                level = experience.GetCurrentLevel();
                skills[0].skill = PilotSkills.WINGMANTRAINING;
                skills[1].skill = PilotSkills.TEAMSURVIVAL;
                skills[2].skill = PilotSkills.WINGMANLOYALTY;
                break;
            case Characters.ROB:
                experience = new Exp(SaveDataManager.i.save.rob_exp);
                level = experience.GetCurrentLevel();
                skills[0].skill = PilotSkills.AIRTACTICS;
                skills[1].skill = PilotSkills.AIRSUPREMACY;
                skills[2].skill = PilotSkills.AIRPLANNING;
                break;
            case Characters.SIL:
                experience = new Exp(SaveDataManager.i.save.sil_exp);
                level = experience.GetCurrentLevel();
                skills[0].skill = PilotSkills.WEAPONMASTERY;
                skills[1].skill = PilotSkills.QUICKSHOT;
                skills[2].skill = PilotSkills.WEAPONRYREVOLT;
                break;
        }

        // Skill stats are computed only after the skill types are assigned above.
        for (int i = 0; i < skills.Length; i++)
        {
            skills[i].SetStats();
        }
        
        // The HUD experience bar shows progress through the current level.
        PlayerManager.Instance.hud.expBar.fillAmount = experience.GetPercentInToLevel();
    }

    /// <summary>
    /// Save currrent pilot's experience and level.
    /// </summary>
    public void SavePilot()
    {
        switch (pilot)
        {
            case Characters.ANDREA:
                SaveDataManager.i.save.andrea_level = experience.GetCurrentLevel();
                SaveDataManager.i.save.andrea_exp = experience.GetCurrentXp();
                break;
            case Characters.EVA:
                SaveDataManager.i.save.eva_level = experience.GetCurrentLevel();
                SaveDataManager.i.save.eva_exp = experience.GetCurrentXp();
                break;
            case Characters.HAYDE:
                SaveDataManager.i.save.hayde_level = experience.GetCurrentLevel();
                SaveDataManager.i.save.hayde_exp = experience.GetCurrentXp();
                break;
            case Characters.HINA:
                SaveDataManager.i.save.hina_level = experience.GetCurrentLevel();
                SaveDataManager.i.save.hina_exp = experience.GetCurrentXp();
                break;
            case Characters.ROB:
                SaveDataManager.i.save.rob_level = experience.GetCurrentLevel();
                SaveDataManager.i.save.rob_exp = experience.GetCurrentXp();
                break;
            case Characters.SIL:
                SaveDataManager.i.save.sil_level = experience.GetCurrentLevel();
                SaveDataManager.i.save.sil_exp = experience.GetCurrentXp();
                break;
        }

        // Also publishes the experience object under this plane's player index in PlayerManager.
        PlayerManager.Instance.pilotsExp[GetComponent<Plane>().playerIndex] = experience;
    }

    /// <summary>
    /// Use the pilot's special skill.
    /// </summary>
    /// <param name="player">The player using the skill.</param>
    public void UseSpecial(GameObject player)
    {
        // The special fires either when the meter is full or when the active objective has the
        // AUTO_SPECIAL modifier, which skips the charge check.
        if (specialCharge >= fullCharge || ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.AUTO_SPECIAL))
        {
            // Hides the ready indicator, flags the plane as using its special, runs the
            // pilot-specific effect and empties the meter.
            PlayerManager.Instance.UseSpecial();
            PlayerManager.Instance.hud.specialPlane.gameObject.SetActive(false);
            GetComponent<Plane>().isSpecialActive = true;
            special.UseSpecial(pilot, player);
            specialCharge = 0;
        }
    }

    public IEnumerator enableShader()
    {
        // Waits 0.01 seconds and ends without changing any state.
        yield return new WaitForSeconds(0.01f);
    }

    /// <summary>
    /// Add a charge to the special meter.
    /// </summary>
    /// <param name="val">Amount to charge.</param>
    public void SpecialCooldown(float val)
    {
        // No charging while a special is active or once the meter is already full.
        if (GetComponent<Plane>().isSpecialActive) return;
        if (specialCharge >= fullCharge) return;
        specialCharge += val;
        // If the current tutorial message is triggered by special charge, it is shown once when
        // the fill fraction reaches its specialPercent, then marked spoken and advanced.
        if (TutorialManager.Instance.tutorial.Count != 0 && TutorialManager.Instance.tutorial.Count > TutorialManager.Instance.messageIndex)
        {
            if (TutorialManager.Instance.tutorial[TutorialManager.Instance.messageIndex].startingTrigger == TutorialStartTriggers.SPECIALCHARGE &&
            specialCharge / fullCharge >= TutorialManager.Instance.tutorial[TutorialManager.Instance.messageIndex].specialPercent &&
            TutorialManager.Instance.tutorial[TutorialManager.Instance.messageIndex].hasSpoken == false)
            {
                PlayerManager.Instance.menuManager.ShowMenu(TutorialManager.Instance);
                TutorialManager.Instance.tutorial[TutorialManager.Instance.messageIndex].hasSpoken = true;
                TutorialManager.Instance.StartNextMessage();
            }
        }
        
        // Overshoot is capped: with fullCharge 90, a charge of 85 plus 10 becomes 90, and the
        // ready indicator, animation and popup are shown.
        if (specialCharge >= fullCharge)
        {
            specialCharge = fullCharge;
            PlayerManager.Instance.hud.specialPlane.gameObject.SetActive(true);
            PlayerManager.Instance.hud._animator.Play("UI_Special Ready");
            PlayerManager.Instance.hud.EnableIngamePopup(4);
        }
    }

    public void AddExp(int points)
    {
        // Hardcore mode grants five times the points, so 20 points add 100 experience.
        if (GameController.isHardcore)
        {
            // A true result from AddXp triggers LevelUp.
            if (experience.AddXp(points * 5))
            {
                LevelUp();
            }
        }
        else
        {
            if (experience.AddXp(points))
            {
                LevelUp();
            }
        }
        
        PlayerManager.Instance.hud.expBar.fillAmount = experience.GetPercentInToLevel();
    }

    public void LevelUp()
    {
        // Only raises the static leveledUp flag on GameController; level and fullCharge on this
        // component are not recomputed here.
        GameController.leveledUp = true;
    }
}
