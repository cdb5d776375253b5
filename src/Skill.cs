/*
 * Holds one pilot skill and turns it into a number: statValue is a per-level amount times the
 * skill's level. SetStats picks the per-level amount for the skill, either fixed or from
 * ContentManager's loaded data. It takes the level from the active objective's PilotComponent, a
 * tag-team pilot entry or the save data, then multiplies the two. SetCloneStats sets only the
 * per-level amount and reuses the current level. SetLevel is where level is written, and the
 * MAXSTATS gameplay modifier on the active objective overrides it to 10.
 */
using UnityEngine;
using System;

/// -------------
/// This class hods all the Stats of a pilot
/// -------------

[Serializable]
public class Skill {

	// Skill Info
    public PilotSkills skill;
    /// <summary>
    /// The Range attribute only limits inspector edits; SetLevel writes whatever value it is given,
    /// except that MAXSTATS forces 10.
    /// </summary>
    [Range(1, 10)] public int level = 1;
	/// <summary>
	/// Other code reads this result: statPerLevel times level, refreshed only by SetStats or
	/// SetCloneStats.
	/// </summary>
	public float statValue;
	/// <summary>
	/// The per-level amount for the current skill. It is private, so Unity does not serialize it,
	/// and it stays 0 until SetStats or SetCloneStats runs.
	/// </summary>
	float statPerLevel;

