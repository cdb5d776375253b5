/*
 * Holds the rules of one level: which game-over conditions and score restrictions apply, which
 * gameplay modifiers are active, and the tuning values those modifiers use. Queries are plain
 * membership tests on the arrays and the list. Adding a modifier also copies its tuning values
 * from StatManager.i.loadedStats at that moment, so the loaded stats must be in place before
 * AddGameplayModifier is called, and later changes to them are not picked up here.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class Conditions : MonoBehaviour
{
    public ScoreType scoreType;
    public GameOverConditions[] GameEndConditions;
    public int levelTime;
    public int enemyRadius;
    public int numKillsNeeded;
    public ScoreRestrictions[] ScoreConditions;
	public WingmanType type;
	public UpgradeType upgrade;
    public float damageThreshold;
    public int minShots;
    public int maxShots;
    public float enemyMinProximity;
    public float enemyMaxProximity;
    /// <summary>
    /// Written by LASER_BARRAGE, MINES_BARRAGE and MISSILE_VOLLEY alike, so whichever of these is
    /// added last decides this value; timeBetweenVolleys is shared the same way.
    /// </summary>
    public float projectilesInVolley;
    public float timeBetweenVolleys;
    public float timeForVolleyActive;
    public float maxAmmo;
    /// <summary>
    /// Set by both HEALTH_DRAIN and TAKE_DAMAGE_WHILE_SHOOTING, so with both added it holds the
    /// value of the one added last.
    /// </summary>
    public float damageInflictedPerSec;
    public float shieldOnTime;
    public float shieldOffTime;
    public bool bombsDisableShield;
    public int shotsBeforeOverheat;
    public float weaponCooldown;
    public float percentToDecreaseStats;
    /// <summary>
    /// Filled from the aim-randomize interval for RANDOMIZE_AIM or the control-inversion interval
    /// for INVERT_CONTROLS; the modifier added last wins.
    /// </summary>
    public float timeBetweenDecrease;
    public float healthThreshold;
    public float throttleThreshold;
    public bool isLeftTurnDisabled;
    public float timeFromLightToDark;
    public int laps;
    public float specialDuration;
    public float healthThresholdPercent;
    public bool disableManualActivation;
    public bool shouldTakeDamageWhileActive;
    public int startingWingman;
    public WingmanType wingmanType;
    public DroppedType itemType;

    /// <summary>
    /// A list rather than an array so modifiers can be added and cleared at runtime;
    /// AddGameplayModifier keeps it free of duplicates.
    /// </summary>
    public List<GameplayModifiers> Modifiers = new List<GameplayModifiers>();

    public enum GameOverConditions
    {
        TIME_OUT,
        ALLY_DESTROYED,
        OUT_OF_AMMO,
        ENEMY_LEAVES_SCREEN,
        DEATH,
        KILLS,
        SPECIAL_ENDS,
        SCORE_COMPETITION
    }

    public enum GameplayModifiers
    {
        MISSILE_VOLLEY,
        BULLET_VOLLEY,
        DISABLE_HEALTHREGEN,
        AMMO_LIMIT,
        TAKE_DAMAGE_WHILE_SHOOTING,
        HEALTH_DRAIN,
        ENEMY_SHIELDS,
        ENABLE_CUSTOM_WEAPON_OVERHEAT,
        DISABLE_WEAPON_OVERHEAT,
        DECREASING_STATS,
        DAMAGE_WITH_LOW_HEALTH_ONLY,
        SELF_DAMAGE_LOW_SPEED,
        DISABLED_TURNING,
        RACE,
        DISABLE_THROTTLE,
        DAMAGE_WITH_SPECIAL,
        MINES_BARRAGE,
        ION_CANNON,
        RANDOMIZE_AIM,
        DARKEN_WORLD,
        INVERT_CONTROLS,
        DISABLE_WEAPON,
        DOT_ONLY,
        WINGMAN_DAMAGE_ONLY,
        AUTO_SPECIAL,
        STARTING_WINGMEN,
        STARTING_ITEM,
        LASER_BARRAGE,
        SCREEN_LASERS,
        TAG_TEAM,
        RANDOM,
        MAXSTATS,
    }

    public enum ScoreType
    {
        TIME_REMAINING,
        TOTAL_TIME,
        KILLS,
        SCORE,
        COLLECTABLES,
        HEALTH_REMAINING,
        NONE
    }

    public enum ScoreRestrictions
    {
        WINGMAN_KILLS,
        POWERUP_KILLS,
        SPECIAL_KILLS,
        MINIMUM_DAMAGE,
        COLLISION_KILLS,
        AMMO,
        ENEMY_RADIUS
    }

    /// <summary>
    /// Uses Linq Contains over the serialized array, which throws if the array is unassigned, so
    /// GameEndConditions must be set; hasScoreRestriction has the same need for ScoreConditions.
    /// </summary>
    public bool hasGameOverCondition(GameOverConditions cnd)
    {
        if (GameEndConditions.Contains(cnd))
        {
            return true;
        }
        return false;
    }

    public bool hasScoreRestriction(ScoreRestrictions cnd)
    {
        if (ScoreConditions.Contains(cnd))
        {
            return true;
        }
        return false;
    }

    public bool hasGameplayModifier(GameplayModifiers cnd)
    {
        if (Modifiers.Contains(cnd))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only empties the list; tuning values copied by earlier AddGameplayModifier calls stay in
    /// their fields.
    /// </summary>
    public void ClearModifierList()
    {
        Modifiers.Clear();
    }

    public void AddGameplayModifier(GameplayModifiers cnd)
    {
        // A modifier already in the list returns early, so its tuning values are not reloaded from
        // the stats.
        if (Modifiers.Contains(cnd))
        {
            return;
        }
        else
        {
            Modifiers.Add(cnd);
            // Only some modifiers carry tuning values; the cases with a bare break, and any
            // modifier not listed, are just recorded in the list.
            switch (cnd)
            {
                case (GameplayModifiers.AMMO_LIMIT):
                    maxAmmo = StatManager.i.loadedStats.maxAmmo;
                    break;
                case (GameplayModifiers.LASER_BARRAGE):
                    projectilesInVolley = StatManager.i.loadedStats.laserBeamsInVolley;
                    timeBetweenVolleys = StatManager.i.loadedStats.timeBetweenLaserVolleys;
                    break;
                case (GameplayModifiers.DISABLE_HEALTHREGEN):
                    break;
                case (GameplayModifiers.DISABLE_WEAPON_OVERHEAT):
                    break;
                case (GameplayModifiers.ENEMY_SHIELDS):
                    shieldOnTime = StatManager.i.loadedStats.enemyShieldOnTime;
                    shieldOffTime = StatManager.i.loadedStats.enemyShieldOffTime;
                    bombsDisableShield = StatManager.i.loadedStats.bombsDisableEnemyShields;
                    break;
                case (GameplayModifiers.MAXSTATS):
                    break;
                case (GameplayModifiers.HEALTH_DRAIN):
                    damageInflictedPerSec = StatManager.i.loadedStats.healthdrainDamagePerSecond;
                    break;
                case (GameplayModifiers.TAKE_DAMAGE_WHILE_SHOOTING):
                    damageInflictedPerSec = StatManager.i.loadedStats.healthShotDamagePerSecond;
                    break;
                case (GameplayModifiers.MINES_BARRAGE):
                    projectilesInVolley = StatManager.i.loadedStats.minesInVolley;
                    timeBetweenVolleys = StatManager.i.loadedStats.timeBetweenMines;
                    break;
                case (GameplayModifiers.MISSILE_VOLLEY):
                    projectilesInVolley = StatManager.i.loadedStats.missilesInVolley;
                    timeForVolleyActive = StatManager.i.loadedStats.timeForMissileVolleyActive;
                    timeBetweenVolleys = StatManager.i.loadedStats.timeBetweenMissileVolleys;
                    break;
                case (GameplayModifiers.RANDOMIZE_AIM):
                    timeBetweenDecrease = StatManager.i.loadedStats.timeBetweenAimRandomize;
                    break;
                case (GameplayModifiers.INVERT_CONTROLS):
                    timeBetweenDecrease = StatManager.i.loadedStats.timeBetweenControlInversion;
                    break;
                case (GameplayModifiers.TAG_TEAM):
                    break;
                case (GameplayModifiers.DISABLED_TURNING):
                    // Copies the flag as loaded, so adding DISABLED_TURNING sets
                    // isLeftTurnDisabled to whatever the stats hold rather than to true.
                    isLeftTurnDisabled = StatManager.i.loadedStats.isLeftTurnDisabled;
                    break;
                default:
                    break;
            }
        }
    }
}
