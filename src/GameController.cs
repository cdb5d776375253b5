/// <summary>
/// Keeps run-wide game state in static fields that any script can read or write without an
/// instance: pause and game-over flags, a y value, numeric modifiers and one boolean per upgrade.
/// Because nothing here belongs to an object, every caller shares the same values. Reset returns
/// most of these fields to their declared starting values so state left by one run does not carry
/// into the next.
/// </summary>
public static class GameController
{
	public static bool isPaused;
	public static bool isGameOver;
	/// <summary>
	/// Starts at 50 and Reset writes 50 back, so the initializer and Reset must be changed
	/// together.
	/// </summary>
	public static float yValue = 50f;
	/// <summary>
	/// Reset does not assign this field, so its value stays as it was across a call to Reset.
	/// </summary>
	public static bool isHardcore;
	public static bool leveledUp = false;

	/// <summary>
	/// These floats have no initializer and so begin at 0. Reset sets six of them back to 0.
	/// </summary>
	[System.NonSerialized] public static float screenVision;
	[System.NonSerialized] public static float dodgeChance;
	/// <summary>
	/// Global.CalculateDamage adds this to its per-call crit modifier and compares the sum against
	/// a roll from 0 to 101. A value of 25 with no extra modifier gives about a 25 in 101 chance of
	/// a critical.
	/// </summary>
	[System.NonSerialized] public static float critChanceMod;
	[System.NonSerialized] public static float enemyHealthMod;
	[System.NonSerialized] public static float enemyShotSkipMod;
	[System.NonSerialized] public static float enemySpeedMod;
	[System.NonSerialized] public static float enemyDamageMod;
	[System.NonSerialized] public static float wingmanRegenMod;
	[System.NonSerialized] public static float playerShotSkipMod;

	[System.NonSerialized] public static float cloneWingmanBonus;

	/// <summary>
	/// Upgrade flags start false. Reset sets every one of them back to false.
	/// </summary>
	[System.NonSerialized] public static bool extendedRadar;
	[System.NonSerialized] public static bool iff;
	[System.NonSerialized] public static bool scanner;
	[System.NonSerialized] public static bool impactPlating;
	[System.NonSerialized] public static bool energyPlating;
	[System.NonSerialized] public static bool explosionPlating;
	[System.NonSerialized] public static bool weaponOfChoice;
	[System.NonSerialized] public static bool expandedLoad;
	[System.NonSerialized] public static bool magneticField;
	[System.NonSerialized] public static bool specialized_hunter;
	[System.NonSerialized] public static bool specialized_rogue;
	[System.NonSerialized] public static bool specialized_shield;
	[System.NonSerialized] public static bool stealthBody;
	[System.NonSerialized] public static bool advancedTeam;
	[System.NonSerialized] public static bool advanedTactics;
	[System.NonSerialized] public static bool maxPower;
	[System.NonSerialized] public static bool maxSpeed;
	[System.NonSerialized] public static bool maxArmor;
	[System.NonSerialized] public static bool maxTech;
	[System.NonSerialized] public static bool maxSpecial;
	[System.NonSerialized] public static bool maxWings;
	[System.NonSerialized] public static bool airMines;
	[System.NonSerialized] public static bool smartGun;
	[System.NonSerialized] public static bool multiDirectionalGun;
	[System.NonSerialized] public static bool reinforcedWing;
	[System.NonSerialized] public static bool gravitationalPilot;
	[System.NonSerialized] public static bool dualWeaponry;
	[System.NonSerialized] public static bool afterBurners;
	[System.NonSerialized] public static bool counterMeasures;
	[System.NonSerialized] public static bool reflectiveBody;
	[System.NonSerialized] public static bool hook;
	[System.NonSerialized] public static bool lastStandSystem;
	[System.NonSerialized] public static bool nextGenWingmen;
	[System.NonSerialized] public static bool reverseTurbine;
	[System.NonSerialized] public static bool rogueHacker;
	[System.NonSerialized] public static bool rogueMaster;
	[System.NonSerialized] public static bool rogueCoiner;
	[System.NonSerialized] public static bool bulletShieldWingman;
	[System.NonSerialized] public static bool missileShieldWingman;
	[System.NonSerialized] public static bool energyShieldWingman;
	[System.NonSerialized] public static bool resilliant;
	[System.NonSerialized] public static bool veteran;
	[System.NonSerialized] public static bool knight;

    /// <summary>
    /// Unlike the zero-initialized modifiers above, these start at 1 or 100. Reset restores those
    /// exact values, so each initializer and its Reset line must stay in step.
    /// </summary>
    [System.NonSerialized] public static float enemyRateOfFireMod = 1.0f;
    [System.NonSerialized] public static float enemyMobility = 1.0f;
    [System.NonSerialized] public static float playerRateOfFireMod = 1.0f;
    [System.NonSerialized] public static float playerHealthMod = 100;
    [System.NonSerialized] public static float bulletSpeedReductionPct = 100;
    [System.NonSerialized] public static float enemySpeedReductionPct = 100;
    [System.NonSerialized] public static float playerSpeedReductionPct = 100;

    /// <summary>
    /// Assigns each field by hand because a static class cannot be re-created. A field added above
    /// keeps its old value after Reset unless a line for it is added here.
    /// </summary>
    public static void Reset()
    {
        // Clears pause and game-over first so the next run does not begin paused or already over.
        isPaused = false;
        isGameOver = false;
        yValue = 50f;
        leveledUp = false;

        dodgeChance = 0f;
        screenVision = 0f;
        critChanceMod = 0f;
        enemyHealthMod = 0f;
        enemyShotSkipMod = 0f;
        wingmanRegenMod = 0f;

        enemyRateOfFireMod = 1f;
        enemyMobility = 1f;
        playerRateOfFireMod = 1f;
        playerHealthMod = 100;

        extendedRadar = false;
        iff = false;
        scanner = false;
        impactPlating = false;
        energyPlating = false;
        explosionPlating = false;
        weaponOfChoice = false;
        expandedLoad = false;
        magneticField = false;
        specialized_hunter = false;
        specialized_rogue = false;
        specialized_shield = false;
        stealthBody = false;
        advancedTeam = false;
        advanedTactics = false;
        maxPower = false;
        maxSpeed = false;
        maxArmor = false;
        maxTech = false;
        maxSpecial = false;
        maxWings = false;
        airMines = false;
        smartGun = false;
        multiDirectionalGun = false;
        reinforcedWing = false;
        gravitationalPilot = false;
        dualWeaponry = false;
        afterBurners = false;
        counterMeasures = false;
        reflectiveBody = false;
        hook = false;
        lastStandSystem = false;
        nextGenWingmen = false;
        reverseTurbine = false;
        rogueHacker = false;
        rogueMaster = false;
        rogueCoiner = false;
        bulletShieldWingman = false;
        missileShieldWingman = false;
        energyShieldWingman = false;
        resilliant = false;
        veteran = false;
        knight = false;

        bulletSpeedReductionPct = 100;
        enemySpeedReductionPct = 100;
        playerSpeedReductionPct = 100;
    }
}