    // Sets the Level of the CHaracter based on how many Levels they've gained
    void SetLevel(int val)
    {
        // When the active objective has the MAXSTATS modifier, the requested value is ignored and
        // level becomes 10, so a per-level amount of 2.5 yields 25.
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.MAXSTATS))
        {
            level = 10;
        }
        else
        {
            level = val;
        }
    }
    public void IncrementLevel()
    {
        // This goes through SetLevel, so MAXSTATS still forces 10. statValue is not recomputed
        // here; it changes only on the next SetStats or SetCloneStats.
        SetLevel(level + 1);
    }
    // Set the Stats value based on the Character's Level in that stat
    void SetStat(float val)
    {
        statPerLevel = val;
    }
    float CalculateStat()
    {
       // For example, WEAPONMASTERY at level 4 gives 2.5 × 4 = 10.
       return statPerLevel*level;

    }

    // Sets the stat bassed on the character estats in Player manager
    public void SetStats()
    {
        // For every skill the level sources are tried in this order. First come the objective's
        // points for that slot, if they are 0 or more and tag team is off. Next come the tag-team
        // pilot's points, if they are 0 or more and tag team is on. Otherwise the saved points for
        // that pilot and slot are used. A negative value therefore means the next source is taken.
        PilotComponent cur = ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>();
        // Each pilot owns three cases mapped to slots 1, 2 and 3. For example, skill1Points feeds
        // WEAPONMASTERY, AIRTACTICS, HACKER, LIGHTWEIGHTBODY, WINGMANTRAINING and LASTRESORT
        // alike; only the per-level amount and the save field differ.
        switch(skill){

			// Silver stats
            case (PilotSkills.WEAPONMASTERY):
                // Silver's slot 1 uses a fixed 2.5 per level rather than loaded content data.
                SetStat(2.5f);
                if (cur.skill1Points >= 0 && !PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.skill1Points);
                }
                else if (cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill1PointsTagTeam >= 0 && PlayerManager.Instance.tagTeamActive)
                {
                    // The tag-team index is Clamp01(numTimesRespawned − 1) cast to int. For whole
                    // counts, 0 or 1 respawns give index 0 and 2 or more give index 1, so only the
                    // first two tagTeamPilots entries are read.
                    SetLevel(cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill1PointsTagTeam);
                }
                else
                {
                    // Reached whenever the source for the current mode is negative: the
                    // objective's points with tag team off, or the tag-team points with it on.
                    SetLevel(SaveDataManager.i.save.sil_Skill1Points);
                    
                }
                break;
            case (PilotSkills.QUICKSHOT):
                // Amounts read from ContentManager's loaded data are taken at call time, so
                // SetStats has to run after that data is loaded.
                SetStat(ContentManager.i.loadedData.silQuickShot);
                if (cur.skill2Points >= 0 && !PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.skill2Points);
                }
                else if (cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill2PointsTagTeam >= 0 && PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill2PointsTagTeam);
                }
                else
                {
                    SetLevel(SaveDataManager.i.save.sil_Skill2Points);
                }

                break;
            case (PilotSkills.WEAPONRYREVOLT):
                SetStat(ContentManager.i.loadedData.silWeaponRevoltBonus);
                if (cur.skill3Points >= 0 && !PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.skill3Points);
                }
                else if (cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill3PointsTagTeam >= 0 && PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill3PointsTagTeam);
                }
                else
                {
                    SetLevel(SaveDataManager.i.save.sil_Skill3Points);
                }
                break;

			/// Rob skills
            case (PilotSkills.AIRTACTICS):
                // Rob's cases fall back to rob_Skill1..3Points. A loaded per-level value of 0.5 at
                // level 6, for example, gives 3.
                SetStat(ContentManager.i.loadedData.robsRangeBonus);
                if (cur.skill1Points >= 0 && !PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.skill1Points);
                }
                else if (cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill1PointsTagTeam >= 0 && PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill1PointsTagTeam);
                }
                else
                {
                    SetLevel(SaveDataManager.i.save.rob_Skill1Points);
                }
                break;
            case (PilotSkills.AIRSUPREMACY):
                // With 1 per level the stat equals the level itself; level 3 gives 3.
                SetStat(1); //Extra missle per level
                if (cur.skill2Points >= 0 && !PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.skill2Points);
                }
                else if (cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill2PointsTagTeam >= 0 && PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill2PointsTagTeam);
                }
                else
                {
                    SetLevel(SaveDataManager.i.save.rob_Skill2Points);
                }
                break;

            case (PilotSkills.AIRPLANNING):
                // A fixed 9 per level: level 2 gives 18 and level 10 gives 90.
                SetStat(9); // Crafting Bonus
                if (cur.skill3Points >= 0 && !PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.skill3Points);
                }
                else if (cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill3PointsTagTeam >= 0 && PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill3PointsTagTeam);
                }
                else
                {
                    SetLevel(SaveDataManager.i.save.rob_Skill3Points);
                }
                break;

			/// Andrea skills
            case (PilotSkills.HACKER):

                // All three of Andrea's skills take their per-level amounts from loaded content
                // and fall back to andrea_Skill1..3Points.
                SetStat(ContentManager.i.loadedData.andreaHacker); //Starting Ar bonus
                if (cur.skill1Points >= 0 && !PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.skill1Points);
                }
                else if (cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill1PointsTagTeam >= 0 && PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill1PointsTagTeam);
                }
                else
                {
                    SetLevel(SaveDataManager.i.save.andrea_Skill1Points);
                }
                break;
            case (PilotSkills.INTERNALSABOTAGE):
                SetStat(ContentManager.i.loadedData.andreaSabotage); // Damage
                if (cur.skill2Points >= 0 && !PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.skill2Points);
                }
                else if (cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill2PointsTagTeam >= 0 && PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill2PointsTagTeam);
                }
                else
                {
                    SetLevel(SaveDataManager.i.save.andrea_Skill2Points);
                }
                break;

            case (PilotSkills.VIRUS):

                SetStat(ContentManager.i.loadedData.andreaVirus); // Credits
                if (cur.skill3Points >= 0 && !PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.skill3Points);
                }
                else if (cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill3PointsTagTeam >= 0 && PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill3PointsTagTeam);
                }
                else
                {
                    SetLevel(SaveDataManager.i.save.andrea_Skill3Points);
                }
                break;
			/// Hayde skills
            case (PilotSkills.LIGHTWEIGHTBODY):
                // All three of Hayde's skills read loaded content and fall back to
                // hayde_Skill1..3Points.
                SetStat(ContentManager.i.loadedData.haydeLightWeightBody);
                if (cur.skill1Points >= 0 && !PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.skill1Points);
                }
                else if (cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill1PointsTagTeam >= 0 && PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill1PointsTagTeam);
                }
                else
                {
                    SetLevel(SaveDataManager.i.save.hayde_Skill1Points);
                }
                break;
            case (PilotSkills.SPEEDMASTER):
                SetStat(ContentManager.i.loadedData.haydeAdaptedWing);
                if (cur.skill2Points >= 0 && !PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.skill2Points);
                }
                else if (cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill2PointsTagTeam >= 0 && PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill2PointsTagTeam);
                }
                else
                {
                    SetLevel(SaveDataManager.i.save.hayde_Skill2Points);
                }
                break;
            case (PilotSkills.TACTICALRETREAT):
                SetStat(ContentManager.i.loadedData.haydeTacRetreat);
                if (cur.skill3Points >= 0 && !PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.skill3Points);
                }
                else if (cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill3PointsTagTeam >= 0 && PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill3PointsTagTeam);
                }
                else
                {
                    SetLevel(SaveDataManager.i.save.hayde_Skill3Points);
                }
                break;
			/// HIna skills
            case (PilotSkills.WINGMANTRAINING):
                // Hina's three skills use fixed per-level amounts of 5, 3 and 2, so at level 10
                // they reach 50, 30 and 20.
                SetStat(5);
                if (cur.skill1Points >= 0 && !PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.skill1Points);
                }
                else if (cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill1PointsTagTeam >= 0 && PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill1PointsTagTeam);
                }
                else
                {
                    SetLevel(SaveDataManager.i.save.hina_Skill1Points);
                }
                break;
            case (PilotSkills.TEAMSURVIVAL):
                SetStat(3);
                if (cur.skill2Points >= 0 && !PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.skill2Points);
                }
                else if (cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill2PointsTagTeam >= 0 && PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill2PointsTagTeam);
                }
                else
                {
                    SetLevel(SaveDataManager.i.save.hina_Skill2Points);
                }
                break;
            case (PilotSkills.WINGMANLOYALTY):
                SetStat(2);
                if (cur.skill3Points >= 0 && !PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.skill3Points);
                }
                else if (cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill3PointsTagTeam >= 0 && PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill3PointsTagTeam);
                }
                else
                {
                    SetLevel(SaveDataManager.i.save.hina_Skill3Points);
                }
                break;

			/// Eva skills
            case (PilotSkills.LASTRESORT):
                SetStat(ContentManager.i.loadedData.evaLastResortShieldChance);
                if (cur.skill1Points >= 0 && !PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.skill1Points);
                }
                else if (cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill1PointsTagTeam >= 0 && PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill1PointsTagTeam);
                }
                else
                {
                    SetLevel(SaveDataManager.i.save.eva_Skill1Points);
                }
                break;
            case (PilotSkills.SURVIVALINSITNCT):
                SetStat(ContentManager.i.loadedData.evaSurvivalInstinctBonus);
                if (cur.skill2Points >= 0 && !PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.skill2Points);
                }
                else if (cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill2PointsTagTeam >= 0 && PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill2PointsTagTeam);
                }
                else
                {
                    SetLevel(SaveDataManager.i.save.eva_Skill2Points);
                }
                break;
            case (PilotSkills.IRONSKIN):
                // Unlike Eva's first two skills, which read loaded data, this one is a fixed 5 per
                // level, giving 50 at level 10.
                SetStat(5); //Percent chance to stll Damage
                if (cur.skill3Points >= 0 && !PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.skill3Points);
                }
                else if (cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill3PointsTagTeam >= 0 && PlayerManager.Instance.tagTeamActive)
                {
                    SetLevel(cur.tagTeamPilots[(int)Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)].skill3PointsTagTeam);
                }
                else
                {
                    SetLevel(SaveDataManager.i.save.eva_Skill3Points);
                }
                break;
            // Unknown skills change neither statPerLevel nor level, so statValue below keeps the
            // product of whatever those already held.
            default:
                break;
        
        }
        statValue = CalculateStat();
    }

	/// <summary>
	/// Sets the stats of the clones.
	/// </summary>
    public void SetCloneStats()
    {
        // Clones set only the per-level amount and read no objective, tag-team or save data. Level
        // stays as it is: 1 by default, or whatever SetStats or IncrementLevel last set. A fresh
        // clone with WEAPONMASTERY therefore gets 2 × 1 = 2.
        switch (skill)
        {
			// Silver skills
            case (PilotSkills.WEAPONMASTERY):
                // Several clone amounts differ from the pilot's: WEAPONMASTERY is 2 against 2.5,
                // QUICKSHOT a fixed 1.5, AIRTACTICS 1, AIRSUPREMACY 0.5 and AIRPLANNING 5 against
                // 9.
                SetStat(2f);
                break;
            case (PilotSkills.QUICKSHOT):
                SetStat(1.5f);
                break;
            case (PilotSkills.WEAPONRYREVOLT):
                SetStat(ContentManager.i.loadedData.silWeaponRevoltBonus);
                break;
			// rob skills
            case (PilotSkills.AIRTACTICS):
                SetStat(1f);
                break;
            case (PilotSkills.AIRSUPREMACY):
                // At 0.5 per level an odd level gives a fractional value; level 3 gives 1.5.
                SetStat(0.5f); //Extra missle per level
                break;

            case (PilotSkills.AIRPLANNING):
                SetStat(5); // Crafting Bonus
                break;

			/// Andrea skills
            case (PilotSkills.HACKER):
                SetStat(ContentManager.i.loadedData.andreaHacker); //Starting Ar bonus
                break;
            case (PilotSkills.INTERNALSABOTAGE):
                SetStat(ContentManager.i.loadedData.andreaSabotage); // Damage
                break;

            case (PilotSkills.VIRUS):
                SetStat(ContentManager.i.loadedData.andreaVirus); // Credits
                break;
			/// Hayde skills
            case (PilotSkills.LIGHTWEIGHTBODY):
                // LIGHTWEIGHTBODY is a fixed 5 here, whereas SetStats reads it from loaded data.
                SetStat(5);
                break;
            case (PilotSkills.SPEEDMASTER):
                SetStat(ContentManager.i.loadedData.haydeLightWeightBody);
                break;
            case (PilotSkills.TACTICALRETREAT):
                SetStat(ContentManager.i.loadedData.haydeTacRetreat);
                break;
			/// Hina skills
            case (PilotSkills.WINGMANTRAINING):
                SetStat(5);
                break;
            case (PilotSkills.TEAMSURVIVAL):
                SetStat(3);
                break;
            case (PilotSkills.WINGMANLOYALTY):
                SetStat(2);
                break;
			/// Eva skills
            case (PilotSkills.LASTRESORT):
                // LASTRESORT is a fixed 2 for clones, whereas SetStats reads it from loaded data.
                SetStat(2);
                break;
            case (PilotSkills.SURVIVALINSITNCT):
                SetStat(ContentManager.i.loadedData.evaSurvivalInstinctBonus);
                break;
            case (PilotSkills.IRONSKIN):
                SetStat(5); //Percent chance to stll Damage
                break;
            default:
                break;

        }
        // This is the same product as in SetStats, so a later SetStats call overwrites these clone
        // values.
        statValue = CalculateStat();
    }
}
