/*
 * Sets up an AI clone of a chosen pilot: on Awake it applies the pilot's level and three skills,
 * derives the special-charge capacity from that level, and starts the charge full. Using a special
 * is handed to one SpecialSkill instance, with separate entry points for a clone acting for the
 * player and for one acting as an enemy.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Because of ExecuteInEditMode, Awake also runs in the editor, so the pilot and skill setup is
/// applied outside play mode too.
/// </summary>
[ExecuteInEditMode]
public class ClonePilotComponent : MonoBehaviour
{

    /// <summary>
    /// stores pilot that came in from the game manager
    /// </summary>
    public Characters pilot;

    [HideInInspector]
    public int level;
    [HideInInspector]
    public Exp experience;
    [HideInInspector]
    public float specialCharge;
    [HideInInspector]
    public float fullCharge;

    /// <summary>
    /// Three slots, one per pilot skill; SelectPilot writes to indices 0 to 2 directly.
    /// </summary>
    public Skill[] skills = new Skill[3];

    SpecialSkill special = new SpecialSkill();
    void Awake()
    {
        SelectPilot();
        // Higher levels lower the charge needed: each pilot case sets level 10, giving 100 - 10 *
        // 2.5 = 75, while a pilot with no case keeps the serialized level, and a level of 0 gives
        // 100.
        fullCharge = 100 - (level * 2.5f);
        specialCharge = fullCharge;
    }

    public void SelectPilot()
    {
        // A pilot matching no case leaves level and the skill choices as they were, but
        // SetCloneStats still runs on every slot below.
        switch (pilot)
        {
            case Characters.ANDREA:
                level = 10;

                skills[0].skill = PilotSkills.HACKER;
                skills[1].skill = PilotSkills.INTERNALSABOTAGE;
                skills[2].skill = PilotSkills.VIRUS;
                break;

            case Characters.EVA:
                level = 10;

                skills[0].skill = PilotSkills.LASTRESORT;
                skills[1].skill = PilotSkills.SURVIVALINSITNCT;
                skills[2].skill = PilotSkills.IRONSKIN;
                break;

            case Characters.HAYDE:
                level = 10;

                skills[0].skill = PilotSkills.LIGHTWEIGHTBODY;
                skills[1].skill = PilotSkills.SPEEDMASTER;
                skills[2].skill = PilotSkills.TACTICALRETREAT;
                break;

            case Characters.HINA:
                level = 10;

                skills[0].skill = PilotSkills.WINGMANTRAINING;
                skills[1].skill = PilotSkills.TEAMSURVIVAL;
                skills[2].skill = PilotSkills.WINGMANLOYALTY;
                break;

            case Characters.ROB:
                level = 10;

                skills[0].skill = PilotSkills.AIRTACTICS;
                skills[1].skill = PilotSkills.AIRSUPREMACY;
                skills[2].skill = PilotSkills.AIRPLANNING;
                break;

            case Characters.SIL:
                level = 10;

                skills[0].skill = PilotSkills.WEAPONMASTERY;
                skills[1].skill = PilotSkills.QUICKSHOT;
                skills[2].skill = PilotSkills.WEAPONRYREVOLT;
                break;
        }

        for (int i = 0; i < skills.Length; i++)
        {
            skills[i].SetCloneStats();
        }
    }

    public void UseSpecial(GameObject player)
    {
        Debug.Log("Clone using special");
        // The pilot is passed along with the given object so SpecialSkill can choose that pilot's
        // special.
        special.UseCloneSpecial(pilot, player);
    }
    public void UseEnemySpecial(GameObject enemy)
    {
        Debug.Log("Enemy using special");
        special.UseEnemyCloneSpecial(pilot, enemy);
    }

    public IEnumerator enableShader()
    {
        yield return new WaitForSeconds(0.01f);
    }
}
