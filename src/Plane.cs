/*
 * Drives the player's plane as a Unity component. It builds stats from the objective loadout or
 * the saved preset, plus pilot skills and slotted upgrades, then reads Rewired input, moves the
 * Rigidbody, fires weapons, tracks health, shields and wingmen, and keeps the HUD in step. Awake
 * resets GameController and runs SetUpPlane; Start then applies upgrade effects, sets up weapons
 * and starts the objective's modifier coroutines, so stats exist before any weapon is initialized.
 * Each FixedUpdate calls GetInput and then SimplifiedMovement, which runs abilities and rolls,
 * weapon fire, throttle, steering, and finally model tilt and follower targets. Update handles
 * regeneration, cooldown timers and HUD gauges. Timed effects run as coroutines that share flags
 * such as isSpecialActive, isDizzy, inBarrelRoll, isFlipping and frozen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Pilot))]
[RequireComponent(typeof(PlaneSkins))]
[Serializable]
public class Plane : MonoBehaviour
{
    /// <summary>
    /// Rewired player for playerIndex, fetched in Awake; every button and axis read in GetInput
    /// goes through it.
    /// </summary>
    private Player player;
    /// <summary>
    /// Rewritten by GetInput every physics step. Only x is used for motion: it picks the steering
    /// side, the strafe amount and the sharp-turn strength in HandleControls and HandleOtherInput.
    /// </summary>
    private Vector3 moveVector;
    /// <summary>
    /// Aim axes. With the multi-directional gun and no mouse, any axis beyond 0.1 turns on fire and
    /// rotates the primary shot spawns toward the stick.
    /// </summary>
    private Vector3 aimVector;
    /// <summary>
    /// Comes from the Fire button in GetInput, or from the aim stick in HandleControls in
    /// multi-directional joystick mode. WeaponCooldown also reads it to hold back ammo refill while
    /// firing.
    /// </summary>
    [NonSerialized] public bool fire;
    private bool special;
    /// <summary>
    /// Per-slot triggers: a held button for a DUALWEAPONRY slot, so the second gun keeps firing,
    /// and a single press for every other upgrade type.
    /// </summary>
    private bool upgrade1;
    private bool upgrade2;
    private bool upgrade3;
    /// <summary>
    /// Only x is read. It is added to the steering-derived strafe before the [-1, 1] clamp, so a
    /// pure strafe input of 1 still moves sideways at full throttle.
    /// </summary>
    private Vector3 strafeVector;
    private bool item;
    private bool rollLeft;
    private bool rollRight;
    private bool accelerating;
    private bool decellerating;
    public ReticleFollow reticle;
    /// <summary>
    /// Ground layer mask, set in Start. Mouse rays are cast only against it when the cursor is
    /// turned into a world direction.
    /// </summary>
    private int floorMask;
    public GameObject multiDirGun;
    public int playerIndex;
    public PlayerManager manager;
    private Pilot myPilot;
    /// <summary>
    /// Fixed-size wingman slots of length totalWingmen. A null entry marks a free slot that
    /// SpawnWingman fills from the front.
    /// </summary>
    public Wingman[] myWingmen;
    public PlaneSkins skin;
    public WingmanType startingWingman;
    public int bombDamage;
    /// <summary>
    /// Raw base stats. The public properties below add percentage modifiers and upgrade values on
    /// top of these, and their setters write only the raw field.
    /// </summary>
    private float _speed;
    private float _health;
    private float _damage;
    private float _healthRegen;
    private float _specRegen;
    private float _wings;
    /// <summary>
    /// Values set by MAX* upgrades in SetUpgradeStats. Most are added flat after the percentages;
    /// maximumHealth is instead read as a percentage of base health inside Armor.
    /// </summary>
    private float maximumSpeed;
    private float maximumHealth;
    private float maximumDamage;
    private float maximumTech;
    private float maximumSpecial;
    private float maximumWing;
    /// <summary>
    /// Bonus terms read by the stat properties. wingsBonus is added flat to Wings; the others are
    /// percentage points added to 100.
    /// </summary>
    private float speedBonus;
    private float healthBonus;
    private float damageBonus;
    private float healthRegenBonus;
    private float specRegenBonus;
    private float wingsBonus;
    /// <summary>
    /// Percentage points from pilot skills, added to 100 in the Speed, Armor and Damage formulas: a
    /// value of 25 multiplies by 1.25.
    /// </summary>
    private float speedMod;
    private float healthMod;
    private float damageMod;
    /// <summary>
    /// Points per unit of missing health (Armor - curHealth). They raise base Speed or Damage as
    /// the plane is hurt, before the percentage modifiers apply.
    /// </summary>
    private float extraSpeedPoints;
    private float extraDamagePoints;
    /// <summary>
    /// Percent chance, rolled once in SetUpPlane for Characters.ROB, that the third slot gets a
    /// random upgrade.
    /// </summary>
    private float extraUpgradeChance;
    /// <summary>
    /// Percent chance rolled after any hit that leaves health under the content's low-health
    /// threshold; success raises the timed shield bubble.
    /// </summary>
    private float shieldChance;
    [NonSerialized] public float wingmanHealthMod;
    /// <summary>
    /// Multiplier applied to incoming damage once per living wingman, and the result is compounded.
    /// With two wingmen and 0.5, the first takes half, the second a quarter, and the plane keeps a
    /// quarter.
    /// </summary>
    public float wingmanDamagePercent = 0.5f;
    /// <summary>
    /// Capacity of the shared wingman shield pool, recomputed in UpdateWingmanStats. wingmanShield
    /// regenerates toward it.
    /// </summary>
    private float wingmanHealthBoost;
    /// <summary>
    /// Current health. Healing and stat shrinkage clamp it to [0, Armor]; Armor is computed on each
    /// read, so it can move under this value.
    /// </summary>
    private float curHealth;
    /// <summary>
    /// Time.time of the most recent hit. Regeneration waits healthRegenDelay seconds after it, and
    /// scripted drains tick at most once a second from it.
    /// </summary>
    private float timeLastDamaged;
    private float movementBonus;
    public GameObject wingman;
    public GameObject[] wingmanSpawns;
    public GameObject[] cloneSpawns;
    private GameObject model;
    private float verticalInput;
    /// <summary>
    /// Shared shield pool. While it is above zero, it absorbs each hit in place of health.
    /// </summary>
    [HideInInspector] public float wingmanShield;
    /// <summary>
    /// True while the bubble from EnableShield is up; ReceiveDamage ignores every hit during that
    /// time.
    /// </summary>
    private bool shieldEnabled;
    /// <summary>
    /// Weapon index. Below 4 is a bullet weapon, 8 and above an energy weapon, and 4 to 7 a missile
    /// weapon; index % 4 picks the variant passed to Weapon.Init, so 9 is energy variant 1.
    /// </summary>
    [HideInInspector] public int selectedWeapon;
    [HideInInspector] public int secondarySelectedWeapon;
    /// <summary>
    /// Current throttle, eased toward a target each step in HandleThrottle. It scales forward
    /// speed, strafe and turn rate.
    /// </summary>
    public float throttle;
    /// <summary>
    /// Sideways input for the current step, clamped to [-1, 1]. SimplifiedMovement uses it for the
    /// model tilt and then zeroes it.
    /// </summary>
    private float strafeVal;
    private bool isDecelerating;
    /// <summary>
    /// Pitch fed into the model tilt target in SimplifiedMovement.
    /// </summary>
    private float xRot;
    public float accelerationSmooth;
    public float decelerationSmooth;
    public GameObject accelerationParticles;

    public GameObject cameraTarget;
    public GameObject smokeEffect;
    public float combatTime;
    private GameObject[] critExplosions;
    [HideInInspector] public bool isSpecialActive;
    private bool isFlipping;
    private LoadoutComponent lc;
    /// <summary>
    /// Set once the mouse moves while mouse aim is enabled. Steering then follows the cursor
    /// instead of the stick or keys, until keys or a joystick take over again.
    /// </summary>
    private bool canMouse;
    public Vector3 mpos;
    private float camRayLength = 100f;
    private GameObject abParticlesMavL;
    private GameObject abParticlesMavR;
    private GameObject afParticlesMavL;
    private GameObject afParticlesMavR;
    public GameObject scanner;
    /// <summary>
    /// Latches the AUTO_SPECIAL trigger so the special fires only once for this plane.
    /// </summary>
    private bool specialActivated;
    /// <summary>
    /// Stays false until entryCounter reaches entryTime. The switch shows the HUD and the opening
    /// dialogue or tutorial a single time.
    /// </summary>
    private bool isHUD;
    /// <summary>
    /// Ensures the health-threshold dialogue is loaded at most once.
    /// </summary>
    private bool hasSpoken;
    private bool hasStartedSpoken;
    private bool hasTutorialSpoken;
    public float entryTime;
    public float entryCounter;
    private float pivotAroundY;
    private bool isShooting;

    private float tempThrottle;

    private bool slottedUpgrade1Used;
    private bool slottedUpgrade2Used;
    private bool slottedUpgrade3Used;
    protected Vector3 targetRotation;
    protected float enemyAngle;
    public bool isInvisible;
    /// <summary>
    /// True while a barrel-roll coroutine runs. HandleControls then replays storedVelocity, and
    /// SimplifiedMovement skips the model tilt.
    /// </summary>
    private bool inBarrelRoll;
    /// <summary>
    /// Grows with barrel rolls and held sharp turns. Reaching barrelRollDizzyTime sets isDizzy and
    /// resets the counter to dizzyCooldownTime, which Update counts down to end the dizziness.
    /// </summary>
    private float barrelRollCounter;
    /// <summary>
    /// While set, GetInput eases inputs toward the axes instead of copying them, mouse steering
    /// turns at a quarter rate, and no new rolls or sharp turns start.
    /// </summary>
    private bool isDizzy;
    public CameraFollow follow;
    public GameObject deathParticles;
    private bool alreadydead;
    private bool gotKill;
    /// <summary>
    /// Set for the whole LastStand wait: ReceiveDamage ignores hits, and both movement paths force
    /// the velocity to zero.
    /// </summary>
    private bool frozen;
    public GameObject lastStandEffect;
    public GameObject shield;
    /// <summary>
    /// While true, GetInput clears fire, special, item and upgrade inputs. Jam sets it and Unjam
    /// clears it.
    /// </summary>
    private bool isJammed;
    public bool shouldRobFireWithSpec;
    /// <summary>
    /// Three upgrade slots. Slots 0 and 1 come from the loadout or preset; slot 2 is a random
    /// upgrade for Characters.ROB or NONE.
    /// </summary>
    public PermanentUpgrades[] slottedUpgrades = new PermanentUpgrades[3];
    /// <summary>
    /// Slot 0 is the bomb fired by DropBombs, slot 1 the primary gun and slot 2 the dual-weaponry
    /// gun. The code indexes slot 2, so the serialized array needs at least three entries.
    /// </summary>
    public Weapon[] myWeapons = new Weapon[2];
    /// <summary>
    /// Three extra guns raised six levels in SetupWeapons and fired together every frame of the ROB
    /// special.
    /// </summary>
    public Weapon[] robsWeapons = new Weapon[3];
    /// <summary>
    /// The two super clones made by SpawnClones. While any is non-null, Update keeps the HINA
    /// special marked active.
    /// </summary>
    private WingmanSuperClone[] myClones = new WingmanSuperClone[2];
    public float TechSensitivity = 1f;
    /// <summary>
    /// Rate-of-fire percentage passed to every Weapon.Init. It starts at 100, and QUICKSHOT adds
    /// its points to it.
    /// </summary>
    private float rateOfFireMod = 100f;
    /// <summary>
    /// Number of wingman slots; the IFF upgrade raises it to 3 and reallocates myWingmen.
    /// </summary>
    private int totalWingmen = 2;
    /// <summary>
    /// Seconds between RandomWingmanSpawn attempts. WINGMANLOYALTY subtracts from it, so 30 minus
    /// 10 gives an attempt every 20 seconds.
    /// </summary>
    private float wingmanChance = 30f;
    private float tilt = 50f;
    /// <summary>
    /// Regeneration per second is healthRegenRate * Tech / 100, starting healthRegenDelay seconds
    /// after the last hit. A rate of 1 with Tech 100 heals 1 point a second.
    /// </summary>
    public float healthRegenDelay = 3f;
    public float healthRegenRate = 1f;
    private float shieldDuration = 5f;
    /// <summary>
    /// True while slot 1 holds the primary choice; SwapWeapon reloads slot 1 from the other choice
    /// and flips this.
    /// </summary>
    private bool isBaseWeaponEquipped = true;
    public float rotationSmooth = 500f;
    public float mouseMaxSpeedRotation = 0.6f;
    public float mouseMinSpeedRotation = 0.5f;
    public float minSpeedTurnModifier = 0.6f;
    public float maxSpeedTurnModifier = 0.5f;
    public DroppedType heldItem = DroppedType.NONE;
    public DroppedType secondaryHeldItem = DroppedType.NONE;
    /// <summary>
    /// ObjectPool key for the mines dropped by SpawnMine.
    /// </summary>
    private string minesPrefab = "PAPER_PlayerMines";
    /// <summary>
    /// Mines available right now, at most maxMines. Each mine dropped schedules its own +1 after
    /// mineCooldownTime.
    /// </summary>
    private int mineCount = 4;
    private int maxMines = 4;
    private bool isMouse = true;
    public bool isCoolingDown;

    public GameObject silParticles;
    public GameObject evaParticles;

    private float[] rof;
    private float[] dmg;

    public PermanentUpgrades[] wingmanUpgrades = new PermanentUpgrades[6];
    /// <summary>
    /// Full value of the acceleration HUD gauge. It drains linearly to 0 as currentThrottleTime
    /// reaches maxAccelTime.
    /// </summary>
    private float acelHudVal = 0.9f;
    /// <summary>
    /// Scales how fast the wingman shield pool refills, relative to health regeneration.
    /// </summary>
    public float wingmanShieldMod = 1;
    private bool hasControl = true;
    public float _Angle = 10f;
    public float _Period = 0.25f;
    public GameObject flarePrefab;
    public int flareCooldown;
    public float flareAOE;

    /// <summary>
    /// Either +1 or -1. InvertControls flips it on a timer, and the INVERT_CONTROLS paths multiply
    /// inputs and targets by it.
    /// </summary>
    private int invertedFactor = 1;

    public float multi = 0.025f;

    public int cooldownTimer = 1;

    public int maxHooks;

    /// <summary>
    /// Seconds since each slot was last used, compared with that slot's cooldown. Both start at 1,
    /// so every slot is ready at spawn; UseSlottedUpgrade then replaces the cooldown with the used
    /// upgrade's own.
    /// </summary>
    private float slot1Countdown = 1f;
    private float slot1CooldownTime = 1f;
    private float slot2Countdown = 1f;
    private float slot2CooldownTime = 1f;
    private float slot3Countdown = 1f;
    private float slot3CooldownTime = 1f;
    public float smartgunAngle = 90;
    public float invisibleTime = 5f;
    public float invisibleCooldownTime = 10;

    public int flipCooldown = 5;
    /// <summary>
    /// Turn rate used by ReinforcedWing. With flipTime 1, each half of the flip lasts 0.5 s and
    /// turns 180 degrees.
    /// </summary>
    private float degreesPerSecond = 360;
    private float flipTime = 1;

    public float barrelRollDuration = 1;
    public float barrelRollDizzyTime = 3;
    public float dizzyCooldownTime = 3;
    public float sidewaysForce = 10;
    private bool canLastStand = true;
    public float lastStandCooldown = 60;
    public float specialTime = 5;
    public int mineCooldownTime = 10;
    /// <summary>
    /// Gate for SpawnFlare. It reopens only after DisableFlare's 3 s display plus flareCooldown.
    /// </summary>
    private bool canFlare = true;
    /// <summary>
    /// Percent chance per enemy missile in the flare radius to be destroyed, checked against an
    /// integer 0 to 100.
    /// </summary>
    public float flarePercent = 50;
    public float flareDistanceBehind = 1;
    public float flareExplosionDelay = 0.5f;
    public int hookCount = 3;
    public int hookCooldown = 30;
    public float hookSpeed = 35f;

    public Animator cameraAnimator;
    private bool afterburnersActive;
    public GameObject afterburners;
    public float afterburnerTime;
    public float afterBurnerEase = 1;
    /// <summary>
    /// SURVIVALINSITNCT points. RemoveHealth shifts each hit by damageReduction percent of the
    /// missing health, capped at half the hit either way.
    /// </summary>
    private float damageReduction;
    public float WingmanSpawnCheckTime = 60;
    /// <summary>
    /// The fields from here to maxThrust feed HandleLowGravityInput, the force-based movement used
    /// when GameController.gravitationalPilot is set.
    /// </summary>
    private float bank = 0.0f;
    public float thrust = 0.0f;
    public float turn = 0.0f;
    public float hoverHeightStrictness = 1;
    public float forwardThrust = 5000f;
    public float backwardThrust = 2500f;
    public float bankAmount = 0.1f;
    public float bankSpeed = 0.2f;
    private Vector3 bankAxis = new Vector3(0f, 0f, -1f);
    public float turnSpeed = 8000f;
    public Vector3 forwardDirection = new Vector3(0f, 0f, 1f);
    public float mass = 5f;
    /// <summary>
    /// Compared with the squared velocity: 25 switches from slowDrag to fastDrag above a speed of
    /// 5.
    /// </summary>
    public float sqrdSpeedThresholdForDrag = 25f;
    public float superDrag = 2.0f;
    public float fastDrag = 0.5f;
    public float slowDrag = 0.01f;
    /// <summary>
    /// Squared angular speed at which angular drag switches from slowADrag to fastADrag while
    /// turning.
    /// </summary>
    public float sqrdAngularSpeedThresholdForDrag = 5f;
    public float superADrag = 32.0f;
    public float fastADrag = 16.0f;
    public float slowADrag = 0.10f;
    public float maxThrust = 50f;

    public float theThrust;
    /// <summary>
    /// Effective speed: base plus the missing-health bonus, scaled by the percentage modifiers and
    /// the global speed percentage, plus the flat MAXSPEED value. For example, _speed 10, speedMod
    /// 10, a global value of 100 and maximumSpeed 20 give 10 * 1.1 * 1 + 20 = 31.
    /// </summary>
    public float Speed
    {
        get => (_speed + extraSpeedPoints * (Armor - curHealth)) * ((100 + speedMod + speedBonus) / 100f) *
               (GameController.playerSpeedReductionPct / 100f) + maximumSpeed;
        set => _speed = value;
    }

    /// <summary>
    /// Maximum health. maximumHealth is a percentage of base health: _health 100 with MAXARMOR's
    /// 20, healthMod 0 and playerHealthMod 100 gives 100 + 20 / 100 * 100 = 120. Any base change
    /// needs curHealth re-clamped.
    /// </summary>
    public float Armor
    {
        get => _health * ((100 + healthMod) / 100f) * (GameController.playerHealthMod / 100f) + maximumHealth / 100f * _health;
        set => _health = value;
    }

    /// <summary>
    /// Damage percentage handed to weapons as Damage / 100. _damage 50 with damageMod 20 gives 60,
    /// and each missing health point first adds extraDamagePoints to the base.
    /// </summary>
    public float Damage
    {
        get => (_damage + extraDamagePoints * (Armor - curHealth)) * ((100 + damageMod + damageBonus) / 100f) + maximumDamage;
        set => _damage = value;
    }

    /// <summary>
    /// Drives health regeneration, overheat cooldown and boost duration. Its base is stored in
    /// _healthRegen.
    /// </summary>
    public float Tech
    {
        get => _healthRegen * ((100 + healthRegenBonus) / 100f) + maximumTech;
        set => _healthRegen = value;
    }

    /// <summary>
    /// Special stat built from _specRegen in the same pattern as Tech.
    /// </summary>
    public float Special
    {
        get => _specRegen * ((100 + specRegenBonus) / 100f) + maximumSpecial;
        set => _specRegen = value;
    }

    /// <summary>
    /// Turn-rate stat: base plus SPEEDMASTER points plus the MAXWINGS flat value. It multiplies
    /// every steering rate in HandleControls.
    /// </summary>
    public float Wings
    {
        get => _wings + wingsBonus + maximumWing;
        set => _wings = value;
    }

    /// <summary>
    /// Keep RegenerateMissiles from being started again for a slot while that slot's refill is
    /// already running.
    /// </summary>
    private bool primaryMissilesRegenerating;
    private bool secondaryMissilesRegenerating;
    /// <summary>
    /// When set, RemoveHealth scales hits by laserDamageTakenIncreasePct and HandleControls scales
    /// velocity by laserSpeedDecreasePct. Each fire handler resets it every step.
    /// </summary>
    private bool fireWhileOverheated;
    /// <summary>
    /// Set by using a DUALWEAPONRY slot and consumed by HandleSecondaryWeaponFire, which clears it
    /// at the end of each step.
    /// </summary>
    private bool secondFire;
    public float laserSpeedDecreasePct = 50;
    public float laserDamageDecreasePct = 50;
    public float laserDamageTakenIncreasePct = 50;
    /// <summary>
    /// Throttle targets: maxThrottle while boosting, minThrottle while braking, and basicThrottle
    /// when cruising.
    /// </summary>
    public float maxThrottle;
    public float minThrottle;
    public float basicThrottle;
    /// <summary>
    /// Seconds of boost used, clamped to [0, maxAccelTime]. Accelerating raises it, and any other
    /// state drains it.
    /// </summary>
    private float currentThrottleTime;
    private bool acelEffectsOn = true;
    public float accelModifer = 0.1f;
    public float throttleCooldownModifier = 0.1f;
    private float maxAccelTime = 3f;
    /// <summary>
    /// Blocks boosting once the boost meter is full, until the accelerate button is released.
    /// </summary>
    private bool acelOverheat;
    public GameObject acelSoundPrefab;
    /// <summary>
    /// Looping acceleration sound parented to the plane. It is created on the first boost and
    /// dropped when boosting stops.
    /// </summary>
    private GameObject currentAccelSound;
    public float overheatedCooldownModifier = 0.1f;
    public float barrelRollTurningMod = 1;
    /// <summary>
    /// Extra yaw per step while a sharp turn (roll button held with steering) is active.
    /// HandleOtherInput sets or clears it every step.
    /// </summary>
    private float turnMod;

    /// <summary>
    /// Steering value smoothed while a non-missile weapon fires, so the handling penalty blends in
    /// instead of snapping.
    /// </summary>
    private float storedRotation;
    /// <summary>
    /// Last velocity written by HandleControls. Barrel rolls and flips replay it, rolls add their
    /// sideways push to it, and ReinforcedWing reverses it.
    /// </summary>
    private Vector3 storedVelocity;

    /// <summary>
    /// Sets the plane up before any Start runs: input player, objective loadout, stats, upgrades
    /// and wingman slots. The camera can then find a fully built player.
    /// </summary>
    private void Awake()
    {
        // Runs first, so the pilot skill values SetUpPlane adds to GameController statics are
        // applied to whatever Reset leaves.
        GameController.Reset();

        // Binds this plane to the Rewired player that matches its playerIndex.
        player = ReInput.players.GetPlayer(playerIndex);

        // Seeds the last mouse position, so the first GetInput does not read the whole cursor
        // position as movement.
        mpos = Input.mousePosition;

        // A loadout on the active objective overrides the saved preset in every setup method
        // below; lc stays null otherwise.
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<LoadoutComponent>())
            lc = ObjectiveManager.i.GetActiveObjective().GetComponent<LoadoutComponent>();

        SetUpPlane();

        // Called after SetUpPlane, so the camera follow finds the plane with its stats already in
        // place.
        Camera.main.transform.parent.GetComponent<CameraFollow>().FindPlayer();

        // Re-applies non-zero objective progress, so progress survives the respawn that creates a
        // new plane.
        if (ObjectiveManager.i.GetActiveObjective().currentProgress != 0)
            ObjectiveManager.i.GetActiveObjective().SetProgress(ObjectiveManager.i.GetActiveObjective().currentProgress);
    }

    /// <summary>
    /// Copies this step's Rewired state into the input fields. Tutorial flags and objective
    /// modifiers gate each group, and jamming blanks the action buttons. It also decides whether
    /// the mouse or the stick steers.
    /// </summary>
    private void GetInput()
    {
        // Nothing is read before the game starts, so all inputs keep their previous values.
        if (!PlayerManager.Instance.gameStarted) return;

        if (player.GetButtonDown("Pause") && !GameController.isPaused) manager.PauseGame(true);

        // While dizzy, each axis moves only a Time.deltaTime fraction toward the raw input, and
        // aim only half that. At a 0.02 s step, movement closes about 2% of the gap per step.
        if (isDizzy)
        {
            moveVector.x = Mathf.Lerp(moveVector.x, player.GetAxis("MoveHorizontal"), Time.deltaTime);
            moveVector.y = Mathf.Lerp(moveVector.y, player.GetAxis("MoveVertical"), Time.deltaTime);
            aimVector.x = Mathf.Lerp(aimVector.x, player.GetAxis("AimHorizontal"), Time.deltaTime * 0.5f);
            aimVector.y = Mathf.Lerp(aimVector.y, player.GetAxis("AimVertical"), Time.deltaTime * 0.5f);
        }
        else if (TutorialManager.Instance.canTurn)
        {
            moveVector.x = player.GetAxis("MoveHorizontal");
            moveVector.y = player.GetAxis("MoveVertical");
            aimVector.x = player.GetAxis("AimHorizontal");
            aimVector.y = player.GetAxis("AimVertical");

            // Inversion follows invertedFactor, which InvertControls flips on a timer; when the
            // factor is +1, this leaves the input unchanged.
            if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers
                    .INVERT_CONTROLS))
            {
                moveVector *= invertedFactor;
                aimVector *= invertedFactor;
            }

            // Accumulates steering time for tutorial progress checks.
            if (moveVector != Vector3.zero || aimVector != Vector3.zero) TutorialManager.Instance.turnPressTime += Time.deltaTime;
        }
        else
        {
            moveVector = Vector3.zero;
            aimVector = Vector3.zero;
        }

        if (!isJammed)
        {
            // With the multi-directional gun on a joystick, fire is not touched here;
            // HandleControls sets it from the aim stick instead.
            if (TutorialManager.Instance.canUseWeapons)
            {
                // Does not allow holding for button press, so make it so.
                if (GameController.multiDirectionalGun && player.controllers.GetLastActiveController().type !=
                    ControllerType.Joystick) fire = player.GetButton("Fire");
                // old fashioned way
                else if (!GameController.multiDirectionalGun) fire = player.GetButton("Fire");
                // Accumulates firing time for tutorial progress checks.
                if (fire) TutorialManager.Instance.weaponUseTime += Time.deltaTime;
            }
            else
            {
                fire = false;
            }

            // Special is an edge trigger: one press fires it once through HandleOtherInput.
            if (TutorialManager.Instance.canUseSpecial)
                special = player.GetButtonDown("UseSpecial");
            else
                special = false;

            item = player.GetButtonDown("UseItem");

            // DUALWEAPONRY needs a held state so the second gun fires every step the button is
            // down; other upgrades trigger once per press.
            if (slottedUpgrades[0].type == UpgradeType.DUALWEAPONRY)
                upgrade1 = player.GetButton("UseUpg1");
            else
                upgrade1 = player.GetButtonDown("UseUpg1");

            if (slottedUpgrades[1].type == UpgradeType.DUALWEAPONRY)
                upgrade2 = player.GetButton("UseUpg2");
            else
                upgrade2 = player.GetButtonDown("UseUpg2");

            if (slottedUpgrades[2].type == UpgradeType.DUALWEAPONRY)
                upgrade3 = player.GetButton("UseUpg3");
            else
                upgrade3 = player.GetButtonDown("UseUpg3");
        }
        else
        {
            fire = false;
            special = false;
            upgrade1 = false;
            upgrade2 = false;
            upgrade3 = false;
            item = false;
        }

        // Strafe, rolls and throttle are read even while jammed, so movement stays available.
        strafeVector.x = player.GetAxis("Strafe");

        rollLeft = player.GetButton("Roll Left");
        rollRight = player.GetButton("Roll Right");

        // Throttle input is cleared while the tutorial disallows it; HandleThrottle then cruises
        // toward basicThrottle.
        if (TutorialManager.Instance.canThrottle)
        {
            accelerating = player.GetButton("Accelerate");
            decellerating = player.GetButton("Decellerate");

            if (accelerating || decellerating) TutorialManager.Instance.throttlePressTime += Time.deltaTime;
        }
        else
        {
            accelerating = false;
            decellerating = false;
        }

        // Mouse and stick arbitration runs only once the last active controller has pressed any
        // button; before that, steering never follows the mouse.
        if (player.controllers.GetLastActiveController().GetLastTimeAnyButtonPressed() > 0)
        {
            // Cursor movement since the previous GetInput call, because mpos is refreshed at the
            // end of every call.
            Vector3 mouseVariance = Input.mousePosition - mpos;

            // A joystick always takes steering away from the mouse and hides the reticle.
            if (player.controllers.GetLastActiveController().type == ControllerType.Joystick)
            {
                canMouse = false;
                isMouse = false;
                reticle.displayOnScreen = false;
            }
            else if (!GameController.multiDirectionalGun)
            {
                // Keyboard steering hands control back to the keys and hides the reticle until the
                // mouse moves again.
                if (moveVector.x != 0 || moveVector.y != 0)
                {
                    canMouse = false;
                    reticle.displayOnScreen = false;
                }

                isMouse = true;
            }
            else
            {
                // In multi-directional mode, keyboard aim input takes precedence over the cursor
                // in the same way.
                if (aimVector.x != 0 || aimVector.y != 0)
                {
                    canMouse = false;
                    reticle.displayOnScreen = false;
                }

                isMouse = true;
            }
            // Mouse steering switches on only when the setting allows it, the tutorial permits
            // turning, and the cursor actually moved this step.
            if (isMouse && SettingsManager.i.loadedData.mouseAim && TutorialManager.Instance.canTurn)
            {
                // DISABLED_TURNING discards cursor motion, so the mouse can never take over
                // steering in that mode.
                if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers
                        .DISABLED_TURNING)) mouseVariance = Vector3.zero;
                if (mouseVariance != Vector3.zero)
                {
                    canMouse = true;
                    reticle.displayOnScreen = true;
                }
            }
        }
        else
        {
            // No button has been pressed yet, so steering stays on the stick or keys.
            canMouse = false;
        }

        mpos = Input.mousePosition;
    }

    /// <summary>
    /// Order matters: the pilot is selected, then base stats and skill stats are set, and only then
    /// is curHealth filled from Armor, because Armor depends on both. Upgrades and wingmen follow.
    /// </summary>
    private void SetUpPlane()
    {
        rateOfFireMod = 100;

        // Counts as a fresh hit, so regeneration waits healthRegenDelay seconds from spawn.
        timeLastDamaged = Time.time;

        skin = GetComponent<PlaneSkins>();
        myPilot = GetComponent<Pilot>();

        // Chooses the pilot before any skill lookup, since SetPilotSkillBasedStats reads
        // myPilot.skills.
        myPilot.SelectPilot();

        SetPlaneBaseStats();
        SetPilotSkillBasedStats();

        curHealth = Armor;

        if (lc != null)
        {
            // set up upgrade slots based on objective
            PlaneStats loadoutToUse;
            // In tag-team play, Clamp01(numTimesRespawned - 1) yields 0 for 0 or 1 respawns and 1
            // for two or more, so only the first two loadouts are ever used.
            if (!PlayerManager.Instance.tagTeamActive)
                loadoutToUse = lc.objectiveLoadout;
            else
                loadoutToUse = lc.tagTeamObjectiveLoadout[(int) Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)];

            // -1 in a loadout slot means "not set by the objective", and the saved preset's choice
            // is used instead.
            if (loadoutToUse.upgradeSlot1 != -1)
                slottedUpgrades[0].SetUpgradeActive((UpgradeType) loadoutToUse.upgradeSlot1);
            else
                slottedUpgrades[0]
                    .SetUpgradeActive((UpgradeType) PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].upgradeSlot1);

            if (loadoutToUse.upgradeSlot2 != -1)
                slottedUpgrades[1].SetUpgradeActive((UpgradeType) loadoutToUse.upgradeSlot2);
            else
                slottedUpgrades[1]
                    .SetUpgradeActive((UpgradeType) PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].upgradeSlot2);
        }
        else
        {
            slottedUpgrades[0].SetUpgradeActive((UpgradeType) PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].upgradeSlot1);
            slottedUpgrades[1].SetUpgradeActive((UpgradeType) PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].upgradeSlot2);
        }

        // Random.Range(0, 100) yields 0 to 99, so an extraUpgradeChance of 10 succeeds on 11 of
        // 100 values.
        if (myPilot.pilot == Characters.ROB && Random.Range(0,100) <= extraUpgradeChance)
        {
            // Draws an upgrade type in [0, 34).
            slottedUpgrades[2].SetUpgradeActive((UpgradeType) Random.Range(0, 34));

            // Rerolls until slot 2 differs from both loadout slots, so the third upgrade never
            // duplicates them.
            while (slottedUpgrades[2].type == slottedUpgrades[1].type || slottedUpgrades[2].type == slottedUpgrades[0].type) 
                slottedUpgrades[2].SetUpgradeActive((UpgradeType) Random.Range(0, 34));
        }
        else
        {
            slottedUpgrades[2].SetUpgradeActive(UpgradeType.NONE);
        }

        // Sets wingman upgrades before the slot array is sized below.
        SetupWingmen();

        // Sizes the slot array from totalWingmen (2 by default). SetUpgradeStats may later replace
        // it with three slots.
        myWingmen = new Wingman[totalWingmen];

        // Periodic random wingmen for HINA need skill 3 points, either from the objective's pilot
        // override for HINA or from the save.
        if (myPilot.pilot == Characters.HINA)
        {
            if ((ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().skill3Points != 0 &&
                 ObjectiveManager.i.GetActiveObjective().GetComponent<PilotComponent>().pilot == Characters.HINA) ||
                SaveDataManager.i.save.hina_Skill3Points != 0)
            {
                Debug.Log("Attempting to spawn wingman");
                StartCoroutine(RandomWingmanSpawn());
            }
        }
    }

    /// <summary>
    /// Picks the primary and secondary weapon indices, maps each index range to a weapon type, sets
    /// up the matching HUD images and gauges, and initializes every weapon with the current Damage
    /// and rate of fire. It also sets the ROB extra guns and the crit multiplier. RegularDamage
    /// runs it again to restore weapons after the pulse special.
    /// </summary>
    private void SetupWeapons()
    {
        if (lc != null)
        {
            // set up weapon slots based on objective
            PlaneStats loadoutToUse;
            // Uses the same loadout choice rule as SetUpPlane, including the tag-team index.
            if (!PlayerManager.Instance.tagTeamActive)
                loadoutToUse = lc.objectiveLoadout;
            else
                loadoutToUse = lc.tagTeamObjectiveLoadout[(int) Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)];

            if (loadoutToUse.selectedWeapon != -1)
                selectedWeapon = loadoutToUse.selectedWeapon;
            else
                selectedWeapon = PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].selectedWeapon;

            if (loadoutToUse.secondaryWeapon != -1)
                secondarySelectedWeapon = loadoutToUse.secondaryWeapon;
            else
                secondarySelectedWeapon = PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].secondaryWeapon;
        }
        else
        {
            // set up weapon slots
            selectedWeapon = PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].selectedWeapon;
            secondarySelectedWeapon = PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].secondaryWeapon;
        }

        // setup base weapon
        myWeapons[0].type = WeaponType.BOMB;
        // Every weapon gets bombDamage, but only slot 0 is forced to the BOMB type.
        myWeapons[0].bombDamage = bombDamage;

        // The HUD has one overheat image per weapon type for each gun, using indices 0 to 2 for
        // the primary and 3 to 5 for the secondary. Only the matching one is shown.
        if (selectedWeapon < 4)
        {
            myWeapons[1].type = WeaponType.BULLET;

            manager.hud.weaponOverheatImgs[0].GetComponent<AmmoTypeUpdater>().selectedWeapon = selectedWeapon;
            manager.hud.weaponOverheatImgs[0].SetActive(true);
            manager.hud.weaponOverheatImgs[1].SetActive(false);
            manager.hud.weaponOverheatImgs[2].SetActive(false);
        }
        else if (selectedWeapon >= 8)
        {
            myWeapons[1].type = WeaponType.ENERGY;
            manager.hud.weaponOverheatImgs[2].GetComponent<AmmoTypeUpdater>().selectedWeapon = selectedWeapon;
            manager.hud.weaponOverheatImgs[2].SetActive(true);
            manager.hud.weaponOverheatImgs[0].SetActive(false);
            manager.hud.weaponOverheatImgs[1].SetActive(false);
        }
        else
        {
            myWeapons[1].type = WeaponType.MISSILE;
            manager.hud.weaponOverheatImgs[1].GetComponent<AmmoTypeUpdater>().selectedWeapon = selectedWeapon;
            manager.hud.weaponOverheatImgs[1].SetActive(true);
            manager.hud.weaponOverheatImgs[0].SetActive(false);
            manager.hud.weaponOverheatImgs[2].SetActive(false);
        }

        // The secondary HUD images appear only with dual weaponry; otherwise all three are hidden.
        if (GameController.dualWeaponry)
        {
            if (secondarySelectedWeapon < 4)
            {
                manager.hud.weaponOverheatImgs[3].GetComponent<AmmoTypeUpdater>().selectedWeapon = secondarySelectedWeapon;
                manager.hud.weaponOverheatImgs[3].SetActive(true);
            }
            else if (secondarySelectedWeapon >= 8)
            {
                manager.hud.weaponOverheatImgs[5].GetComponent<AmmoTypeUpdater>().selectedWeapon = secondarySelectedWeapon;
                manager.hud.weaponOverheatImgs[5].SetActive(true);
            }
            else
            {
                manager.hud.weaponOverheatImgs[4].GetComponent<AmmoTypeUpdater>().selectedWeapon = secondarySelectedWeapon;
                manager.hud.weaponOverheatImgs[4].SetActive(true);
            }
        }
        else
        {
            manager.hud.weaponOverheatImgs[3].SetActive(false);
            manager.hud.weaponOverheatImgs[4].SetActive(false);
            manager.hud.weaponOverheatImgs[5].SetActive(false);
        }

        // Starts at 1, so the bomb in slot 0 is never re-initialized. Slot 2 is initialized here
        // with the primary's variant and again below from the secondary choice, and the later Init
        // is the one it keeps.
        for (var i = 1; i < myWeapons.Length; i++)
        {
            switch (myWeapons[i].type)
            {
                case WeaponType.BOMB:
                    // Dual weaponry splits firepower: each gun starts at 60% of Damage, so Damage
                    // 60 gives each gun 36.
                    if (GameController.dualWeaponry) myWeapons[i].Init(playerIndex, rateOfFireMod, Damage * 0.6f, 0);
                    else myWeapons[i].Init(playerIndex, rateOfFireMod, Damage, 0);
                    break;
                case WeaponType.BULLET:
                    if (GameController.dualWeaponry) myWeapons[i].Init(playerIndex, rateOfFireMod, Damage * 0.6f, selectedWeapon % 4);
                    else myWeapons[i].Init(playerIndex, rateOfFireMod, Damage, selectedWeapon % 4);
                    break;
                case WeaponType.MISSILE:
                    if (GameController.dualWeaponry) myWeapons[i].Init(playerIndex, rateOfFireMod, Damage * 0.6f, selectedWeapon % 4);
                    else myWeapons[i].Init(playerIndex, rateOfFireMod, Damage, selectedWeapon % 4);
                    break;
                case WeaponType.ENERGY:
                    if (GameController.dualWeaponry) myWeapons[i].Init(playerIndex, rateOfFireMod, Damage * 0.6f, selectedWeapon % 4);
                    else myWeapons[i].Init(playerIndex, rateOfFireMod, Damage, selectedWeapon % 4);
                    break;
            }

            // Shot spawn points are found by child path. The MAVERICK model keeps its rear slots
            // under the wing bones, so those two paths differ.
            myWeapons[i].shotSpawn[0] = transform.Find("Plane/Weapon/Front_Slot");
            myWeapons[i].shotSpawn[1] = transform.Find("Plane/Weapon/Back_Slot");
            if (skin.GetPlaneType() == PlaneType.MAVERICK)
            {
                myWeapons[i].shotSpawn[2] = transform.Find("Plane/maverick/maverick/Wing_L_/Rear_Slot_L");
                myWeapons[i].shotSpawn[3] = transform.Find("Plane/maverick/maverick/Wing_R_/Rear_Slot_R");
            }
            else
            {
                myWeapons[i].shotSpawn[2] = transform.Find("Plane/Weapon/Rear_Slot_L");
                myWeapons[i].shotSpawn[3] = transform.Find("Plane/Weapon/Rear_Slot_R");
            }

            myWeapons[i].bombDamage = bombDamage;

            // Clears every HUD dial on each pass, so a new weapon starts with empty gauges.
            foreach (var cd in manager.hud.cooldownDials) cd.fillAmount = 0;

            foreach (var od in manager.hud.overheatDials) od.fillAmount = 0;
        }


        // Uses the same index mapping as the primary: below 4 is a bullet weapon, 8 and above
        // energy, otherwise missile.
        if (secondarySelectedWeapon < 4)
            myWeapons[2].type = WeaponType.BULLET;
        else if (secondarySelectedWeapon >= 8)
            myWeapons[2].type = WeaponType.ENERGY;
        else
            myWeapons[2].type = WeaponType.MISSILE;

        switch (myWeapons[2].type)
        {
            case WeaponType.BULLET:
                myWeapons[2].Init(playerIndex, rateOfFireMod, Damage * 0.6f, secondarySelectedWeapon % 4);
                break;
            case WeaponType.MISSILE:
                myWeapons[2].Init(playerIndex, rateOfFireMod, Damage * 0.6f, secondarySelectedWeapon % 4);
                break;
            case WeaponType.ENERGY:
                myWeapons[2].Init(playerIndex, rateOfFireMod, Damage * 0.6f, secondarySelectedWeapon % 4);
                break;
        }

        myWeapons[2].shotSpawn[0] = transform.Find("Plane/Weapon/Front_Slot");
        myWeapons[2].shotSpawn[1] = transform.Find("Plane/Weapon/Back_Slot");
        if (skin.GetPlaneType() == PlaneType.MAVERICK)
        {
            myWeapons[2].shotSpawn[2] = transform.Find("Plane/maverick/maverick/Wing_L_/Rear_Slot_L");
            myWeapons[2].shotSpawn[3] = transform.Find("Plane/maverick/maverick/Wing_R_/Rear_Slot_R");
        }
        else
        {
            myWeapons[2].shotSpawn[2] = transform.Find("Plane/Weapon/Rear_Slot_L");
            myWeapons[2].shotSpawn[3] = transform.Find("Plane/Weapon/Rear_Slot_R");
        }

        // ROB's special guns use half Damage with fixed variants (3, 3 and 1).
        if (myPilot.pilot == Characters.ROB)
        {
            robsWeapons[0].type = WeaponType.BULLET;
            robsWeapons[0].Init(playerIndex, rateOfFireMod, Damage / 2, 3);

            robsWeapons[1].type = WeaponType.MISSILE;
            robsWeapons[1].Init(playerIndex, rateOfFireMod, Damage / 2, 3);

            robsWeapons[2].type = WeaponType.ENERGY;
            robsWeapons[2].Init(playerIndex, rateOfFireMod, Damage / 2, 1);

            for (int i = 0; i < robsWeapons.Length; i++)
            {
                robsWeapons[i].shotSpawn[0] = transform.Find("Plane/Weapon/Front_Slot");
                robsWeapons[i].shotSpawn[1] = transform.Find("Plane/Weapon/Back_Slot");

                if (skin.GetPlaneType() == PlaneType.MAVERICK)
                {
                    robsWeapons[i].shotSpawn[2] = transform.Find("Plane/maverick/maverick/Wing_L_/Rear_Slot_L");
                    robsWeapons[i].shotSpawn[3] = transform.Find("Plane/maverick/maverick/Wing_R_/Rear_Slot_R");
                }
                else
                {
                    robsWeapons[i].shotSpawn[2] = transform.Find("Plane/Weapon/Rear_Slot_L");
                    robsWeapons[i].shotSpawn[3] = transform.Find("Plane/Weapon/Rear_Slot_R");
                }

                // Six level-ups put each special gun at a high level before the first use.
                for (int j = 0; j < 6; j++) robsWeapons[i].IncreaseWeaponLevel();
                robsWeapons[i].robs = true;
            }

            // Crit Mult
            Global.i.critMultiplier = 2;
            // ROB with any level of AIRSUPREMACY gets a crit multiplier of 5 instead of 2. Other
            // pilots always reset it to 2.
            for (int i = 0; i < myPilot.skills.Length; i++)
                if (myPilot.skills[i].skill == PilotSkills.AIRSUPREMACY && myPilot.skills[i].level > 0)
                    Global.i.critMultiplier = 5;
        }
        else
            Global.i.critMultiplier = 2;

        // A non-positive ammo count shows as "0" instead of a negative number.
        if (myWeapons[1].ammoCount <= 0)
        {
            PlayerManager.Instance.hud.ammoCounter.text = "0";
        }
        else
            PlayerManager.Instance.hud.ammoCounter.text = myWeapons[1].ammoCount.ToString();
    }

    /// <summary>
    /// Fills wingmanUpgrades from the objective loadout or the preset: hunter upgrades go to slots
    /// 0 and 1, shield upgrades to slots 4 and 5. Without next-gen wingmen, slots 1, 3 and 5 are
    /// cleared.
    /// </summary>
    public void SetupWingmen()
    {
        if (lc != null)
        {
            // set up wingman upgrades based on objective
            PlaneStats loadoutToUse;
            if (!PlayerManager.Instance.tagTeamActive)
                loadoutToUse = lc.objectiveLoadout;
            else
                loadoutToUse = lc.tagTeamObjectiveLoadout[(int) Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)];

            // Any non-negative loadout value counts as set; negative values fall back to the
            // preset.
            if (loadoutToUse.hunterUpgrade1 >= 0)
                wingmanUpgrades[0].SetUpgradeActive((UpgradeType) loadoutToUse.hunterUpgrade1);
            else
                wingmanUpgrades[0]
                    .SetUpgradeActive((UpgradeType) PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].hunterUpgrade1);

            if (loadoutToUse.hunterUpgrade2 >= 0)
                wingmanUpgrades[1].SetUpgradeActive((UpgradeType) loadoutToUse.hunterUpgrade2);
            else
                wingmanUpgrades[1]
                    .SetUpgradeActive((UpgradeType) PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].hunterUpgrade2);

            if (loadoutToUse.shieldUpgrade1 >= 0)
                wingmanUpgrades[4].SetUpgradeActive((UpgradeType) loadoutToUse.shieldUpgrade1);
            else
                wingmanUpgrades[4]
                    .SetUpgradeActive((UpgradeType) PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].shieldUpgrade1);

            if (loadoutToUse.shieldUpgrade2 >= 0)
                wingmanUpgrades[5].SetUpgradeActive((UpgradeType) loadoutToUse.shieldUpgrade2);
            else
                wingmanUpgrades[5]
                    .SetUpgradeActive((UpgradeType) PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].shieldUpgrade2);
        }
        else
        {
            wingmanUpgrades[0].SetUpgradeActive((UpgradeType) PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].hunterUpgrade1);
            wingmanUpgrades[1].SetUpgradeActive((UpgradeType) PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].hunterUpgrade2);


            wingmanUpgrades[4].SetUpgradeActive((UpgradeType) PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].shieldUpgrade1);
            wingmanUpgrades[5].SetUpgradeActive((UpgradeType) PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].shieldUpgrade2);
        }

        // Without next-gen wingmen, only the first upgrade of each wingman kind (slots 0 and 4)
        // stays active.
        if (!GameController.nextGenWingmen)
        {
            wingmanUpgrades[1].SetUpgradeActive(UpgradeType.NONE);
            wingmanUpgrades[3].SetUpgradeActive(UpgradeType.NONE);
            wingmanUpgrades[5].SetUpgradeActive(UpgradeType.NONE);
        }
    }

    /// <summary>
    /// Runs after every Awake. It finds model child objects by path, applies upgrade effects, sets
    /// up weapons and wingmen, and starts the objective's modifier coroutines before the HUD icons
    /// are set.
    /// </summary>
    private void Start()
    {
        floorMask = LayerMask.GetMask("Ground");
        model = skin.model;

        // if maverick
        if (skin.GetPlaneType() == PlaneType.MAVERICK)
        {
            // MAVERICK has separate wing-trail objects. The AB trails are shown now and turned on
            // by boosting; the AF trails stay hidden until afterburners fire.
            abParticlesMavL = transform.Find("Plane/maverick/maverick/Wing_L_/Trail(L)Distance (AB)").gameObject;
            abParticlesMavL.SetActive(true);
            abParticlesMavR = transform.Find("Plane/maverick/maverick/Wing_R_/Trail(R)Distance (AB)").gameObject;
            abParticlesMavR.SetActive(true);

            afParticlesMavL = transform.Find("Plane/maverick/maverick/Wing_L_/Trail(L)Distance (AF)").gameObject;
            afParticlesMavL.SetActive(false);
            afParticlesMavR = transform.Find("Plane/maverick/maverick/Wing_R_/Trail(R)Distance (AF)").gameObject;
            afParticlesMavR.SetActive(false);

            // The engine child path is built from the lower-cased plane type name, so the model
            // prefab needs a child named "<type>_EnginePaper".
            accelerationParticles = model.transform.Find(skin.GetPlaneType().ToString().ToLower() +
                                                         "_EnginePaper/Acceleration Blast").gameObject;
            accelerationParticles.SetActive(true);

            afterburners =
                model.transform.Find(skin.GetPlaneType().ToString().ToLower() + "_EnginePaper/Afterburners").gameObject;
            afterburners.SetActive(true);
            // Afterburners stay active with emission off, so UseAfterBurners only needs to
            // re-enable emission.
            var particles = afterburners.GetComponentsInChildren<ParticleSystem>();
            foreach (var particle in particles)
            {
                var em = particle.emission;
                em.enabled = false;
            }
        }
        else
        {
            accelerationParticles = model.transform.Find(skin.GetPlaneType().ToString().ToLower() +
                                                         "_EnginePaper/Acceleration Blast").gameObject;
            accelerationParticles.SetActive(true);

            afterburners =
                model.transform.Find(skin.GetPlaneType().ToString().ToLower() + "_EnginePaper/Afterburners").gameObject;
            afterburners.SetActive(true);
            var particles = afterburners.GetComponentsInChildren<ParticleSystem>();
            foreach (var particle in particles)
            {
                var em = particle.emission;
                em.enabled = false;
            }
        }

        // Three hit explosion effects; RemoveHealth turns one on at random, and DisableExplosion
        // turns all three off.
        critExplosions = new GameObject[3];
        critExplosions[0] = model.transform.Find("PAPER_ExplosionHIT_1").gameObject;
        critExplosions[1] = model.transform.Find("PAPER_ExplosionHIT_2").gameObject;
        critExplosions[2] = model.transform.Find("PAPER_ExplosionHIT_3").gameObject;

        // Runs before SetupWeapons, because MAX upgrades change Damage before Init, and before any
        // wingman spawn, because IFF replaces the wingman array.
        SetUpgradeStats();
        SetupWeapons();

        // Each modifier coroutine reschedules itself and runs for the life of the plane.
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers
                .DECREASING_STATS)) StartCoroutine(DecreaseStats());
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers
                .RANDOMIZE_AIM)) StartCoroutine(RandomizeAim());
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers
                .INVERT_CONTROLS)) StartCoroutine(InvertControls());
        // Started by name, unlike the other modifier coroutines.
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers
                .ENABLE_CUSTOM_WEAPON_OVERHEAT)) StartCoroutine("WeaponCooldown");

        // ADVANCEDTEAM in any slot spawns one random wingman at 100% chance.
        if (slottedUpgrades[0].type == UpgradeType.ADVANCEDTEAM || slottedUpgrades[2].type == UpgradeType.ADVANCEDTEAM || slottedUpgrades[1].type == UpgradeType.ADVANCEDTEAM)
            SpawnWingman(100, (WingmanType) Random.Range(0, 3));

        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers
            .STARTING_WINGMEN))
        {
            // The requested starting count is clamped to the available slots, so asking for 5 with
            // two slots spawns 2.
            var count = ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().startingWingman;
            count = Mathf.Clamp(count, 0, totalWingmen);
            startingWingman = ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().wingmanType;

            for (int i = 0; i < count; i++) SpawnWingman(100, startingWingman);
        }

        if (GameController.scanner) scanner.SetActive(true);

        // HUD sprites are indexed by enum value, so the sprite arrays must follow the enum order.
        manager.hud.specialPlane.sprite = SpriteManager.i.planeIcons[(int) skin.GetPlaneType()];
        manager.hud.specialPlane.gameObject.SetActive(false);

        manager.hud.pilotFace.sprite = SpriteManager.i.pilotHappyHud[(int) myPilot.pilot];

        // Runs after weapons exist, because a WEAPON_UPG starting item upgrades slot 1
        // immediately.
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers
                .STARTING_ITEM)) RecievePowerUp(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().itemType);

        manager.hud.heldItem.sprite = SpriteManager.i.heldItemsIcons[(int) heldItem];
        manager.hud.secondaryItem.sprite = SpriteManager.i.heldItemsIcons[(int) secondaryHeldItem];
        AudioManager.LoopClip(GetComponent<AudioSource>(), "Engine Loop");
    }

    /// <summary>
    /// Fraction of maximum health left: 60 of 120 gives 0.5. The HUD bar, pilot face, smoke and
    /// low-health triggers all use it.
    /// </summary>
    public float HealthPercent()
    {
        return curHealth / Armor;
    }

    /// <summary>
    /// Expresses an amount as a fraction of Armor. HEALTH_REMAINING objectives move by the share of
    /// health healed or lost.
    /// </summary>
    public float percentOfHealth(float dam)
    {
        return dam / Armor;
    }

    /// <summary>
    /// Per-frame upkeep: weapon damage refresh, scripted drains, regeneration, low-health effects
    /// and HUD bars, special-state tracking, slot cooldowns, dizzy decay, and ammo readouts.
    /// </summary>
    private void Update()
    {
        // Weapon damage follows Damage every frame, so missing-health bonuses and stat decay reach
        // the guns. The refresh is skipped only while the special is active and the plane is also
        // firing overheated.
        if (!isSpecialActive || !fireWhileOverheated)
        {
            if (GameController.dualWeaponry)
            {
                myWeapons[1].damagePct = Damage * 0.6f / 100f;
                myWeapons[2].damagePct = Damage * 0.6f / 100f;
            }
            else
                myWeapons[1].damagePct = Damage / 100f;
        }

        // Both the health drain and the low-throttle self-damage deal damageInflictedPerSec as
        // damage-over-time hits, which skip the camera shake.
        if ((ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.HEALTH_DRAIN) ||
            (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.SELF_DAMAGE_LOW_SPEED) && throttle <= ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().throttleThreshold)) && hasControl)
        {
            // The hit resets timeLastDamaged, so this check limits the drain to one hit per second
            // and also blocks regeneration while the drain runs.
            if (timeLastDamaged + 1 < Time.time)
            {
                float[] hitData = new float[3];
                hitData[0] = playerIndex;
                hitData[1] = Global.CalculateDamage(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().damageInflictedPerSec, transform, 0, true);
                hitData[2] = (int) WeaponType.DAMAGEOVERTIME;

                ReceiveDamage(hitData);

                Debug.Log("dmg");
            }
        }

        // AUTO_SPECIAL fires the special once, when health drops to the objective's threshold
        // fraction.
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.AUTO_SPECIAL) &&
            HealthPercent() <= ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().healthThresholdPercent &&
            !specialActivated)
        {
            FireSpecial();
            specialActivated = true;
        }

        // Heals healthRegenRate * Tech / 100 per second once the delay has passed; HealPlayer may
        // still refuse to heal.
        if (curHealth < Armor && timeLastDamaged + healthRegenDelay < Time.time) HealPlayer(healthRegenRate * (Tech / 100f) * Time.deltaTime);
        // The wingman shield refills at the health rate times wingmanShieldMod, capped at
        // wingmanHealthBoost.
        if (wingmanShield < wingmanHealthBoost && timeLastDamaged + healthRegenDelay < Time.time) RefillShieldWingmen(healthRegenRate * (Tech / 100f) * Time.deltaTime * wingmanShieldMod);

        // Below 30% health, smoke is emitted and the low-health popup loops its sound; starting
        // the loop only when the popup is inactive keeps it from restarting every frame.
        if (HealthPercent() < 0.3f)
        {
            var em = smokeEffect.GetComponent<ParticleSystem>().emission;
            em.enabled = true;

            if (!PlayerManager.Instance.hud.InGamePopups[7].activeInHierarchy)
            {
                PlayerManager.Instance.hud.InGamePopups[7].SetActive(true);
                AudioManager.LoopClip(PlayerManager.Instance.hud.InGamePopups[7].GetComponent<AudioSource>(), "LowHealth");
            }
        }
        else
        {
            var em = smokeEffect.GetComponent<ParticleSystem>().emission;
            em.enabled = false;
            PlayerManager.Instance.hud.InGamePopups[7].SetActive(false);
        }

        // The health image fill tops out at 0.8 for full health, and the shield bar uses the same
        // scale.
        manager.hud.healthBar.fillAmount = curHealth / Armor * 0.8f;

        // An empty shield pool shows a zero bar directly, without dividing by the pool size.
        if (wingmanShield != 0)
            manager.hud.shieldBar.fillAmount = wingmanShield / wingmanHealthBoost * 0.8f;
        else manager.hud.shieldBar.fillAmount = 0;
        manager.hud.specialBar.fillAmount = myPilot.specialCharge / myPilot.fullCharge;

        // Pilot face mood: above 60% health happy, above 30% neutral, otherwise angry.
        if (HealthPercent() > 0.6f)
            manager.hud.pilotFace.sprite = SpriteManager.i.pilotHappyHud[(int) myPilot.pilot];
        else if (HealthPercent() > 0.3f)
            manager.hud.pilotFace.sprite = SpriteManager.i.pilotNeutralHud[(int) myPilot.pilot];
        else
            manager.hud.pilotFace.sprite = SpriteManager.i.pilotAngryHud[(int) myPilot.pilot];

        // For HINA, any live clone keeps the special active. When both are gone, the first loop
        // pass clears the flag and starts EndSpecial, and the second pass then sees the flag
        // cleared, so EndSpecial starts once.
        if (myPilot.pilot == Characters.HINA)
        {
            foreach (var clone in myClones)
                if (clone != null)
                {
                    GetComponent<Plane>().isSpecialActive = true;
                    break;
                }
                else if (isSpecialActive && System.Array.TrueForAll(myClones, c => c == null))
                {
                    GetComponent<Plane>().isSpecialActive = false;
                    StartCoroutine(EndSpecial());
                }
        }

        if (!isSpecialActive && myPilot.pilot != Characters.HINA)
        {
            if (myPilot.pilot == Characters.SIL) silParticles.SetActive(false);
            if (myPilot.pilot == Characters.EVA) evaParticles.SetActive(false);
        }

        // Under SPECIAL_KILLS scoring, the pilot's special cooldown is applied every frame the
        // special is inactive.
        if (!isSpecialActive && ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasScoreRestriction(Conditions.ScoreRestrictions.SPECIAL_KILLS)) myPilot.SpecialCooldown(5);

        // Each used slot counts up until it reaches its cooldown, then becomes usable again.
        if (slottedUpgrade1Used)
        {
            if (slot1Countdown >= slot1CooldownTime) slottedUpgrade1Used = false;
            else slot1Countdown += Time.deltaTime;
        }

        if (slottedUpgrade2Used)
        {
            if (slot2Countdown >= slot2CooldownTime) slottedUpgrade2Used = false;
            else slot2Countdown += Time.deltaTime;
        }

        if (slottedUpgrade3Used)
        {
            if (slot3Countdown >= slot3CooldownTime) slottedUpgrade3Used = false;
            else slot3Countdown += Time.deltaTime;
        }

        // Slot gauges show the cooldown progress: 0 just after use and 1 or more when ready.
        PlayerManager.Instance.hud.slot1Upg.fillAmount = slot1Countdown / slot1CooldownTime;
        PlayerManager.Instance.hud.slot2Upg.fillAmount = slot2Countdown / slot2CooldownTime;
        PlayerManager.Instance.hud.slot3Upg.fillAmount = slot3Countdown / slot3CooldownTime;

        // The dizzy counter decays only between rolls. Crossing below zero ends dizziness and
        // resets the camera animation unless a special owns it.
        if (!inBarrelRoll && barrelRollCounter > 0)
        {
            barrelRollCounter -= Time.deltaTime;

            if (barrelRollCounter < 0)
            {
                isDizzy = false;
                if (!isSpecialActive) manager.cam.GetComponent<Animator>().Play("Empty");
                barrelRollCounter = 0;
            }
        }
        // The dizzy gauge is scaled against the build-up limit normally, and against the cooldown
        // while dizzy.
        if (!isDizzy) PlayerManager.Instance.hud.dizzyImg.fillAmount = barrelRollCounter / barrelRollDizzyTime;
        else PlayerManager.Instance.hud.dizzyImg.fillAmount = barrelRollCounter / dizzyCooldownTime;

        // The boost gauge drains as boost is used: with acelHudVal 0.9, 5 of 10 seconds used shows
        // 0.9 - 0.45 = 0.45.
        PlayerManager.Instance.hud.accelImg.fillAmount = acelHudVal - currentThrottleTime / maxAccelTime * acelHudVal;

        if (myWeapons[1].ammoCount <= 0)
        {
            PlayerManager.Instance.hud.ammoCounter.text = "0";
        }
        else
            PlayerManager.Instance.hud.ammoCounter.text = myWeapons[1].ammoCount.ToString();

        // Missile dials show remaining ammo against the magazine size, stored as
        // stats.overheatTime.
        if (myWeapons[1].type == WeaponType.MISSILE)
            manager.hud.overheatDials[1].fillAmount = myWeapons[1].ammoCount / myWeapons[1].stats.overheatTime;

        if (myWeapons[2].type == WeaponType.MISSILE)
            manager.hud.overheatDials[4].fillAmount = myWeapons[2].ammoCount / myWeapons[2].stats.overheatTime;
    }

    /// <summary>
    /// Refills missile slot i (1 or 2) after stats.cooldownTime seconds. Meanwhile the HUD shows a
    /// full overheat dial and a draining cooldown dial, and the regenerating flag blocks a second
    /// start.
    /// </summary>
    private IEnumerator RegenerateMissiles(int i)
    {
        if (i == 1) primaryMissilesRegenerating = true;
        else if (i == 2) secondaryMissilesRegenerating = true;

        var counter = 0f;
        while (counter < myWeapons[i].stats.cooldownTime)
        {
            counter += Time.deltaTime;
            if (i == 1)
            {
                manager.hud.overheatDials[1].fillAmount = 1;
                manager.hud.cooldownDials[1].fillAmount = 1 - counter / myWeapons[1].stats.cooldownTime;
            }
            else
            {
                manager.hud.overheatDials[4].fillAmount = 1;
                manager.hud.cooldownDials[4].fillAmount = 1 - counter / myWeapons[2].stats.cooldownTime;
            }

            // Steps once per frame, so the counter follows real frame time.
            yield return new WaitForEndOfFrame();
        }

        // Tops ammo up to the magazine size, without lowering a count that is already higher.
        if (myWeapons[i].ammoCount < myWeapons[i].stats.overheatTime)
            myWeapons[i].ammoCount = (int) myWeapons[i].stats.overheatTime;

        if (i == 1) primaryMissilesRegenerating = false;
        else if (i == 2) secondaryMissilesRegenerating = false;
    }

    /// <summary>
    /// Sizes the shared shield pool from the number of live SHIELD wingmen and refills it fully.
    /// With Armor 120, two shield wingmen and wingmanHealthMod 0, the pool is 120 * 0.2 * 2 = 48.
    /// </summary>
    private void UpdateWingmanStats()
    {
        var shieldWingmen = 0;
        for (var i = 0; i < myWingmen.Length; i++)
            if (myWingmen[i] != null)
                if (myWingmen[i]._type == WingmanType.SHIELD)
                    shieldWingmen++;

        wingmanHealthBoost = Armor * 0.2f * shieldWingmen * ((100 + wingmanHealthMod) / 100f);
        wingmanShield = wingmanHealthBoost;
    }

    /// <summary>
    /// Input and movement run at the physics rate. Time.deltaTime inside FixedUpdate is the fixed
    /// step, so all per-step timers in these handlers advance by the physics step.
    /// </summary>
    private void FixedUpdate()
    {
        // Input is read first, so every handler in SimplifiedMovement sees this step's values.
        GetInput();
        SimplifiedMovement();

        // The entry sequence runs until entryCounter reaches entryTime. The HUD then opens once,
        // followed by start messages or a game-start tutorial step if one is due.
        if (!isHUD)
        {
            entryCounter += Time.deltaTime;
            if (entryCounter >= entryTime)
            {
                isHUD = true;
                PlayerManager.Instance.startCamera = false;
                PlayerManager.Instance.menuManager.ShowMenu(PlayerManager.Instance.hud);

                // Start messages take priority; the tutorial's game-start step runs only when
                // there are none.
                if (InGameDialogue.Instance.startMessages.Count != 0 && !hasStartedSpoken)
                {
                    manager.menuManager.ShowMenu(InGameDialogue.Instance);
                    hasStartedSpoken = true;
                    InGameDialogue.Instance.LoadMessages(InGameDialogue.Instance.startMessages);
                }
                else if (TutorialManager.Instance.tutorial.Count > TutorialManager.Instance.messageIndex && !TutorialManager.Instance.tutorial[
                             TutorialManager.Instance.messageIndex]
                         .hasSpoken && TutorialManager.Instance.tutorial[TutorialManager.Instance.messageIndex]
                             .startingTrigger == TutorialStartTriggers.GAMESTART)
                {
                    manager.menuManager.ShowMenu(TutorialManager.Instance);
                    TutorialManager.Instance.tutorial[TutorialManager.Instance.messageIndex].hasSpoken = true;
                    TutorialManager.Instance.StartNextMessage();
                }
            }
        }

        // The first health message holds a health fraction: with 0.25, the messages load once,
        // when health is at or below 25%.
        if (InGameDialogue.Instance.playerHealthMessages.Count > 0 && !hasSpoken)
        {
            Debug.Log(InGameDialogue.Instance.playerHealthMessages[0].value.ToString());
            Debug.Log(HealthPercent().ToString());
            if (InGameDialogue.Instance.playerHealthMessages[0].value >= HealthPercent())
            {
                hasSpoken = true;
                manager.menuManager.ShowMenu(InGameDialogue.Instance);
                InGameDialogue.Instance.LoadMessages(InGameDialogue.Instance.playerHealthMessages);
            }
        }
    }

    /// <summary>
    /// Formats whole seconds and milliseconds, dropping minutes: 75.25 gives "15:250", because
    /// seconds is 75.25 % 60 and milliseconds is 75250 % 1000.
    /// </summary>
    public string TimerText(float time)
    {
        var seconds = time % 60;
        var milliseconds = time * 1000;
        milliseconds %= 1000;

        return $"{seconds:00}:{milliseconds:00}";
    }

    /// <summary>
    /// Flips invertedFactor at once, then again every timeBetweenDecrease seconds by starting
    /// itself anew. The first call therefore turns inversion on straight away.
    /// </summary>
    public IEnumerator InvertControls()
    {
        if (invertedFactor == 1)
        {
            invertedFactor = -1;
        }
        else
        {
            invertedFactor = 1;
        }

        yield return new WaitForSeconds(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().timeBetweenDecrease);
        StartCoroutine(InvertControls());
    }

    /// <summary>
    /// Runs slot i (1 to 3) if its cooldown has passed. The effect follows the slot's upgrade type
    /// and needs the matching GameController flag. The slot's cooldown then becomes that upgrade's
    /// time, and the countdown restarts.
    /// </summary>
    public void UseSlottedUpgrade(int i)
    {
        switch (i)
        {
            case 1:
                // A slot still counting down ignores the press entirely.
                if (slot1CooldownTime > slot1Countdown) return;

                if (GameController.afterBurners && slottedUpgrades[0].type == UpgradeType.AFTERBURNERS)
                {
                    UseAfterBurners();
                    slottedUpgrade1Used = true;
                    // Slot 1 uses twice the afterburner time, truncated first, so 2.7 s gives
                    // (int)2.7 * 2 = 4 s.
                    slot1CooldownTime = (int) afterburnerTime * 2;
                }

                if (GameController.airMines && slottedUpgrades[0].type == UpgradeType.AIRMINES)
                {
                    SpawnMine();
                    slottedUpgrade1Used = true;
                    slot1CooldownTime = mineCooldownTime;
                }

                if (GameController.counterMeasures && slottedUpgrades[0].type == UpgradeType.COUNTERMEASURES)
                {
                    StartCoroutine(SpawnFlare());
                    slottedUpgrade1Used = true;
                    slot1CooldownTime = flareCooldown;
                }

                if (GameController.hook && slottedUpgrades[0].type == UpgradeType.HOOK)
                {
                    UseHook();
                    slottedUpgrade1Used = true;
                    slot1CooldownTime = hookCooldown;
                }

                if (GameController.reinforcedWing && slottedUpgrades[0].type == UpgradeType.REINFORCEDWING)
                {
                    StartCoroutine(ReinforcedWing());
                    slottedUpgrade1Used = true;
                    slot1CooldownTime = flipCooldown;
                }

                if (GameController.stealthBody && slottedUpgrades[0].type == UpgradeType.STEALTHBODY)
                {
                    Debug.Log("Using");
                    Invisible();
                    slot1CooldownTime = invisibleCooldownTime;
                    slottedUpgrade1Used = true;
                }

                // Dual weaponry only arms secondFire, without touching the cooldown, so a held
                // button fires the second gun every step.
                if (GameController.dualWeaponry && slottedUpgrades[0].type == UpgradeType.DUALWEAPONRY)
                {
                    secondFire = true;
                }

                break;

            case 2:
                if (slot2CooldownTime > slot2Countdown) return;

                if (GameController.afterBurners && slottedUpgrades[1].type == UpgradeType.AFTERBURNERS)
                {
                    UseAfterBurners();
                    slottedUpgrade2Used = true;
                    slot2CooldownTime = (int) afterburnerTime;
                }

                if (GameController.airMines && slottedUpgrades[1].type == UpgradeType.AIRMINES)
                {
                    SpawnMine();
                    slottedUpgrade2Used = true;
                    slot2CooldownTime = mineCooldownTime;
                }

                if (GameController.counterMeasures && slottedUpgrades[1].type == UpgradeType.COUNTERMEASURES)
                {
                    StartCoroutine(SpawnFlare());
                    slottedUpgrade2Used = true;
                    slot2CooldownTime = flareCooldown;
                }

                if (GameController.hook && slottedUpgrades[1].type == UpgradeType.HOOK)
                {
                    UseHook();
                    slottedUpgrade2Used = true;
                    slot2CooldownTime = hookCooldown;
                }

                if (GameController.reinforcedWing && slottedUpgrades[1].type == UpgradeType.REINFORCEDWING)
                {
                    StartCoroutine(ReinforcedWing());
                    slottedUpgrade2Used = true;
                    slot2CooldownTime = flipCooldown;
                }

                if (GameController.stealthBody && slottedUpgrades[1].type == UpgradeType.STEALTHBODY)
                {
                    Debug.Log("Using");
                    Invisible();
                    slottedUpgrade2Used = true;
                    slot2CooldownTime = invisibleCooldownTime;
                }

                if (GameController.dualWeaponry && slottedUpgrades[1].type == UpgradeType.DUALWEAPONRY)
                {
                    secondFire = true;
                }

                break;

            case 3:
                if (slottedUpgrades.Length != 3) break;

                if (slot3CooldownTime > slot3Countdown) return;

                if (GameController.afterBurners && slottedUpgrades[2].type == UpgradeType.AFTERBURNERS)
                {
                    UseAfterBurners();
                    slottedUpgrade3Used = true;
                    slot3CooldownTime = (int) afterburnerTime;
                }

                if (GameController.airMines && slottedUpgrades[2].type == UpgradeType.AIRMINES)
                {
                    SpawnMine();
                    slottedUpgrade3Used = true;
                    slot3CooldownTime = mineCooldownTime;
                }

                if (GameController.counterMeasures && slottedUpgrades[2].type == UpgradeType.COUNTERMEASURES)
                {
                    StartCoroutine(SpawnFlare());
                    slottedUpgrade3Used = true;
                    slot3CooldownTime = flareCooldown;
                }

                if (GameController.hook && slottedUpgrades[2].type == UpgradeType.HOOK)
                {
                    UseHook();
                    slottedUpgrade3Used = true;
                    slot3CooldownTime = hookCooldown;
                }

                if (GameController.reinforcedWing && slottedUpgrades[2].type == UpgradeType.REINFORCEDWING)
                {
                    StartCoroutine(ReinforcedWing());
                    slottedUpgrade3Used = true;
                    slot3CooldownTime = flipCooldown;
                }

                if (GameController.stealthBody && slottedUpgrades[2].type == UpgradeType.STEALTHBODY)
                {
                    Debug.Log("Using");
                    slottedUpgrade3Used = true;
                    Invisible();
                    slot3CooldownTime = invisibleCooldownTime;
                }

                if (GameController.dualWeaponry && slottedUpgrades[2].type == UpgradeType.DUALWEAPONRY)
                {
                    secondFire = true;
                }

                break;
        }

        // The countdown restarts only if an upgrade actually ran, so a press with no matching
        // upgrade leaves the slot ready.
        if (i == 1 && slottedUpgrade1Used) slot1Countdown = 0;
        if (i == 2 && slottedUpgrade2Used) slot2Countdown = 0;
        if (i == 3 && slottedUpgrade3Used) slot3Countdown = 0;
    }

    /// <summary>
    /// Smart-gun aim: a shot spawn locks onto the closest enemy within half of smartgunAngle on
    /// either side. Without a target, it eases back toward the plane's heading at 5 * deltaTime per
    /// call.
    /// </summary>
    public void UpdateAim(Transform shotSpawn)
    {
        var target = Global.FindClosestEnemyInView(gameObject, smartgunAngle / 2);

        if (target != null)
        {
            targetRotation = target.transform.position - transform.position;
            enemyAngle = Vector3.Angle(transform.forward, targetRotation);

            // Re-checks the angle, so a target beyond the cone snaps the spawn straight ahead
            // instead of tracking.
            if (enemyAngle <= smartgunAngle / 2)
                shotSpawn.LookAt(target.transform);

            else
                shotSpawn.rotation = transform.rotation;
        }
        else
        {
            shotSpawn.rotation = Quaternion.Lerp(shotSpawn.rotation, transform.rotation, Time.deltaTime * 5f);
        }
    }

    /// <summary>
    /// Every timeBetweenDecrease seconds, points each primary shot spawn toward a random horizontal
    /// offset within one unit, then schedules itself again.
    /// </summary>
    public IEnumerator RandomizeAim()
    {
        yield return new WaitForSeconds(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().timeBetweenDecrease);

        var randomDirection = Random.insideUnitCircle;

        foreach (var shotspawn in myWeapons[1].shotSpawn)
            shotspawn.LookAt(
                new Vector3(shotspawn.transform.position.x + randomDirection.x, transform.position.y,
                    shotspawn.transform.position.z + randomDirection.y), Vector3.up);

        StartCoroutine(RandomizeAim());
    }

    /// <summary>
    /// Makes the plane invisible for invisibleTime seconds by fading the skin and hiding the black
    /// mesh. BecomeVisibile undoes both.
    /// </summary>
    public void Invisible()
    {
        Debug.Log("Invis");
        isInvisible = true;
        // Stops a running fade-in first, so the two fade coroutines never run at once.
        skin.planeMesh.GetComponent<SkinTransparency>().StopCoroutine("IncreaseTransparency");
        skin.planeMesh.GetComponent<SkinTransparency>().StartCoroutine("ReduceTransparency");
        skin.blackMesh.SetActive(false);
        StartCoroutine(BecomeVisibile());
    }

    public IEnumerator BecomeVisibile()
    {
        // Reverses Invisible after invisibleTime seconds.
        yield return new WaitForSeconds(invisibleTime);

        isInvisible = false;
        skin.blackMesh.SetActive(true);
        skin.planeMesh.GetComponent<SkinTransparency>().StartCoroutine("IncreaseTransparency");
    }

    public IEnumerator Execute180()
    {
        if (!isFlipping)
        {
            var targetDir = Quaternion.LookRotation(-transform.forward, Vector3.up); //desired direction

            while (true)
            {
                isFlipping = true;
                yield return new WaitForEndOfFrame();
                transform.rotation = Quaternion.Slerp(transform.rotation, targetDir, 10f * Time.deltaTime);
                if (Quaternion.Angle(transform.rotation, targetDir) < 5f &&
                    Quaternion.Angle(transform.rotation, targetDir) > -5f)
                    break;
            }
        }

        isFlipping = false;
        yield return 1;
    }

    /// <summary>
    /// Flips the plane 180 degrees in yaw. Collisions are off throughout. The first half pitches
    /// over, then storedVelocity is reversed so HandleControls replays the new direction, and the
    /// second half rolls. The rotation then snaps to the exact reversed heading.
    /// </summary>
    public IEnumerator ReinforcedWing()
    {
        if (!isFlipping)
        {
            GetComponent<SphereCollider>().enabled = false;
            isFlipping = true;

            float t = 0;
            // The final heading is fixed up front as the starting yaw + 180, so frame-time drift
            // in the two halves never changes where the flip ends.
            var startingRot = transform.rotation.eulerAngles;
            startingRot = new Vector3(startingRot.x, startingRot.y + 180, startingRot.z);
            model.transform.localRotation = Quaternion.identity;

            while (t < flipTime / 2)
            {
                transform.Rotate(Vector3.right * degreesPerSecond * Time.deltaTime);
                t += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            storedVelocity = -storedVelocity;
            t = 0;
            while (t < flipTime / 2)
            {
                transform.Rotate(Vector3.forward * degreesPerSecond * Time.deltaTime);
                t += Time.deltaTime;
                yield return null;
            }

            // The snap clears any leftover pitch or roll from the two timed halves.
            transform.rotation = Quaternion.Euler(startingRot);
            GetComponent<SphereCollider>().enabled = true;
            model.transform.localRotation = Quaternion.identity;
            // isFlipping is cleared 0.2 s after landing, so steering and firing resume a moment
            // later.
            yield return new WaitForSeconds(0.2f);

            isFlipping = false;
            yield return new WaitForSeconds(flipCooldown);
        }

        yield return 1;
    }

    public bool IsInBounds()
    {
        return true;
    }

    private IEnumerator ChangeXRot()
    {
        while (true)
        {
            if (xRot <= -19.8f * throttle || !isDecelerating) break;
            xRot = Mathf.Lerp(xRot, -throttle * 20, Time.deltaTime * 15f);
            yield return new WaitForSeconds(0.02f);
        }

        isDecelerating = false;
        while (true)
        {
            if (xRot >= 0 || isDecelerating) break;
            xRot = Mathf.Lerp(xRot, 0, Time.deltaTime * 15f);
            yield return new WaitForSeconds(0.02f);
        }

        yield return 1;
    }

    /// <summary>
    /// Rolls the model 360 degrees to the left in two 180-degree halves over barrelRollDuration.
    /// Collisions are off throughout, and the sideways kick is kept in storedVelocity for
    /// HandleControls to replay.
    /// </summary>
    private IEnumerator BarrelRollLeft()
    {
        GetComponent<SphereCollider>().enabled = false;
        inBarrelRoll = true;
        // The sideways push is added once. storedVelocity then holds it, because movement replays
        // that value every step of the roll.
        GetComponent<Rigidbody>().velocity += -sidewaysForce * transform.right;
        storedVelocity = GetComponent<Rigidbody>().velocity;

        var t = 0f;
        // Each half interpolates Z from its own start angle, because Euler reads wrap around, and
        // a single 0 to 360 lerp on the read angle would not hold.
        var initialRotation = model.transform.rotation.eulerAngles;
        var goalRotation = initialRotation;
        goalRotation.z += 180;
        var currentRotation = initialRotation;

        while (t < (barrelRollDuration / 2))
        {
            currentRotation = model.transform.rotation.eulerAngles;
            currentRotation.z = Mathf.Lerp(initialRotation.z, goalRotation.z, t / (barrelRollDuration / 2));
            model.transform.rotation = Quaternion.Euler(currentRotation);
            // Adds roll time each frame, so back-to-back rolls build toward dizziness.
            barrelRollCounter += Time.deltaTime;
            t += Time.deltaTime;
            TutorialManager.Instance.barrelRollTime += Time.deltaTime;
            yield return null;
        }

        t = 0f;
        initialRotation = model.transform.rotation.eulerAngles;
        goalRotation = initialRotation;
        goalRotation.z += 180;

        while (t < (barrelRollDuration / 2))
        {
            currentRotation = model.transform.rotation.eulerAngles;
            currentRotation.z = Mathf.Lerp(initialRotation.z, goalRotation.z, t / (barrelRollDuration / 2));
            model.transform.rotation = Quaternion.Euler(currentRotation);
            barrelRollCounter += Time.deltaTime;
            t += Time.deltaTime;
            TutorialManager.Instance.barrelRollTime += Time.deltaTime;
            yield return null;
        }

        inBarrelRoll = false;
        GetComponent<SphereCollider>().enabled = true;

        // Reaching barrelRollDizzyTime makes the plane dizzy and restarts the counter at
        // dizzyCooldownTime, for Update to count down.
        if (barrelRollCounter >= barrelRollDizzyTime)
        {
            barrelRollCounter = dizzyCooldownTime;
            if (!isSpecialActive) manager.cam.GetComponent<Animator>().Play("Dizzy");
            isDizzy = true;
        }
    }

    /// <summary>
    /// Mirror of BarrelRollLeft to the right. It adds the whole barrelRollDuration to the dizzy
    /// counter at the end, instead of per frame.
    /// </summary>
    private IEnumerator BarrelRollRight()
    {
        GetComponent<SphereCollider>().enabled = false;
        inBarrelRoll = true;
        GetComponent<Rigidbody>().velocity += sidewaysForce * transform.right;
        storedVelocity = GetComponent<Rigidbody>().velocity;

        var t = 0f;
        var initialRotation = model.transform.rotation.eulerAngles;
        var goalRotation = initialRotation;
        goalRotation.z -= 180;
        var currentRotation = initialRotation;

        while (t < (barrelRollDuration / 2))
        {
            currentRotation = model.transform.rotation.eulerAngles;
            currentRotation.z = Mathf.Lerp(initialRotation.z, goalRotation.z, t / (barrelRollDuration / 2));
            model.transform.rotation = Quaternion.Euler(currentRotation);
            t += Time.deltaTime;
            TutorialManager.Instance.barrelRollTime += Time.deltaTime;
            yield return null;
        }

        t = 0f;
        initialRotation = model.transform.rotation.eulerAngles;
        goalRotation = initialRotation;
        goalRotation.z -= 180;

        while (t < (barrelRollDuration / 2))
        {
            currentRotation = model.transform.rotation.eulerAngles;
            currentRotation.z = Mathf.Lerp(initialRotation.z, goalRotation.z, t / (barrelRollDuration / 2));
            model.transform.rotation = Quaternion.Euler(currentRotation);
            t += Time.deltaTime;
            TutorialManager.Instance.barrelRollTime += Time.deltaTime;
            yield return null;
        }

        GetComponent<SphereCollider>().enabled = true;
        inBarrelRoll = false;

        // With duration 1 and dizzy time 3, three right rolls with no pause between them make the
        // plane dizzy.
        barrelRollCounter += barrelRollDuration;

        if (barrelRollCounter >= barrelRollDizzyTime)
        {
            barrelRollCounter = dizzyCooldownTime;
            isDizzy = true;
            if (!isSpecialActive) manager.cam.GetComponent<Animator>().Play("Dizzy");
        }
    }

    /// <summary>
    /// Plays the firing clip for a weapon type and variant 0 to 3; any other variant plays nothing.
    /// Energy variant 0 loops on the primary laser's own AudioSource instead of a one-shot.
    /// </summary>
    public void PlayFireSound(WeaponType type, int upgradeNum, float vol)
    {
        switch (type)
        {
            case WeaponType.BULLET:

                if (upgradeNum == 0) AudioManager.PlayClipByName("B.Shot 1", vol);
                else if (upgradeNum == 1) AudioManager.PlayClipByName("B.Shot 2", vol);
                else if (upgradeNum == 2) AudioManager.PlayClipByName("B.Shot 3", vol);
                else if (upgradeNum == 3) AudioManager.PlayClipByName("B.Shot 4", vol);

                break;
            case WeaponType.MISSILE:

                if (upgradeNum == 0) AudioManager.PlayClipByName("M.Launch 1", vol);
                else if (upgradeNum == 1) AudioManager.PlayClipByName("M.Launch 2", vol);
                else if (upgradeNum == 2) AudioManager.PlayClipByName("M.Launch 3", vol);
                else if (upgradeNum == 3) AudioManager.PlayClipByName("M.Launch 4", vol);
                break;
            case WeaponType.ENERGY:
                if (upgradeNum == 0)
                    AudioManager.LoopClip(myWeapons[1].GetLaser().GetComponent<AudioSource>(), "Laser Loop 2");
                else if (upgradeNum == 1) AudioManager.PlayClipByName("L.Launch", vol);
                else if (upgradeNum == 2) AudioManager.PlayClipByName("ElectricLaser", vol);
                else if (upgradeNum == 3) AudioManager.PlayClipByName("Laser Loop 1", vol);

                break;
        }
    }


    /// <summary>
    /// Adds val health, but not while an energy weapon is overheated, while shooting, under
    /// DISABLE_HEALTHREGEN, or below 1 health. The result is clamped to Armor, and HEALTH_REMAINING
    /// objectives get the healed share.
    /// </summary>
    private void HealPlayer(float val)
    {
        // exclude base weapon from being overheated
        foreach (var w in myWeapons)
            if (w != myWeapons[0])
                if (w.isOverheated)
                    if (w.type == WeaponType.ENERGY)
                    {
                        return;
                    }

        if (isShooting)
        {
            return;
        }

        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers
            .DISABLE_HEALTHREGEN)) return;

        // Below 1 health, the plane cannot heal, so regeneration cannot revive a plane at zero.
        if (curHealth >= 1)
        {
            curHealth += val;
            curHealth = Mathf.Clamp(curHealth, 0, Armor);
            if(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().scoreType == Conditions.ScoreType.HEALTH_REMAINING)
                ObjectiveManager.i.AddProgressToObjective(percentOfHealth(val));
        }
        else
            return;
    }

    /// <summary>
    /// Adds val to the shared shield, clamped to [0, wingmanHealthBoost].
    /// </summary>
    private void RefillShieldWingmen(float val)
    {
        wingmanShield += val;
        wingmanShield = Mathf.Clamp(wingmanShield, 0, wingmanHealthBoost);
    }

    /// <summary>
    /// Applies one hit to health. A negative damageRecieved marks a crit. Its size is shifted by
    /// damageReduction percent of missing health, capped at half the hit: 20 damage with
    /// damageReduction -10 at 60 missing gives 20 - 6 = 14. Popups, explosions, stats and objective
    /// progress follow.
    /// </summary>
    private void RemoveHealth(int damageRecieved, bool shake)
    {
        var damageValue = Mathf.Abs(damageRecieved) +
                          Mathf.Clamp(damageReduction * (Armor - curHealth) / 100f,
                              -Mathf.Abs(damageRecieved) * 0.5f,
                              Mathf.Abs(damageRecieved) * 0.5f);

        // The shake is skipped for damage-over-time, which ReceiveDamage passes with shake off.
        if (follow != null && shake) follow.Shake();

        // Keeps the hit from ever healing.
        if (damageValue <= 0)
            damageValue = 0;

        AudioManager.PlayClipByName("Player_Hit", SoundManager.GetVolumeSFX());

        //crit
        if (damageRecieved < 0)
        {
            // Crit popups show damage times critMultiplier, so a 14-point crit shows 28 with the
            // multiplier at 2, while health loses 14.
            if (SettingsManager.i.loadedData.shouldShowPlayerDamageNumbers)
                Global.CreateCritPopup((int) damageValue * Global.i.critMultiplier, gameObject.transform);

            var rand = Random.Range(0, 3);
            critExplosions[rand].SetActive(true);
            StartCoroutine(DisableExplosion());
        }
        else
        {
            if (SettingsManager.i.loadedData.shouldShowPlayerDamageNumbers)
                Global.CreateDamagePopup((int) damageValue, gameObject.transform);

            // Normal hits show an explosion at random half of the time, and only at or below half
            // health.
            if (Random.value >= 0.5f && HealthPercent() <= 0.5f)
            {
                var rand = Random.Range(0, 3);
                critExplosions[rand].SetActive(true);
                StartCoroutine(DisableExplosion());
            }
        }

        if (fireWhileOverheated)
        {
            // A laserDamageTakenIncreasePct of 50 turns 14 damage into 21 for both health and
            // stats.
            curHealth -= damageValue * ((100 + laserDamageTakenIncreasePct) / 100);
            InGameStatTracker.i.AddDamageTaken(damageValue * ((100 + laserDamageTakenIncreasePct) / 100));
            if(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().scoreType == Conditions.ScoreType.HEALTH_REMAINING)
                ObjectiveManager.i.AddProgressToObjective(-percentOfHealth(Mathf.Abs((damageValue * ((100 + laserDamageTakenIncreasePct) / 100)))));
        }
        else
        {
            curHealth -= damageValue;
            InGameStatTracker.i.AddDamageTaken(damageValue);
            if(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().scoreType == Conditions.ScoreType.HEALTH_REMAINING)
                ObjectiveManager.i.AddProgressToObjective(-percentOfHealth(damageValue));
        }

        // Resets the regeneration delay.
        timeLastDamaged = Time.time;
    }

    /// <summary>
    /// Turns all three hit explosions off one second later, including any turned on in the
    /// meantime.
    /// </summary>
    public IEnumerator DisableExplosion()
    {
        yield return new WaitForSeconds(1f);

        foreach (var crit in critExplosions) crit.SetActive(false);
    }

    /// <summary>
    /// Subtracts straight from the pool, so a big hit can push it below zero; ReceiveDamage only
    /// routes hits here while the pool is positive.
    /// </summary>
    public void DamageShield(int damageRecieved)
    {
        if (wingmanShield >= 0) wingmanShield -= damageRecieved;
    }

    //hitData[0] being index of player (int)
    //hitData[1] being damage (int)
    //hitData[2] being the type of weapon (1,2,3)
    public void ReceiveDamage(float[] hitData)
    {
        // Checks run in order: the EVA special, the AUTO_SPECIAL window, frozen, a dodge roll and
        // the bubble each end the hit. A positive wingman shield absorbs it. Otherwise plating,
        // wingman splits and health loss follow.
        if (isSpecialActive && myPilot.pilot == Characters.EVA)
            return;

        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.AUTO_SPECIAL) &&
            !ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().shouldTakeDamageWhileActive && isSpecialActive) return;

        if (frozen)
            return;

        // The integer roll is 0 to 100, so a dodgeChance of 10 misses on 11 of 101 outcomes.
        if (Random.Range(0, 101) <= GameController.dodgeChance)
        {
            if (SettingsManager.i.loadedData.shouldShowPlayerDamageNumbers)
                Global.CreateStringPopup(transform, "Miss");
            return;
        }

        if (shieldEnabled)
            return;

        // The shield takes the whole hit, or half when the matching wingman-type flag is set, and
        // health is untouched even if the pool is nearly empty.
        if (wingmanShield > 0)
        {
            if ((int) hitData[2] == (int) WeaponType.BULLET && GameController.bulletShieldWingman || ((int) hitData[2] == (int) WeaponType.MISSILE &&
                                                                             GameController.missileShieldWingman ||
                                                                             (int) hitData[2] == (int) WeaponType.ENERGY &&
                                                                             GameController.energyShieldWingman))
                DamageShield(Mathf.Abs((int) hitData[1]) / 2);
            else
                DamageShield(Mathf.Abs((int) hitData[1]));
            // Shielded hits also skip the combo reset below.
            return;
        }

        // if gameController & weapontype
        if (GameController.energyPlating && (int) hitData[2] == (int) WeaponType.ENERGY ||
            GameController.impactPlating && (int) hitData[2] == (int) WeaponType.BULLET ||
            GameController.explosionPlating && (int) hitData[2] == (int) WeaponType.MISSILE)
            hitData[1] -= hitData[1] * 0.2f;

        // Each live wingman scales the running damage and then takes it. With two wingmen and 0.5,
        // damage of 40 gives 20 to the first, 10 to the second, and 10 to the plane.
        for (int i = 0; i < myWingmen.Length; i++)
            if (myWingmen[i] != null)
            {
                hitData[1] *= wingmanDamagePercent;

                myWingmen[i].TakeDamage(hitData);
            }


        // Damage-over-time hits skip the camera shake.
        if ((int) hitData[2] == (int) WeaponType.DAMAGEOVERTIME)
            RemoveHealth((int) hitData[1], false);
        else
            RemoveHealth((int) hitData[1], true);
        // Any hit that reaches health resets the combo to 1.
        PlayerManager.Instance.combo = 1;
        PlayerManager.Instance.hud.SetCombo(PlayerManager.Instance.combo);

        // At zero health, the last stand is tried first if the system is on and its cooldown has
        // passed; otherwise the plane dies.
        if (curHealth <= 0)
        {
            manager.hud.healthBar.fillAmount = (0 / (Armor) * 0.8f);

            if (GameController.lastStandSystem && canLastStand)
                StartCoroutine(LastStand());
            else
                Death();
        }
        else if (curHealth / Armor < ContentManager.i.loadedData.evaLastResortHealthPercent)
        {
            // A surviving hit below the content's low-health percent rolls shieldChance for a free
            // bubble.
            var willSpawn = Random.Range(0f, 100f) < shieldChance;

            if (willSpawn)
                EnableShield();
        }
    }

    /// <summary>
    /// Ends this plane: it saves the pilot, starts the respawn, clears popups, finishes any special
    /// camera animation, and destroys wingmen, clones and the plane. alreadydead makes repeat calls
    /// do nothing.
    /// </summary>
    public void Death()
    {
        if (alreadydead)
            return;

        alreadydead = true;

        GetComponent<Pilot>().SavePilot();

        // Started on the manager, so the respawn keeps running after this plane's GameObject is
        // destroyed below.
        manager.StartCoroutine(manager.Respawn(playerIndex));

        PlayerManager.Instance.hud.InGamePopups[7].SetActive(false);

        Instantiate(deathParticles, transform.position, Quaternion.identity);

        foreach (var popup in PlayerManager.Instance.hud.InGamePopups) popup.SetActive(false);

        // Plays the closing camera animation of an active special, so the camera is not left
        // mid-special.
        if (isSpecialActive)
        {
            switch (myPilot.pilot)
            {
                case Characters.ANDREA:
                    manager.cam.GetComponent<Animator>().Play("Andrea 0");
                    break;
                case Characters.EVA:
                    manager.cam.GetComponent<Animator>().Play("Eva_Special 0");
                    break;
                case Characters.HAYDE:
                    manager.cam.GetComponent<Animator>().Play("Hayde_Special 0");
                    break;
                case Characters.HINA:
                    manager.cam.GetComponent<Animator>().Play("Hina_Special 0");
                    break;
                case Characters.ROB:
                    manager.cam.GetComponent<Animator>().Play("Rob_Special 0");
                    break;
                case Characters.SIL:
                    manager.cam.GetComponent<Animator>().Play("Sil_Special 0");
                    break;
            }
        }

        foreach (var wingman in myWingmen)
            if (wingman != null)
                Destroy(wingman.gameObject);

        foreach (var clone in myClones)
            if (clone != null)
                Destroy(clone.gameObject);


        Destroy(gameObject);
    }

    /// <summary>
    /// Freezes the plane for up to five one-second checks. If the player's score changes in that
    /// time, the plane revives at half health and the last stand goes on cooldown; otherwise it
    /// dies.
    /// </summary>
    public IEnumerator LastStand()
    {
        lastStandEffect.SetActive(true);

        // A kill is detected as any change from this score snapshot.
        var score = manager.playerScores[playerIndex];
        int secondsWaited = 0;

        frozen = true;
        while (!gotKill)
        {
            if (score != manager.playerScores[playerIndex])
            {
                gotKill = true;
                Debug.Log("Killed Something for revive");

                break;
            }

            yield return new WaitForSeconds(1f);

            secondsWaited++;
            // The score is checked before each wait, so a score change just after the fifth wait
            // is not counted.
            if (secondsWaited >= 5) break;
        }

        if (!gotKill)
        {
            lastStandEffect.SetActive(false);

            Death();
        }
        else
        {
            // Revives at half of maximum: 60 of 120.
            curHealth = Armor / 2;

            frozen = false;
            gotKill = false;
            lastStandEffect.SetActive(false);

            canLastStand = false;

            StartCoroutine(LastStandCooldown());
        }
    }

    /// <summary>
    /// Re-allows the last stand lastStandCooldown seconds later.
    /// </summary>
    public IEnumerator LastStandCooldown()
    {
        yield return new WaitForSeconds(lastStandCooldown);

        canLastStand = true;
        yield return 1;
    }

    /// <summary>
    /// Raises the bubble for shieldDuration seconds. Invoke calls DisableShield by name, and a
    /// second call before then schedules another disable.
    /// </summary>
    private void EnableShield()
    {
        shieldEnabled = true;
        shield.SetActive(true);

        Invoke("DisableShield", shieldDuration);
    }

    private void DisableShield()
    {
        shieldEnabled = false;
        shield.SetActive(false);
    }

    /// <summary>
    /// A weapon upgrade applies at once. Other items go into the first free holder, the second only
    /// with expandedLoad; if both are full, the item is not stored.
    /// </summary>
    public void RecievePowerUp(DroppedType type)
    {
        if (type == DroppedType.WEAPON_UPG)
        {
            PlayerManager.Instance.hud.EnableIngamePopup((int) type);
            UpgradeWeapon();
            return;
        }

        if (heldItem == DroppedType.NONE)
        {
            PlayerManager.Instance.hud.EnableIngamePopup((int) type);
            heldItem = type;
        }
        else if (secondaryHeldItem == DroppedType.NONE && GameController.expandedLoad)
        {
            PlayerManager.Instance.hud.EnableIngamePopup((int) type);
            secondaryHeldItem = type;
        }

        // Icons are indexed by DroppedType value, so NONE also needs an icon entry.
        manager.hud.heldItem.sprite = SpriteManager.i.heldItemsIcons[(int) heldItem];
        manager.hud.secondaryItem.sprite = SpriteManager.i.heldItemsIcons[(int) secondaryHeldItem];
    }

    /// <summary>
    /// Uses the primary held item, then shifts the secondary item into the primary holder.
    /// </summary>
    private void UsePowerUp()
    {
        switch (heldItem)
        {
            case DroppedType.BOMB_EXTRA:
                StartCoroutine(DropBombs());
                break;
            case DroppedType.SHIELD_EXTRA:
                EnableShield();
                break;
            case DroppedType.WINGMAN_EXTRA:
                SpawnWingman(100, (WingmanType) Random.Range(0, 3));
                break;
        }


        if (secondaryHeldItem != DroppedType.NONE)
        {
            heldItem = secondaryHeldItem;
            secondaryHeldItem = DroppedType.NONE;
        }
        else
            heldItem = DroppedType.NONE;

        manager.hud.heldItem.sprite = SpriteManager.i.heldItemsIcons[(int) heldItem];
        manager.hud.secondaryItem.sprite = SpriteManager.i.heldItemsIcons[(int) secondaryHeldItem];
    }

    /// <summary>
    /// Spawns a wingman of the given type into the first free slot, with pctChance percent. ROGUE
    /// is rerolled and the specialized flags override the type. The new wingman gets half Damage,
    /// and the shield pool is then resized.
    /// </summary>
    public void SpawnWingman(float pctChance, WingmanType type)
    {
        // Rolled before any slot search, so a failed roll spawns nothing even with free slots.
        var rand = Random.Range(0f, 100f);

        //cant spawn with rogue type, so roll again until an proper type has been selected
        while (type == WingmanType.ROGUE)
            type = (WingmanType) Random.Range(0, 3);

        // A specialized flag overrides both the requested and the rerolled type.
        if (GameController.specialized_hunter)
            type = WingmanType.COMBAT;
        else if (GameController.specialized_shield)
            type = WingmanType.SHIELD;

        if (rand < pctChance)
            for (int i = 0; i < myWingmen.Length; i++)
                if (myWingmen[i] == null)
                {
                    var wingmanClone = ObjectPool.instance.GetObjectForType("Wingman_" + type, false, transform.position,
                        Quaternion.identity);
                    // The ID interleaves players: playerIndex 0 with 2 players in slot 1 gives 0 +
                    // 2 * 2 = "Wingman_4". Initialize receives the same value.
                    wingmanClone.name = "Wingman_" + (playerIndex + (i + 1) * manager.numPlayers);

                    if (GameController.scanner)
                    {
                        wingmanClone.GetComponent<EnemyHealthBar>().enabled = true;
                        wingmanClone.GetComponent<EnemyHealthBar>().canvas = EnemyManager.Instance.canvas;
                    }

                    // The HUD entry index is playerIndex + slot.
                    manager.hud.wingmanHud[playerIndex + (i + 1) - 1].SetActive(true);

                    switch (type)
                    {
                        case WingmanType.COMBAT:
                            wingmanClone.GetComponent<WingmanCombat>()
                                .Initialize(playerIndex + manager.numPlayers * (i + 1), type, Speed, Damage / 2);

                            myWingmen[i] = wingmanClone.GetComponent<WingmanCombat>();

                            manager.hud.wingmanIcons[playerIndex + (i + 1) - 1].sprite = SpriteManager.i.wingmanType[0];

                            // Veteran combat wingmen take the plane's primary weapon setup.
                            if (GameController.veteran)
                                wingmanClone.GetComponent<WingmanCombat>().SetWeapon(myWeapons[1]);
                            break;
                        case WingmanType.SHIELD:
                            wingmanClone.GetComponent<WingmanShield>()
                                .Initialize(playerIndex + manager.numPlayers * (i + 1), type, Speed, Damage / 2);

                            myWingmen[i] = wingmanClone.GetComponent<WingmanShield>();

                            manager.hud.wingmanIcons[playerIndex + (i + 1) - 1].sprite = SpriteManager.i.wingmanType[1];
                            break;
                    }

                    // Only one wingman per call; the return stops the slot search.
                    UpdateWingmanStats();
                    return;
                }
    }

    /// <summary>
    /// Blocks action inputs until Unjam ends the jam.
    /// </summary>
    public void Jam()
    {
        isJammed = true;
        StartCoroutine(Unjam());
    }

    public IEnumerator Unjam()
    {
        // The jam length is player 0's specialTime, whichever plane is jammed.
        yield return new WaitForSeconds(PlayerManager.Instance.players[0].GetComponent<Plane>().specialTime);

        isJammed = false;
    }

    /// <summary>
    /// Spawns the bomb explosion effect at the front shot spawn, then fires the bomb weapon 0.4 s
    /// later.
    /// </summary>
    public IEnumerator DropBombs()
    {
        var bomb = ObjectPool.instance.GetObjectForType("PAPER_BombExplosion", false,
            myWeapons[1].shotSpawn[0].transform.position,
            myWeapons[1].shotSpawn[0].rotation);

        yield return new WaitForSeconds(0.4f);
        myWeapons[0].FireWeapon(0);
    }

    /// <summary>
    /// Fires the primary gun once. TAKE_DAMAGE_WHILE_SHOOTING deals a damage-over-time hit on every
    /// call. An empty custom-overheat magazine or a ROB special without shouldRobFireWithSpec
    /// blocks the shot. Combat wingmen fire together with the plane.
    /// </summary>
    public void FireWeapon()
    {
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers
            .TAKE_DAMAGE_WHILE_SHOOTING))
        {
            float[] hitData = new float[3];
            hitData[0] = playerIndex;
            hitData[1] = Global.CalculateDamage(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().damageInflictedPerSec,
                transform,
                0, true);
            hitData[2] = (int) WeaponType.DAMAGEOVERTIME;

            ReceiveDamage(hitData);
        }

        if(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers
                .ENABLE_CUSTOM_WEAPON_OVERHEAT) && myWeapons[1].ammoCount <= 0) return;
            
        if (isSpecialActive)
            if (myPilot.pilot == Characters.ROB && !shouldRobFireWithSpec)
                return;

        // An overheated primary is skipped, but wingmen still shoot.
        if (!myWeapons[1].isOverheated)
            myWeapons[1].FireWeapon(1);

        foreach (var wingman in myWingmen)
            if (wingman != null)
                if (wingman._type == WingmanType.COMBAT)
                    wingman.ShootWeapon();
    }

    /// <summary>
    /// Fires the second gun when dual weaponry is on and it is not overheated.
    /// </summary>
    public void FireSecondaryWeapon()
    {
        if (!GameController.dualWeaponry) return;

        if (!myWeapons[2].isOverheated)
            myWeapons[2].FireWeapon(2);
    }

    /// <summary>
    /// Raises the primary gun one level, or two with weaponOfChoice, then copies it to the live
    /// clones.
    /// </summary>
    public void UpgradeWeapon()
    {
        myWeapons[1].IncreaseWeaponLevel();
        if (GameController.weaponOfChoice) myWeapons[1].IncreaseWeaponLevel();

        foreach (var clone in myClones)
            if (clone != null)
                clone.GetComponent<WingmanSuperClone>().SetWeapon(myWeapons[1]);
    }

    /// <summary>
    /// Under custom overheat, every second without firing adds one round, up to initialAmmoCount.
    /// </summary>
    public IEnumerator WeaponCooldown()
    {
        if (!fire)
        {
            myWeapons[1].ammoCount++;
            myWeapons[1].ammoCount = Mathf.Clamp(myWeapons[1].ammoCount, 0, myWeapons[1].initialAmmoCount);
        }

        yield return new WaitForSeconds(1f);
        StartCoroutine(WeaponCooldown());
    }

    /// <summary>
    /// Reloads slot 1 with the other weapon choice at full Damage, using the same index mapping as
    /// SetupWeapons, then flips isBaseWeaponEquipped and re-arms the clones.
    /// </summary>
    public void SwapWeapon()
    {
        // Removes the current weapon's lasers before the weapon is reloaded.
        myWeapons[1].DeleteLasers();

        if (!isBaseWeaponEquipped)
        {
            // Default
            if (selectedWeapon < 4)
                myWeapons[1].type = WeaponType.BULLET;
            else if (selectedWeapon >= 8)
                myWeapons[1].type = WeaponType.ENERGY;
            else
                myWeapons[1].type = WeaponType.MISSILE;

            switch (myWeapons[1].type)
            {
                case WeaponType.BULLET:
                    myWeapons[1].Init(playerIndex, rateOfFireMod, Damage, selectedWeapon % 4);
                    break;
                case WeaponType.MISSILE:
                    myWeapons[1].Init(playerIndex, rateOfFireMod, Damage, selectedWeapon % 4);
                    break;
                case WeaponType.ENERGY:
                    myWeapons[1].Init(playerIndex, rateOfFireMod, Damage, selectedWeapon % 4);
                    break;
            }
        }
        else
        {
            if (secondarySelectedWeapon < 4)
                myWeapons[1].type = WeaponType.BULLET;
            else if (secondarySelectedWeapon >= 8)
                myWeapons[1].type = WeaponType.ENERGY;
            else
                myWeapons[1].type = WeaponType.MISSILE;

            switch (myWeapons[1].type)
            {
                case WeaponType.BULLET:
                    Debug.Log("Hit");
                    myWeapons[1].Init(playerIndex, rateOfFireMod, Damage, secondarySelectedWeapon % 4);
                    break;
                case WeaponType.MISSILE:
                    Debug.Log("Hit");

                    myWeapons[1].Init(playerIndex, rateOfFireMod, Damage, secondarySelectedWeapon % 4);
                    break;
                case WeaponType.ENERGY:
                    Debug.Log("Hit");

                    myWeapons[1].Init(playerIndex, rateOfFireMod, Damage, secondarySelectedWeapon % 4);
                    break;
            }
        }

        isBaseWeaponEquipped = !isBaseWeaponEquipped;

        // clones
        foreach (var clone in myClones)
            if (clone != null)
                clone.GetComponent<WingmanSuperClone>().SetWeapon(myWeapons[1]);
    }

    /// <summary>
    /// Closes a special one fixed step later. SPECIAL_ENDS objectives are earned, the pilot's
    /// closing camera animation plays, and isSpecialActive clears one second afterwards.
    /// </summary>
    public IEnumerator EndSpecial()
    {
        yield return new WaitForFixedUpdate();

        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameOverCondition(Conditions.GameOverConditions
            .SPECIAL_ENDS))
        {
            ObjectiveManager.i.ObjectiveEarned();
        }

        switch (myPilot.pilot)
        {
            case Characters.ANDREA:
                manager.cam.GetComponent<Animator>().Play("Andrea 0");
                break;
            case Characters.EVA:
                manager.cam.GetComponent<Animator>().Play("Eva_Special 0");
                break;
            case Characters.HAYDE:
                manager.cam.GetComponent<Animator>().Play("Hayde_Special 0");
                break;
            case Characters.HINA:
                manager.cam.GetComponent<Animator>().Play("Hina_Special 0");
                break;
            case Characters.ROB:
                manager.cam.GetComponent<Animator>().Play("Rob_Special 0");
                break;
            case Characters.SIL:
                manager.cam.GetComponent<Animator>().Play("Sil_Special 0");
                break;
        }

        yield return new WaitForSeconds(1f);

        isSpecialActive = false;
    }

    /// <summary>
    /// Hands the special to the pilot and turns on the SIL or EVA particles. Update turns them off
    /// once the special ends.
    /// </summary>
    public void FireSpecial()
    {
        myPilot.UseSpecial(gameObject);

        if (myPilot.pilot == Characters.SIL) silParticles.SetActive(true);
        if (myPilot.pilot == Characters.EVA) evaParticles.SetActive(true);
    }

    /// <summary>
    /// Slows bullets, enemies and the player together; each part resets after specialTime.
    /// </summary>
    public void SlowEverything(float pct)
    {
        GameController.bulletSpeedReductionPct = pct;
        SlowEnemies(pct);
        SlowPlayer(pct);

        StartCoroutine(ResumeNormalSpeed());
    }

    /// <summary>
    /// The reduction is subtracted from the global speed percent: pct 50 with a self mod of 0.5
    /// gives 100 - 25 = 75, so Speed is multiplied by 0.75.
    /// </summary>
    public void SlowPlayer(float pct)
    {
        GameController.playerSpeedReductionPct -= pct * ContentManager.i.loadedData.haydeSpecialSelfSpeedMod;

        StartCoroutine(ResumeNormalPlayerSpeed());
    }

    public void SlowEnemies(float pct)
    {
        GameController.enemySpeedReductionPct = pct;

        StartCoroutine(ResumeEnemySpeed());
    }

    public IEnumerator ResumeNormalPlayerSpeed()
    {
        yield return new WaitForSeconds(specialTime);

        // Resets to exactly 100, dropping any other change made in the meantime.
        GameController.playerSpeedReductionPct = 100f;
    }

    public IEnumerator ResumeEnemySpeed()
    {
        yield return new WaitForSeconds(specialTime);

        GameController.enemySpeedReductionPct = 100f;
        StartCoroutine(EndSpecial());
    }

    private IEnumerator ResumeNormalSpeed()
    {
        yield return new WaitForSeconds(specialTime);

        GameController.bulletSpeedReductionPct = 100f;
        StartCoroutine(EndSpecial());
    }

    /// <summary>
    /// Pulse fire: every weapon slot gets Damage * 2 / 100, and rof becomes half of slot 1's base
    /// rate of fire. SetupWeapons restores the weapons after specialTime.
    /// </summary>
    public void TripleDamage()
    {
        // store last rof and damage values
        rof = new float[myWeapons.Length];
        dmg = new float[myWeapons.Length];

        for (int i = 0; i < myWeapons.Length; i++)
        {
            rof[i] = myWeapons[i].rof;
            dmg[i] = myWeapons[i].damagePct;
        }

        for (int i = 0; i < myWeapons.Length; i++)
        {
            // pulse fire is half as fast as normal but it is double damage
            myWeapons[i].damagePct = Damage * 2f / 100f;
            // With rateOfFireMod 100 and a base of 0.2, each slot gets 0.2 * (100 / 2 / 100) =
            // 0.1, taken from slot 1's stats for every slot.
            myWeapons[i].rof = myWeapons[1].stats.baseRateOfFire * (rateOfFireMod / 2 / 100);
        }

        StartCoroutine(RegularDamage());
    }

    private IEnumerator RegularDamage()
    {
        yield return new WaitForSeconds(specialTime);

        // Rebuilds every weapon from the current stats, replacing the pulse values.
        SetupWeapons();

        StartCoroutine(EndSpecial());
    }

    /// <summary>
    /// ROB special: marks every current enemy, triples crit chance, and fires all three special
    /// guns every frame for specialTime with ammo held at 100.
    /// </summary>
    public IEnumerator ShootRobSpecial()
    {
        var enemies = EnemyManager.Instance.enemies.ToArray();
        foreach (var enemy in enemies)
        {
            if (enemy.GetComponent<BaseAI>().robParticles != null) enemy.GetComponent<BaseAI>().robParticles.SetActive(true);
        }

        // Scales the crit chance in place; FinishRobSpecial divides it back.
        GameController.critChanceMod *= 3;

        var time = 0f;
        while (time < specialTime)
        {
            for (var i = 0; i < robsWeapons.Length; i++)
            {
                robsWeapons[i].FireWeapon(i);
                // Ammo is reset after each shot, so missiles never run dry during the special.
                robsWeapons[i].ammoCount = 100;
            }

            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        FinishRobSpecial();
    }

    /// <summary>
    /// Undoes the ROB special: crit chance is divided by 3, lasers are removed and enemy markers
    /// hidden. The isSpecialActive guard keeps an ended special from dividing the crit chance
    /// again.
    /// </summary>
    public void FinishRobSpecial()
    {
        if (!isSpecialActive)
            return;
        
        GameController.critChanceMod /= 3;

        for (int i = 0; i < robsWeapons.Length; i++)
        {
            robsWeapons[i].DeleteLasers();
        }
        
        var enemies = EnemyManager.Instance.enemies.ToArray();
        foreach (var enemy in enemies)
        {
            if (enemy.GetComponent<BaseAI>().robParticles != null) enemy.GetComponent<BaseAI>().robParticles.SetActive(false);
        }

        StartCoroutine(EndSpecial());
    }

    /// <summary>
    /// Temporary boost: +1000 base health, +100 Tech base and +100 regen rate, with no regeneration
    /// delay. RemoveExtraHealth reverts it after specialTime.
    /// </summary>
    public void AddHealth()
    {
        // Raises base health, not curHealth, so the rapid regeneration fills the new headroom.
        _health += 1000;
        _healthRegen += 100;
        healthRegenDelay = 0;
        healthRegenRate += 100;

        StartCoroutine(RemoveExtraHealth());
    }

    private IEnumerator RemoveExtraHealth()
    {
        yield return new WaitForSeconds(specialTime);
        _health -= 1000;
        // Clamps health to the reduced maximum, so the temporary headroom is lost.
        curHealth = Mathf.Clamp(curHealth, 0, Armor);
        _healthRegen -= 100;
        healthRegenRate -= 100;
        // The delay becomes 1 s here.
        healthRegenDelay = 1;

        StartCoroutine(EndSpecial());
    }

    /// <summary>
    /// Spawns two super clones with the primary weapon and full Damage. Their IDs are playerIndex +
    /// numPlayers * 5 and * 6, so player 0 alone gets 5 and 6.
    /// </summary>
    public void SpawnClones()
    {
        for (var i = 0; i < 2; i++)
        {
            var wingmanClone = ObjectPool.instance.GetObjectForType("Wingman_" + WingmanType.SUPERCLONE, false,
                transform.position,
                Quaternion.identity);
            wingmanClone.name = "Wingman_" + (playerIndex + manager.numPlayers * (5 + i));

            wingmanClone.GetComponent<WingmanSuperClone>()
                .Initialize(playerIndex + manager.numPlayers * (5 + i), WingmanType.SUPERCLONE, Speed, Damage);

            wingmanClone.GetComponent<WingmanSuperClone>().SetWeapon(myWeapons[1]);

            myClones[i] = wingmanClone.GetComponent<WingmanSuperClone>();

            // The clones use the same child paths as the plane for their shot spawns, including
            // the MAVERICK wing paths.
            myClones[i].weapon.shotSpawn[0] = wingmanClone.transform.Find("Plane/Weapon/Front_Slot");
            myClones[i].weapon.shotSpawn[1] = wingmanClone.transform.Find("Plane/Weapon/Back_Slot");
            if (skin.GetPlaneType() == PlaneType.MAVERICK)
            {
                myClones[i].weapon.shotSpawn[2] = wingmanClone.transform.Find("Plane/maverick/maverick/Wing_L_/Rear_Slot_L");
                myClones[i].weapon.shotSpawn[3] =
                    wingmanClone.transform.Find("Plane/maverick/maverick/Wing_R_/Rear_Slot_R");
            }
            else
            {
                myClones[i].weapon.shotSpawn[2] = wingmanClone.transform.Find("Plane/Weapon/Rear_Slot_L");
                myClones[i].weapon.shotSpawn[3] = wingmanClone.transform.Find("Plane/Weapon/Rear_Slot_R");
            }
        }

        // EndSpecial is started right away, but while a clone lives, Update keeps setting
        // isSpecialActive for HINA.
        StartCoroutine(EndSpecial());
    }

    /// <summary>
    /// Drops a mine at the plane if one is available, and schedules that mine's refill.
    /// </summary>
    public void SpawnMine()
    {
        if (GameController.airMines && mineCount >= 1)
        {
            var mine = ObjectPool.instance.GetObjectForType(minesPrefab, false, transform.position,
                transform.rotation);
            mine.GetComponent<Mine>().Init(true);
            mineCount--;

            StartCoroutine(MineCooldown());
        }
    }

    /// <summary>
    /// Returns one mine after mineCooldownTime, never above maxMines.
    /// </summary>
    public IEnumerator MineCooldown()
    {
        yield return new WaitForSeconds(mineCooldownTime);

        mineCount++;
        mineCount = Mathf.Clamp(mineCount, 0, maxMines);

        yield return 1;
    }

    /// <summary>
    /// Shows the flare, then after flareExplosionDelay checks a sphere of radius flareAOE behind
    /// the plane. Each enemy missile in it is destroyed with flarePercent chance: 50 passes 51 of
    /// 101 rolls.
    /// </summary>
    public IEnumerator SpawnFlare()
    {
        if (canFlare)
        {
            canFlare = false;
            flarePrefab.SetActive(true);
            yield return new WaitForSeconds(flareExplosionDelay);

            // The sphere is centred flareDistanceBehind units behind the plane, as it is
            // positioned when the delay ends.
            var colls = Physics.OverlapSphere(transform.position - transform.forward * flareDistanceBehind, flareAOE);
            foreach (var coll in colls)
            {
                if (coll.CompareTag("EnemyMissile"))
                {
                    int rand = Random.Range(0, 101);

                    if (rand <= flarePercent) coll.GetComponent<EnemyMissile>().DealDamage();
                }
            }

            StartCoroutine(DisableFlare());
        }
    }

    /// <summary>
    /// Hides the flare after 3 s and reopens canFlare flareCooldown seconds later.
    /// </summary>
    public IEnumerator DisableFlare()
    {
        yield return new WaitForSeconds(3f);
        flarePrefab.SetActive(false);
        yield return new WaitForSeconds(flareCooldown);
        canFlare = true;
    }

    /// <summary>
    /// Fires a hook from the pool toward the closest enemy found within 180, or straight ahead
    /// without one. Each hook used returns after hookCooldown.
    /// </summary>
    public void UseHook()
    {
        if (hookCount >= 1)
        {
            var hook = ObjectPool.instance.GetObjectForType("PAPER_PlayerHook", false, transform.position,
                transform.rotation);
            var target = Global.FindClosestEnemyInView(gameObject, 180);

            if (target != null)
            {
                var fromTarget = hook.transform.position - target.transform.position;
                // Faces the hook from its own position toward the target.
                hook.transform.rotation = Quaternion.LookRotation(-fromTarget);
            }

            hook.GetComponent<Hook>()
                .Init(playerIndex, 0, 0, 0, WeaponType.NONE, hookSpeed, 0, 0, 0, 5, 1, null);

            hookCount--;

            StartCoroutine(HookCooldown());
        }
    }

    /// <summary>
    /// Returns one hook, capped at maxHooks.
    /// </summary>
    public IEnumerator HookCooldown()
    {
        yield return new WaitForSeconds(hookCooldown);

        hookCount++;
        hookCount = Mathf.Clamp(hookCount, 0, maxHooks);

        yield return 1;
    }

    /// <summary>
    /// Starts afterburners: camera and sound cues, particle emission on, MAVERICK wing trails
    /// shown, and _speed raised by about 50. ReturnToNormalSpeed reverses it after afterburnerTime.
    /// afterburnersActive blocks overlapping boosts.
    /// </summary>
    public void UseAfterBurners()
    {
        if (!afterburnersActive)
        {
            // Playing "Empty" first restarts the afterburner animation even if it was already
            // showing.
            manager.cam.GetComponent<Animator>().Play("Empty");
            manager.cam.GetComponent<Animator>().Play("AfterBurners");
            AudioManager.PlayClipByName("Afterburners",
                SoundManager.GetVolumeSFX());

            var particles = afterburners.GetComponentsInChildren<ParticleSystem>();
            foreach (var particle in particles)
            {
                var em = particle.emission;
                em.enabled = true;
                particle.Play();
            }

            if (skin.GetPlaneType() == PlaneType.MAVERICK)
            {
                afParticlesMavL.SetActive(true);
                afParticlesMavR.SetActive(true);
            }

            // This loop has no yield, so the whole rise to just past start + 49 happens inside
            // this call. Ending it needs Time.deltaTime * accelerationSmooth above zero.
            var startSpeed = _speed;
            while (_speed < startSpeed + 49f)
                _speed = Mathf.Lerp(_speed, startSpeed + 50, Time.deltaTime * accelerationSmooth);

            afterburnersActive = true;
            StartCoroutine(ReturnToNormalSpeed());
            Debug.Log("Boost");
        }
    }

    /// <summary>
    /// After afterburnerTime, stops the particles and eases _speed back down by about 50, frame by
    /// frame at afterBurnerEase, before afterburners may be used again.
    /// </summary>
    public IEnumerator ReturnToNormalSpeed()
    {
        yield return new WaitForSeconds(afterburnerTime);

        var particles = afterburners.GetComponentsInChildren<ParticleSystem>();
        foreach (var particle in particles)
        {
            var em = particle.emission;
            em.enabled = false;
            particle.Stop();
        }

        // The drop is measured from the speed at this moment, so other changes during the boost
        // carry over.
        var startSpeed = _speed;
        while (_speed > startSpeed - 49f)
        {
            _speed = Mathf.Lerp(_speed, startSpeed - 50, Time.deltaTime * afterBurnerEase);
            yield return new WaitForEndOfFrame();
        }

        StartCoroutine(CooldownAfterburners());
    }

    /// <summary>
    /// Hides the MAVERICK trails and re-allows afterburners on the next frame.
    /// </summary>
    public IEnumerator CooldownAfterburners()
    {
        if (skin.GetPlaneType() == PlaneType.MAVERICK)
        {
            afParticlesMavL.SetActive(false);
            afParticlesMavR.SetActive(false);
        }

        yield return new WaitForEndOfFrame();

        afterburnersActive = false;
        yield return 0;
    }

    /// <summary>
    /// Sets the six base stats from the loadout or the preset. Each is a percentage of the
    /// collection default, except Damage, which is taken raw: defaultSpeed 20 with a loadout speed
    /// of 150 gives 30. Boost time is then derived from Tech.
    /// </summary>
    private void SetPlaneBaseStats()
    {
        if (lc != null)
        {
            PlaneStats loadoutToUse;
            if (!PlayerManager.Instance.tagTeamActive)
                loadoutToUse = lc.objectiveLoadout;
            else
                loadoutToUse = lc.tagTeamObjectiveLoadout[(int) Mathf.Clamp01(PlayerManager.Instance.numTimesRespawned - 1)];

            // A negative loadout value means "not set by the objective" and falls back to the
            // preset.
            if (loadoutToUse.speed >= 0)
                Speed = PlaneCollection.i.defaultSpeed * (loadoutToUse.speed / 100f);
            else
                Speed = PlaneCollection.i.defaultSpeed *
                        (PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].speed / 100f);

            if (loadoutToUse.armor >= 0)
                Armor = PlaneCollection.i.defaultArmor * (loadoutToUse.armor / 100f);
            else
                Armor = PlaneCollection.i.defaultArmor *
                        (PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].armor / 100f);

            if (loadoutToUse.damage >= 0)
                Damage = loadoutToUse.damage;
            else
                Damage = PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].damage;

            if (loadoutToUse.tech >= 0)
                Tech = PlaneCollection.i.defaultTech * (loadoutToUse.tech / 100f);
            else
                Tech = PlaneCollection.i.defaultTech *
                       (PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].tech / 100f);

            if (loadoutToUse.special >= 0)
                Special = PlaneCollection.i.defaultSpecial * (loadoutToUse.special / 100f);
            else
                Special = PlaneCollection.i.defaultSpecial *
                          (PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].special / 100f);

            if (loadoutToUse.wings >= 0)
                Wings = PlaneCollection.i.defaultWings * (loadoutToUse.wings / 100f);
            else
                Wings = PlaneCollection.i.defaultWings *
                        (PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].wings / 100f);
        }
        else
        {
            Speed = PlaneCollection.i.defaultSpeed *
                    (PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].speed / 100f);
            Armor = PlaneCollection.i.defaultArmor *
                    (PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].armor / 100f);
            Damage = PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].damage;
            Tech = PlaneCollection.i.defaultTech *
                   (PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].tech / 100f);
            Special = PlaneCollection.i.defaultSpecial *
                      (PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].special / 100f);
            Wings = PlaneCollection.i.defaultWings *
                    (PlaneCollection.i.stats[SaveDataManager.i.save.selectedPreset].wings / 100f);
        }

        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers
            .AUTO_SPECIAL))
        {
            // AUTO_SPECIAL objectives set how long every timed special lasts.
            specialTime = ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().specialDuration;
        }

        // Uses Tech as it stands here, before Start applies MAXTECH: Tech 30 with accelModifer 0.1
        // allows 3 s of boost.
        maxAccelTime = Tech * accelModifer;
    }

    /// <summary>
    /// Applies the passive effect of each slotted upgrade to stats or GameController flags, then
    /// sets the slot icons. The third icon is set only when slot 2 holds an upgrade.
    /// </summary>
    private void SetUpgradeStats()
    {
        for (int i = 0; i < slottedUpgrades.Length; i++)
        {
            switch (slottedUpgrades[i].type)
            {
                case UpgradeType.STEALTHBODY:
                    GameController.enemyMobility = 0.75f;
                    GameController.enemyRateOfFireMod -= 25f;
                    GameController.stealthBody = true;
                    break;
                case UpgradeType.MAXTECH:
                    maximumTech = 20f;
                    break;
                case UpgradeType.MAXSPEED:
                    maximumSpeed = 20;
                    break;
                case UpgradeType.MAXSPECIAL:
                    maximumSpecial = 20;
                    break;
                case UpgradeType.MAXPOWER:
                    maximumDamage = 20;
                    break;
                case UpgradeType.MAXARMOR:
                    maximumHealth = 20;
                    // MAXARMOR raises Armor, so health is refilled to the new maximum.
                    curHealth = Armor;
                    break;
                case UpgradeType.MAXWINGS:
                    maximumWing = 20;
                    break;
                case UpgradeType.MAGNETICFIELD:
                    GameController.dodgeChance = ContentManager.i.loadedData.magneticFieldDodgeChance;
                    break;
                case UpgradeType.IFF:
                    // IFF allows three wingmen. The array is replaced here, before Start spawns
                    // any wingman.
                    totalWingmen = 3;

                    myWingmen = new Wingman[totalWingmen];
                    break;
            }
        }

        manager.hud.slot1Upg.sprite = SpriteManager.i.upgradeIcons[(int) slottedUpgrades[0].type];

        manager.hud.slot2Upg.sprite = SpriteManager.i.upgradeIcons[(int) slottedUpgrades[1].type];

        if (slottedUpgrades.Length == 3 && slottedUpgrades[2].type != UpgradeType.NONE)
            manager.hud.slot3Upg.sprite = SpriteManager.i.upgradeIcons[(int) slottedUpgrades[2].type];
    }

    /// <summary>
    /// Every timeBetweenDecrease seconds, cuts each base stat by the objective percentage,
    /// compounding: 10% takes _speed 30 to 27, then 24.3. Health is clamped and weapon damage
    /// refreshed.
    /// </summary>
    private IEnumerator DecreaseStats()
    {
        yield return new WaitForSeconds(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().timeBetweenDecrease);

        if (hasControl)
        {
            _speed = _speed -
                    ((_speed) * ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().percentToDecreaseStats / 100f);
            _health -= ((_health) * ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().percentToDecreaseStats / 100f);
            _damage -= ((_damage) * ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().percentToDecreaseStats / 100f);
            _healthRegen -= ((_healthRegen) * ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().percentToDecreaseStats / 100f);
            _specRegen -= ((_specRegen) * ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().percentToDecreaseStats / 100f);
            _wings -= ((_wings) * ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().percentToDecreaseStats / 100f);

            Global.CreateStringPopup(transform, "-" + ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().percentToDecreaseStats +
                                                "%");

            // Keeps current health inside the shrunken maximum.
            if (curHealth >= Armor) curHealth = Armor;


            // Includes the bomb slot; lasers are removed so none keeps the previous damage.
            foreach (var weapon in myWeapons)
            {
                weapon.damagePct = Damage / 100f;
                weapon.DeleteLasers();
            }
        }

        StartCoroutine(DecreaseStats());
    }

    /// <summary>
    /// Adds each pilot skill's statValue to its matching field or GameController static. Repeated
    /// skills stack, and skills without a case have no effect here.
    /// </summary>
    private void SetPilotSkillBasedStats()
    {
        for (int j = 0; j < myPilot.skills.Length; j++)
            switch (myPilot.skills[j].skill)
            {
                case PilotSkills.WEAPONMASTERY:
                    damageMod += myPilot.skills[j].statValue;
                    break;
                case PilotSkills.QUICKSHOT:
                    rateOfFireMod += myPilot.skills[j].statValue;
                    break;
                case PilotSkills.WEAPONRYREVOLT:
                    extraDamagePoints += myPilot.skills[j].statValue;
                    break;
                case PilotSkills.AIRTACTICS:
                    GameController.screenVision += myPilot.skills[j].statValue;
                    break;
                case PilotSkills.AIRSUPREMACY:
                    GameController.critChanceMod += myPilot.skills[j].statValue;
                    break;
                case PilotSkills.AIRPLANNING:
                    extraUpgradeChance += myPilot.skills[j].statValue;
                    break;
                case PilotSkills.HACKER:
                    GameController.enemyRateOfFireMod += myPilot.skills[j].statValue;
                    break;
                case PilotSkills.INTERNALSABOTAGE:
                    GameController.enemyHealthMod += myPilot.skills[j].statValue;
                    break;
                case PilotSkills.VIRUS:
                    GameController.enemyShotSkipMod += myPilot.skills[j].statValue;
                    break;
                case PilotSkills.LIGHTWEIGHTBODY:
                    speedMod += myPilot.skills[j].statValue;
                    break;
                case PilotSkills.SPEEDMASTER:
                    wingsBonus += myPilot.skills[j].statValue;
                    break;
                case PilotSkills.TACTICALRETREAT:
                    extraSpeedPoints += myPilot.skills[j].statValue;
                    break;
                case PilotSkills.WINGMANTRAINING:
                    wingmanHealthMod += myPilot.skills[j].statValue;
                    break;
                case PilotSkills.TEAMSURVIVAL:
                    GameController.wingmanRegenMod += myPilot.skills[j].statValue;
                    break;
                case PilotSkills.WINGMANLOYALTY:
                    wingmanChance -= myPilot.skills[j].statValue;
                    break;
                case PilotSkills.LASTRESORT:
                    shieldChance += myPilot.skills[j].statValue;
                    break;
                case PilotSkills.SURVIVALINSITNCT:
                    damageReduction += myPilot.skills[j].statValue;
                    break;
                case PilotSkills.IRONSKIN:
                    healthMod += myPilot.skills[j].statValue;
                    break;
            }
    }

    /// <summary>
    /// Tries a guaranteed spawn every wingmanChance seconds, for the plane's lifetime. It only
    /// succeeds while a slot is free.
    /// </summary>
    private IEnumerator RandomWingmanSpawn()
    {
        while (true)
        {
            yield return new WaitForSeconds(wingmanChance);
            SpawnWingman(100, (WingmanType) Random.Range(0, 3));
            Debug.Log("TriedToSpawnWingman");
        }
    }

    
    /// <summary>
    /// Levels the plane to yaw only, then pushes it backward at forcePoint as an instant velocity
    /// change.
    /// </summary>
    public void ForceAtPos(float magnitude, Transform forcePoint)
    {
        transform.rotation = Quaternion.Euler(0f, transform.rotation.eulerAngles.y, 0f);
        GetComponent<Rigidbody>().AddForceAtPosition(-transform.forward * magnitude, forcePoint.position, ForceMode.VelocityChange);
    }

    /// <summary>
    /// Spins the plane left or right with equal odds.
    /// </summary>
    public void SidewaysForce(float magnitude)
    {
        var i = UnityEngine.Random.Range(0, 2);
        if (i == 1)
            magnitude = -magnitude;

        GetComponent<Rigidbody>().AddRelativeTorque(transform.up * magnitude * Time.deltaTime, ForceMode.Impulse);
    }

    void Thrust(float t)
    {
        thrust = Mathf.Clamp(t, -1.0f, 1.0f);
    }

    void Turn(float t)
    {
        turn = Mathf.Clamp(t, -1.0f, 1.0f) * turnSpeed;
    }

    /// <summary>
    /// Force-based movement for gravitationalPilot. Throttle becomes forward or backward thrust,
    /// and drag depends on speed. The mouse or stick sets turn torque, with banking from yaw rate.
    /// Height is pulled toward GameController.yValue and speed is capped.
    /// </summary>
    public void HandleLowGravityInput()
    {
        //base model child
        model.GetComponent<Rigidbody>().isKinematic = true;
        
        // During a roll, no thrust, turning or banking is applied.
        if (inBarrelRoll) return;

        thrust = throttle;
        theThrust = thrust;

        turn = moveVector.x * turnSpeed;

        // Forward and reverse use different thrust scales: throttle 0.5 with forwardThrust 5000
        // gives 2500.
        if (thrust > 0)
        {
            theThrust *= forwardThrust;
        }
        else
        {
            theThrust *= backwardThrust;
        }

        // Coasting uses superDrag. Under thrust, speed above sqrt(25) = 5 uses fastDrag, and
        // slower speed uses slowDrag.
        if (Mathf.Abs(thrust) > 0.01f)
        {
            if (GetComponent<Rigidbody>().velocity.sqrMagnitude > sqrdSpeedThresholdForDrag)
            {
                GetComponent<Rigidbody>().drag = fastDrag;
            }
            else
            {
                GetComponent<Rigidbody>().drag = slowDrag;
            }
        }
        else
        {
            GetComponent<Rigidbody>().drag = superDrag;
        }

        // Cursor steering turns toward the point under the mouse on the Ground layer; the point's
        // local x sets the turn direction and strength.
        if (IsInBounds() && isMouse && canMouse)
        {
            Ray cameraRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit cameraRayHit;
            var mouseDir = Vector3.zero;
            if (Physics.Raycast(cameraRay, out cameraRayHit, camRayLength, floorMask))
            {
                mouseDir = cameraRayHit.point - transform.position;
                mouseDir.y = 0;
            }

            var pointToLookAt = transform.InverseTransformPoint(transform.position + mouseDir);

            if (!isFlipping)
            {
                if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(
                        Conditions.GameplayModifiers.DISABLED_TURNING))
                {
                    // DISABLED_TURNING clamps the turn to one side. With left turning disabled,
                    // only values from 0 to 1 remain.
                    float modifier;
                    if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().isLeftTurnDisabled)
                    {
                        modifier = pointToLookAt.x;
                        modifier = Mathf.Clamp(modifier, 0, 1);
                    }
                    else
                    {
                        modifier = pointToLookAt.x;
                        modifier = Mathf.Clamp(modifier, -1, 0);
                    }

                    turn = modifier * turnSpeed;
                }
                else if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(
                             Conditions.GameplayModifiers.INVERT_CONTROLS))
                {
                    turn = pointToLookAt.x * turnSpeed;
                    turn *= invertedFactor;
                }
                else
                {
                    turn = pointToLookAt.x * turnSpeed;
                }
            }
        }
        else if (!canMouse && IsInBounds() && !isFlipping)
        {
            if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers
                    .DISABLED_TURNING))
            {
                float modifier;
                if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().isLeftTurnDisabled)
                {
                    modifier = moveVector.x;
                    modifier = Mathf.Clamp(modifier, 0, 1);
                }
                else
                {
                    modifier = moveVector.x;
                    modifier = Mathf.Clamp(modifier, -1, 0);
                }

                turn = modifier * turnSpeed;
            }
            else if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers
                         .INVERT_CONTROLS))
            {
                turn = moveVector.x * turnSpeed;
                turn *= invertedFactor;
            }
            else
            {
                turn = moveVector.x * turnSpeed;
            }
        }

        // Bank follows the current yaw rate, easing a bankSpeed fraction of the way each step, and
        // pitch is zeroed.
        var currentBank = GetComponent<Rigidbody>().angularVelocity.y * bankAmount;
        bank = Mathf.Lerp(bank, currentBank, bankSpeed);
        var currentRot = transform.rotation.eulerAngles;
        currentRot *= Mathf.Deg2Rad;
        currentRot.z = transform.rotation.z;
        currentRot += bankAxis * bank;
        currentRot.x = 0f;
        currentRot *= Mathf.Rad2Deg;

        transform.rotation = Quaternion.Euler(currentRot);

        if (Mathf.Abs(turn) > 0.01f)
        {
            if (GetComponent<Rigidbody>().angularVelocity.sqrMagnitude > sqrdAngularSpeedThresholdForDrag)
            {
                GetComponent<Rigidbody>().angularDrag = fastADrag;
            }
            else
            {
                GetComponent<Rigidbody>().angularDrag = slowADrag;
            }
        }
        else
        {
            GetComponent<Rigidbody>().angularDrag = superADrag;
        }

        // hoverHeightStrictness is the Lerp fraction: 1 snaps to yValue and 0.5 halves the height
        // gap each step.
        transform.position = Vector3.Lerp(transform.position,
            new Vector3(transform.position.x, GameController.yValue, transform.position.z),
            hoverHeightStrictness);

        if (!IsInBounds())
        {
            var twodirection = new Vector3(0, GetComponent<Rigidbody>().position.y, 0) - transform.position;
            var maxRadiansDelta = 10 * Time.deltaTime;
            var newDirection = Vector3.RotateTowards(transform.forward, twodirection, maxRadiansDelta, 0);
            transform.rotation = Quaternion.LookRotation(newDirection);
            GetComponent<Rigidbody>().AddRelativeForce(forwardDirection * (forwardThrust * 2f) * Time.deltaTime);
        }
        else
        {
            // Turn torque and thrust are scaled by the step time.
            GetComponent<Rigidbody>().AddRelativeTorque(Vector3.up * turn * Time.deltaTime);
            GetComponent<Rigidbody>().AddRelativeForce(forwardDirection * theThrust * Time.deltaTime);
            
            // Over maxThrust, the velocity is rescaled to length 50 in the same direction.
            if (GetComponent<Rigidbody>().velocity.magnitude > maxThrust)
            {
                GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.normalized * 50;
            }
        }

        // Frozen planes are held still; otherwise strafe adds a sideways force of 100 per unit of
        // strafeVal.
        if (frozen)
            GetComponent<Rigidbody>().velocity = Vector3.zero;
        else
            GetComponent<Rigidbody>().AddRelativeForce(new Vector3(100f * strafeVal, 0f, 0f));
    }

    /// <summary>
    /// Primary fire for one step. Heat builds while firing, and reaching stats.overheatTime locks
    /// the gun. When not firing, lasers are removed, missiles may regenerate and heat cools.
    /// DISABLE_WEAPON_OVERHEAT clears heat afterwards, and the HUD is refreshed last.
    /// </summary>
    public void HandleWeaponFire()
    {
        if (fire && !myWeapons[1].isOverheated)
        {
            // During ROB or SIL specials, heat stays at zero and missile ammo is refilled, so the
            // gun never locks.
            if ((myPilot.pilot == Characters.ROB || myPilot.pilot == Characters.SIL) && isSpecialActive)
            {
                myWeapons[1].overheatTimer = 0;
                if (myWeapons[1].type == WeaponType.MISSILE)
                    myWeapons[1].ammoCount = (int) myWeapons[1].stats.overheatTime;
            }
            // whirlfire does not build up overheat
            else if (selectedWeapon != 10)
                myWeapons[1].overheatTimer += Time.deltaTime;

            // The gun locks once heat reaches the limit, and it stays locked until the heat cools
            // back to zero.
            if (myWeapons[1].overheatTimer >= myWeapons[1].stats.overheatTime)
            {
                myWeapons[1].isOverheated = true;

                // A first overheat can start the matching tutorial step, once.
                if (TutorialManager.Instance.tutorial.Count > TutorialManager.Instance.messageIndex && TutorialManager.Instance.tutorial[
                        TutorialManager.Instance.messageIndex]
                    .startingTrigger == TutorialStartTriggers.WEAPONOVERHEATED && !TutorialManager.Instance.tutorial[
                        TutorialManager.Instance.messageIndex]
                    .hasSpoken)
                {
                    PlayerManager.Instance.menuManager.ShowMenu(TutorialManager.Instance);
                    TutorialManager.Instance.tutorial[TutorialManager.Instance.messageIndex].hasSpoken = true;
                    TutorialManager.Instance.StartNextMessage();
                }
            }

            // isShooting also pauses health regeneration in HealPlayer.
            isShooting = true;
            combatTime += Time.deltaTime;
            fireWhileOverheated = false;
            FireWeapon();
        }
        else
        {
            fireWhileOverheated = false;
            isShooting = false;
            myWeapons[1].DeleteLasers();
            for (var i = 0; i < robsWeapons.Length; i++) robsWeapons[i].DeleteLasers();

            // Empty missiles refill on their own, unless AMMO_LIMIT is on; the flag prevents a
            // second refill starting.
            if (myWeapons[1].type == WeaponType.MISSILE)
                if (myWeapons[1].ammoCount <= 0 && !primaryMissilesRegenerating && !ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().
                    hasGameplayModifier(Conditions.GameplayModifiers
                        .AMMO_LIMIT)) StartCoroutine(RegenerateMissiles(1));

            // Cools at overheatTime / cooldownTime per second plus a Tech term. With 3 and 6, a
            // 0.02 s step and Tech 100 at 0.1, each step removes 0.01 + 0.001.
            if (myWeapons[1].overheatTimer > 0)
                myWeapons[1].overheatTimer -= Time.deltaTime *
                                              (myWeapons[1].stats.overheatTime / myWeapons[1].stats.cooldownTime) +
                                              Tech * (overheatedCooldownModifier / 10000f);

            // A gun stays locked until heat reaches zero.
            if (myWeapons[1].overheatTimer <= 0)
            {
                myWeapons[1].isOverheated = false;
                myWeapons[1].overheatTimer = 0;
            }

            foreach (var wingman in myWingmen)
                if (wingman != null)
                    if (wingman._type == WingmanType.COMBAT)
                        wingman.weapon.DeleteLasers();
        }

        // Clearing heat after the fire logic keeps the gun from staying locked under this
        // modifier.
        if(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.DISABLE_WEAPON_OVERHEAT))
        {
            myWeapons[1].overheatTimer = 0;
            myWeapons[1].isOverheated = false;
        }

        HandleWeaponHUD();
    }
    /// <summary>
    /// Shows the primary gun's heat on its type's HUD dials: full heat plus a cooling gauge while
    /// locked, or the current heat while usable. Missile dials are handled by Update and
    /// RegenerateMissiles instead.
    /// </summary>
    public void HandleWeaponHUD()
    {
        if (myWeapons[1].isOverheated)
        {
            if (myWeapons[1].type == WeaponType.BULLET)
            {
                if (!PlayerManager.Instance.hud.InGamePopups[5].activeInHierarchy)
                    PlayerManager.Instance.hud.InGamePopups[5].SetActive(true);

                manager.hud.overheatDials[0].fillAmount = 1;
                manager.hud.cooldownDials[0].fillAmount = myWeapons[1].overheatTimer / myWeapons[1].stats.overheatTime;
            }

            if (myWeapons[1].type == WeaponType.ENERGY)
            {
                if (!PlayerManager.Instance.hud.InGamePopups[6].activeInHierarchy)
                    PlayerManager.Instance.hud.InGamePopups[6].SetActive(true);

                manager.hud.overheatDials[2].fillAmount = 1;
                manager.hud.cooldownDials[2].fillAmount = myWeapons[1].overheatTimer / myWeapons[1].stats.overheatTime;
            }
        }
        else
        {
            if (myWeapons[1].type == WeaponType.BULLET)
            {
                if (PlayerManager.Instance.hud.InGamePopups[5].activeInHierarchy)
                    PlayerManager.Instance.hud.InGamePopups[5].SetActive(false);

                manager.hud.overheatDials[0].fillAmount = myWeapons[1].overheatTimer / myWeapons[1].stats.overheatTime;
                manager.hud.cooldownDials[0].fillAmount = 0;
            }

            if (myWeapons[1].type == WeaponType.ENERGY)
            {
                if (PlayerManager.Instance.hud.InGamePopups[6].activeInHierarchy)
                    PlayerManager.Instance.hud.InGamePopups[6].SetActive(false);

                manager.hud.overheatDials[2].fillAmount = myWeapons[1].overheatTimer / myWeapons[1].stats.overheatTime;
                manager.hud.cooldownDials[2].fillAmount = 0;
            }
        }
    }

    /// <summary>
    /// Second-gun counterpart of HandleWeaponFire, driven by secondFire. Its cooling has no Tech
    /// term, and secondFire is cleared at the end of every call.
    /// </summary>
    public void HandleSecondaryWeaponFire()
    {
        if (!myWeapons[2].isOverheated && secondFire)
        {
            if ((myPilot.pilot == Characters.ROB || myPilot.pilot == Characters.SIL) && isSpecialActive)
            {
                myWeapons[2].overheatTimer = 0;
                if (myWeapons[2].type == WeaponType.MISSILE)
                    myWeapons[2].ammoCount = (int) myWeapons[2].stats.overheatTime;
            }
            // whirlfire does not build up overheat
            else if (secondarySelectedWeapon != 10)
                myWeapons[2].overheatTimer += Time.deltaTime;

            if (myWeapons[2].overheatTimer >= myWeapons[2].stats.overheatTime)
            {
                myWeapons[2].isOverheated = true;
            }

            fireWhileOverheated = false;
            isShooting = true;
            combatTime += Time.deltaTime;
            FireSecondaryWeapon();
        }
        else
        {
            fireWhileOverheated = false;
            isShooting = false;
            myWeapons[2].DeleteLasers();
            myWeapons[2].DeleteLasers();
            for (var i = 0; i < robsWeapons.Length; i++) robsWeapons[i].DeleteLasers();

            if (myWeapons[2].type == WeaponType.MISSILE)
                if (myWeapons[2].ammoCount <= 0 && !secondaryMissilesRegenerating && !ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().
                    hasGameplayModifier(Conditions.GameplayModifiers
                        .AMMO_LIMIT)) StartCoroutine(RegenerateMissiles(2));

            // Cools at overheatTime / cooldownTime per second, with no Tech bonus.
            if (myWeapons[2].overheatTimer > 0)
                myWeapons[2].overheatTimer -= Time.deltaTime *
                                              (myWeapons[2].stats.overheatTime / myWeapons[2].stats.cooldownTime);

            if (myWeapons[2].overheatTimer <= 0)
            {
                myWeapons[2].isOverheated = false;
                myWeapons[2].overheatTimer = 0;
            }
        }
        
        if(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.DISABLE_WEAPON_OVERHEAT))
        {
            myWeapons[2].overheatTimer = 0;
            myWeapons[2].isOverheated = false;
        }

        HandleSecondWeaponHUD();
        // Cleared each step, so the second gun fires only on steps where a DUALWEAPONRY slot set
        // it.
        secondFire = false;
    }
    /// <summary>
    /// Second-gun version of HandleWeaponHUD, using dials 3 and 5.
    /// </summary>
    public void HandleSecondWeaponHUD()
    {
        if (myWeapons[2].isOverheated)
        {
            if (myWeapons[2].type == WeaponType.BULLET)
            {
                if (!PlayerManager.Instance.hud.InGamePopups[5].activeInHierarchy)
                    PlayerManager.Instance.hud.InGamePopups[5].SetActive(true);

                manager.hud.overheatDials[3].fillAmount = 1;
                manager.hud.cooldownDials[3].fillAmount = myWeapons[2].overheatTimer / myWeapons[2].stats.overheatTime;
            }

            if (myWeapons[2].type == WeaponType.ENERGY)
            {
                if (!PlayerManager.Instance.hud.InGamePopups[6].activeInHierarchy)
                    PlayerManager.Instance.hud.InGamePopups[6].SetActive(true);

                manager.hud.overheatDials[5].fillAmount = 1;
                manager.hud.cooldownDials[5].fillAmount = myWeapons[2].overheatTimer / myWeapons[2].stats.overheatTime;
            }
        }
        else
        {
            if (myWeapons[2].type == WeaponType.BULLET)
            {
                if (PlayerManager.Instance.hud.InGamePopups[5].activeInHierarchy)
                    PlayerManager.Instance.hud.InGamePopups[5].SetActive(false);

                manager.hud.overheatDials[3].fillAmount = myWeapons[2].overheatTimer / myWeapons[2].stats.overheatTime;
                manager.hud.cooldownDials[3].fillAmount = 0;
            }

            if (myWeapons[2].type == WeaponType.ENERGY)
            {
                if (PlayerManager.Instance.hud.InGamePopups[6].activeInHierarchy)
                    PlayerManager.Instance.hud.InGamePopups[6].SetActive(false);

                manager.hud.overheatDials[5].fillAmount = myWeapons[2].overheatTimer / myWeapons[2].stats.overheatTime;
                manager.hud.cooldownDials[5].fillAmount = 0;
            }
        }
    }

    /// <summary>
    /// Eases throttle toward the target for the current state: boosting, braking or cruising. It
    /// tracks boost time, toggles boost effects and sound once per state change, and moves the
    /// camera target. An overheated non-missile gun caps throttle afterwards.
    /// </summary>
    public void HandleThrottle()
    {
        // DISABLE_THROTTLE pins throttle to the objective threshold and skips the rest, including
        // the boost meter.
        if(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.DISABLE_THROTTLE))
        {
            throttle = ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().throttleThreshold;
            return;
        }
        
        // Without control, throttle is full and the camera pulls back.
        if (!hasControl)
        {
            throttle = 1f;
            cameraTarget.transform.localPosition = new Vector3(cameraTarget.transform.localPosition.x,
                cameraTarget.transform.localPosition.y, Mathf.Lerp(cameraTarget.transform.localPosition.z, 10,
                    Time.deltaTime * accelerationSmooth * (throttle + 1)));
            return;
        }

        // Boosting needs the button, remaining boost time, and no boost lockout.
        if (accelerating && maxAccelTime > currentThrottleTime && !acelOverheat)
        {
            currentThrottleTime += Time.deltaTime;
            // Effects and sound start only on the change into boosting, not every step.
            if (!acelEffectsOn)
            {
                acelEffectsOn = true;

                var particles = accelerationParticles.GetComponentsInChildren<ParticleSystem>();
                foreach (var particle in particles)
                {
                    var em = particle.emission;
                    em.enabled = true;
                    particle.Simulate(1f);
                    particle.Play();
                }

                if (skin.GetPlaneType() == PlaneType.MAVERICK)
                {
                    var em = abParticlesMavL.GetComponent<ParticleSystem>().emission;
                    em.enabled = true;
                    em = abParticlesMavR.GetComponent<ParticleSystem>().emission;
                    em.enabled = true;
                }

                if (!isSpecialActive && !isDizzy)
                {
                    manager.cam.GetComponent<Animator>().Play("Empty");
                    manager.cam.GetComponent<Animator>().Play("Acelerate");
                    if (currentAccelSound == null)
                    {
                        var sound = Instantiate(acelSoundPrefab, transform.position, Quaternion.identity);
                        sound.transform.SetParent(gameObject.transform);
                        currentAccelSound = sound;
                        AudioManager.LoopClip(currentAccelSound.GetComponent<AudioSource>(), "Acceleration");
                    }
                    else
                    {
                        AudioManager.LoopClip(currentAccelSound.GetComponent<AudioSource>(), "Acceleration");
                    }
                }
            }
                // Firing a weapon with a throttle cap boosts only up to that cap.
                if (fire && myWeapons[1].stats.maxThrottleWhileShooting != 0)
                    throttle = Mathf.Lerp(throttle, myWeapons[1].stats.maxThrottleWhileShooting,
                        Time.deltaTime * accelerationSmooth);
                else
                    throttle = Mathf.Lerp(throttle, maxThrottle, Time.deltaTime * accelerationSmooth);
            
            // The camera target slides back to 10 units while boosting; the Lerp speeds up with
            // throttle.
            if (!GameController.gravitationalPilot)
                cameraTarget.transform.localPosition = new Vector3(cameraTarget.transform.localPosition.x,
                    cameraTarget.transform.localPosition.y, Mathf.Lerp(cameraTarget.transform.localPosition.z, 10,
                        Time.deltaTime * accelerationSmooth * (throttle + 1)));
        }
        else if (decellerating)
        {
            // Braking drains boost time at the step plus a Tech bonus: Tech 100 at modifier 0.1
            // adds 0.001 per step.
            currentThrottleTime -= Time.deltaTime + Tech * (throttleCooldownModifier / 10000f);
            if (acelEffectsOn)
            {
                acelEffectsOn = false;

                var particles = accelerationParticles.GetComponentsInChildren<ParticleSystem>();
                foreach (var particle in particles)
                {
                    var em = particle.emission;
                    em.enabled = false;
                }

                if (currentAccelSound != null)
                {
                    currentAccelSound.SetActive(false);
                    currentAccelSound = null;
                }

                if (skin.GetPlaneType() == PlaneType.MAVERICK)
                {
                    var em = abParticlesMavL.GetComponent<ParticleSystem>().emission;
                    em.enabled = false;
                    em = abParticlesMavR.GetComponent<ParticleSystem>().emission;
                    em.enabled = false;
                }
            }

            // With reverseTurbine or gravitationalPilot, braking can reach zero instead of
            // minThrottle.
            if (GameController.reverseTurbine || GameController.gravitationalPilot)
                throttle = Mathf.Lerp(throttle, 0f, Time.deltaTime * (decelerationSmooth * 1.25f));
            else
                throttle = Mathf.Lerp(throttle, minThrottle, Time.deltaTime * (decelerationSmooth * 1.25f));

            if (!GameController.gravitationalPilot)
            cameraTarget.transform.localPosition = new Vector3(cameraTarget.transform.localPosition.x,
                cameraTarget.transform.localPosition.y, Mathf.Lerp(cameraTarget.transform.localPosition.z, 3,
                    Time.deltaTime * accelerationSmooth * (throttle + 1)));
        }
        else
        {
            currentThrottleTime -= Time.deltaTime + Tech * (throttleCooldownModifier / 10000f);
            if (acelEffectsOn)
            {
                acelEffectsOn = false;

                var particles = accelerationParticles.GetComponentsInChildren<ParticleSystem>();
                foreach (var particle in particles)
                {
                    var em = particle.emission;
                    em.enabled = false;
                }

                if (skin.GetPlaneType() == PlaneType.MAVERICK)
                {
                    var em = abParticlesMavL.GetComponent<ParticleSystem>().emission;
                    em.enabled = false;
                    em = abParticlesMavR.GetComponent<ParticleSystem>().emission;
                    em.enabled = false;
                }

                if (currentAccelSound != null)
                {
                    currentAccelSound.SetActive(false);
                    currentAccelSound = null;
                }
            }
            
            // Cruising returns to basicThrottle, or to the weapon's cap while firing it.
            if (GameController.gravitationalPilot)
                throttle = Mathf.Lerp(throttle, minThrottle, Time.deltaTime * (decelerationSmooth * 1.25f));
            else if (fire && myWeapons[1].stats.maxThrottleWhileShooting != 0)
                throttle = Mathf.Lerp(throttle, myWeapons[1].stats.maxThrottleWhileShooting, Time.deltaTime * accelerationSmooth);
            else
                throttle = Mathf.Lerp(throttle, basicThrottle, Time.deltaTime * decelerationSmooth);

            // Without a special or dizziness, the cruise camera animation resets.
            if (!isSpecialActive && !isDizzy) manager.cam.GetComponent<Animator>().Play("Empty");

            if (!GameController.gravitationalPilot)
            cameraTarget.transform.localPosition = new Vector3(cameraTarget.transform.localPosition.x,
                cameraTarget.transform.localPosition.y, Mathf.Lerp(cameraTarget.transform.localPosition.z, 5,
                    Time.deltaTime * accelerationSmooth * (throttle + 1)));
        }

        // When full, the boost meter starts AcelCooldown, which locks boosting until the button is
        // released.
        currentThrottleTime = Mathf.Clamp(currentThrottleTime, 0f, maxAccelTime);

        if (maxAccelTime == currentThrottleTime) StartCoroutine(AcelCooldown());
        // Any overheated non-missile gun with a throttle cap pulls throttle down to that cap and
        // the camera in to 1.
        foreach (var w in myWeapons)
            if (w != myWeapons[0])
                if (w.isOverheated)
                    if (w.type != WeaponType.MISSILE)
                        if (throttle > w.stats.maxThrottleWhileOverheated)
                        {
                            if (acelEffectsOn)
                            {
                                acelEffectsOn = false;

                                var particles = accelerationParticles.GetComponentsInChildren<ParticleSystem>();
                                foreach (var particle in particles)
                                {
                                    var em = particle.emission;
                                    em.enabled = false;
                                }

                                if (currentAccelSound != null)
                                {
                                    currentAccelSound.SetActive(false);
                                    currentAccelSound = null;
                                }
                            }

                            throttle = Mathf.Lerp(throttle, w.stats.maxThrottleWhileOverheated,
                                Time.deltaTime * decelerationSmooth);
                            cameraTarget.transform.localPosition = new Vector3(cameraTarget.transform.localPosition.x,
                                cameraTarget.transform.localPosition.y, Mathf.Lerp(
                                    cameraTarget.transform.localPosition.z, 1,
                                    Time.deltaTime * accelerationSmooth * (throttle + 1)));
                        }
    }

    /// <summary>
    /// Holds the boost lockout each frame while accelerate stays pressed, and releases it when the
    /// button is let go.
    /// </summary>
    public IEnumerator AcelCooldown()
    {
        while (accelerating)
        {
            acelOverheat = true;
            yield return new WaitForEndOfFrame();
        }

        acelOverheat = false;
    }

    /// <summary>
    /// Keeps followers in step. Primary shot spawns turn to the smart-gun target or the model's
    /// rotation unless RANDOMIZE_AIM owns them. Each wingman and clone gets its formation point,
    /// heading, throttle and model tilt.
    /// </summary>
    public void UpdateOtherEntities()
    {
        if (!ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.RANDOMIZE_AIM))
            foreach (var shotspawn in myWeapons[1].shotSpawn)
            {
                if (GameController.smartGun)
                {
                    UpdateAim(shotspawn);
                }
                else
                {
                    if (!GameController.multiDirectionalGun)
                        shotspawn.rotation = model.transform.rotation;
                }
            }

        // Slot index and formation point index match, so wingmanSpawns needs an entry for every
        // wingman slot, and cloneSpawns for both clones.
        var wingmanIndex = 0;
        foreach (var wingman in myWingmen)
        {
            if (wingman != null)
            {
                wingman.targetPos = wingmanSpawns[wingmanIndex].transform;
                wingman.targetRot = transform.rotation;
                wingman.throttle = throttle;
                wingman.modelRot = model.transform.localRotation;
            }

            wingmanIndex++;
        }

        var cloneIndex = 0;
        foreach (var clone in myClones)
        {
            if (clone != null)
            {
                clone.targetPos = cloneSpawns[cloneIndex].transform;
                clone.targetRot = transform.rotation;
                clone.throttle = throttle;
                clone.modelRot = model.transform.localRotation;
            }

            cloneIndex++;
        }
    }

    /// <summary>
    /// Runs one-shot actions for this step: special, the three upgrade slots and the held item. It
    /// then handles the roll buttons. With steering, they make a sharp turn that builds dizziness;
    /// without it, they start a barrel roll.
    /// </summary>
    public void HandleOtherInput()
    {
        if (special)
        {
            // Counts a special use for tutorial progress.
            TutorialManager.Instance.specialUseTime += 10;
            FireSpecial();
        } 
        if (upgrade1) UseSlottedUpgrade(1);
        if (upgrade2) UseSlottedUpgrade(2);
        if (upgrade3) UseSlottedUpgrade(3);
        if (item) UsePowerUp();

        // Holding a roll button while steering turns harder by moveVector.x per step. It adds
        // twice the step to the dizzy counter, so at 0.02 s steps and dizzy time 3, about 75 steps
        // cause dizziness.
        if (rollLeft && !inBarrelRoll && !isDizzy)
        {
            if (moveVector.x != 0 && TutorialManager.Instance.canSharpTurn)
            {
                turnMod = moveVector.x;
                barrelRollCounter += Time.deltaTime * 2;
                TutorialManager.Instance.sharpTurnTime += Time.deltaTime;
            
                if (barrelRollCounter >= barrelRollDizzyTime)
                {
                    isDizzy = true;
                    barrelRollCounter = dizzyCooldownTime;
                    // Dizziness clears steering and aim at once, and the sharp turn ends.
                    moveVector.x = moveVector.y = aimVector.x = aimVector.y = 0;
                    turnMod = 0;
                    if (!isSpecialActive) manager.cam.GetComponent<Animator>().Play("Dizzy");
                }
                // A left sharp turn ends the method, so a held right button does not also count
                // this step.
                return;
            }
            else if (TutorialManager.Instance.canBarrelRoll)
                StartCoroutine(BarrelRollLeft());
            else
                turnMod = 0;
        }
        else
        {
            turnMod = 0;
        }

        // Mirror of the left roll handling, without the early return.
        if (rollRight && !inBarrelRoll && !isDizzy)
        {
            if (moveVector.x != 0 && TutorialManager.Instance.canSharpTurn)
            {
                turnMod = moveVector.x;
                barrelRollCounter += Time.deltaTime * 2;
                TutorialManager.Instance.sharpTurnTime += Time.deltaTime;

                if (barrelRollCounter >= barrelRollDizzyTime)
                {
                    isDizzy = true;
                    barrelRollCounter = dizzyCooldownTime;
                    moveVector.x = moveVector.y = aimVector.x = aimVector.y = 0;
                    turnMod = 0;
                    if (!isSpecialActive) manager.cam.GetComponent<Animator>().Play("Dizzy");
                }
            }
            else if (TutorialManager.Instance.canBarrelRoll)
                StartCoroutine(BarrelRollRight());
            else
                turnMod = 0;
        }
        else
        {
            turnMod = 0;
        }
    }

    /// <summary>
    /// Sets velocity from throttle, strafe and Speed. It steers toward the cursor or by stick/keys,
    /// and in multi-directional mode it also aims the shot spawns. The movement arguments arrive as
    /// zero and are rebuilt here.
    /// </summary>
    public void HandleControls(Vector3 movement, Vector3 strafeMovement)
    {
        if (!IsInBounds())
        {
            movement = (throttle + movementBonus) * transform.forward;
            strafeMovement = strafeVal * -transform.right;
            var twodirection = new Vector3(0, GetComponent<Rigidbody>().position.y, 0) - transform.position;
            var maxRadiansDelta = 10 * Time.deltaTime;
            var newDirection = Vector3.RotateTowards(transform.forward, twodirection, maxRadiansDelta, 0);
            transform.rotation = Quaternion.LookRotation(newDirection);
            GetComponent<Rigidbody>().velocity = movement * Speed + strafeMovement * (Speed / 4f);
            return;
        }

        // Without control, the plane flies straight at its current throttle.
        if (!hasControl)
        {
            movement = (throttle + movementBonus) * transform.forward;
            GetComponent<Rigidbody>().velocity = movement * Speed + strafeMovement * (Speed / 4f);
            return;
        }
        
        // Rolls and flips replay the last velocity, so the plane keeps its momentum.
        if (inBarrelRoll || isFlipping)
        {
            GetComponent<Rigidbody>().velocity = storedVelocity;
            return;
        }

        // Cursor steering: the plane turns toward the point under the mouse on the ground plane.
        if (isMouse && canMouse)
        {
            var cameraRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit cameraRayHit;
            var mouseDir = Vector3.zero;
            if (Physics.Raycast(cameraRay, out cameraRayHit, camRayLength, floorMask))
            {
                mouseDir = cameraRayHit.point - transform.position;
                mouseDir.y = 0;
            }

            if (!GameController.multiDirectionalGun)
            {
                var pointToLookAt = transform.InverseTransformPoint(transform.position + new Vector3(mouseDir.x, 0, mouseDir.z));

                // Sideways drift follows how far the cursor sits to the side, scaled by throttle.
                strafeVal = -pointToLookAt.x * throttle;

                movement = (throttle + movementBonus) * transform.forward;

                strafeVal += strafeVector.x;

                strafeVal = Mathf.Clamp(strafeVal, -1, 1);

                strafeMovement = strafeVal * -transform.right;

                // The target is the heading plus the offset to the cursor, so a cursor close to
                // the plane barely changes the heading.
                var target = (transform.forward + mouseDir);
                if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>()
                        .hasGameplayModifier(Conditions.GameplayModifiers.INVERT_CONTROLS))
                    target *= invertedFactor;

                // The turn limit is in radians per step: Wings 100, throttle 1, no strafe and a
                // 0.02 step give 100 * 1.1 * 0.02 * 0.6 = 1.32.
                var rotSmooth = (Wings) * throttle * (1.1f + Mathf.Abs(strafeVal)) * Time.deltaTime;
                rotSmooth *= mouseMaxSpeedRotation;

                // Firing a non-missile weapon scales turning by its handleModifier.
                if (fire && myWeapons[1].type != WeaponType.MISSILE)
                    rotSmooth *= myWeapons[1].stats.handleModifier;

                Vector3 newDirection;
                if (isDizzy)
                    newDirection = Vector3.RotateTowards(transform.forward, target, rotSmooth * 0.25f, 0);
                else
                    newDirection = Vector3.RotateTowards(transform.forward, target, rotSmooth, 0);

                transform.localRotation = Quaternion.LookRotation(newDirection);
            }
            else if (GameController.multiDirectionalGun)
            {
                // With the multi-directional gun, the cursor aims the shot spawns while the keys
                // steer.
                var target = (transform.forward + mouseDir);
                
                if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>()
                    .hasGameplayModifier(Conditions.GameplayModifiers.INVERT_CONTROLS))
                    target *= invertedFactor;
                
                foreach (var shotspawn in myWeapons[1].shotSpawn)
                {
                    Vector3 newDirection = Vector3.RotateTowards(shotspawn.forward, target, 100, 0);
                    shotspawn.rotation = Quaternion.LookRotation(newDirection);
                }

                // Stick values beyond 0.7 snap to full, so a near-full push turns at full rate.
                if (moveVector.x < -0.7f)
                    moveVector.x = -1;
                else if (moveVector.x > 0.7f)
                    moveVector.x = 1;

                if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(
                        Conditions.GameplayModifiers.DISABLED_TURNING))
                {
                    if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().isLeftTurnDisabled)
                        moveVector.x = Mathf.Clamp(moveVector.x, 0, 1);
                    else
                        moveVector.x = Mathf.Clamp(moveVector.x, -1, 0);
                }
                
                // Steering also drifts the plane sideways: x = 1 at throttle 1 gives strafeVal -1,
                // which moves it along +right.
                strafeVal = -moveVector.x * throttle;

                movement = (throttle + movementBonus) * transform.forward;

                strafeVal += strafeVector.x;

                strafeVal = Mathf.Clamp(strafeVal, -1, 1);

                strafeMovement = strafeVal * -transform.right;

                // While firing a non-missile weapon, steering eases toward its
                // handleModifier-scaled value, by a fixed decelerationSmooth fraction per step.
                pivotAroundY = moveVector.x;
                if (fire && myWeapons[1].type != WeaponType.MISSILE)
                {
                    storedRotation =
                        Mathf.Lerp(storedRotation, pivotAroundY * myWeapons[1].stats.handleModifier,
                            decelerationSmooth);
                    pivotAroundY = storedRotation;
                }
                else
                {
                    storedRotation = pivotAroundY;
                }

                // Turn degrees per step: pivot 1, Wings 100, modifier 0.6 and a 0.02 step give
                // 1.2, plus turnMod * barrelRollTurningMod. A throttle of exactly basicThrottle +
                // 0.1 matches neither branch and applies no turn.
                if (throttle < basicThrottle + .1f)
                {
                    transform.Rotate(0, pivotAroundY * Wings * minSpeedTurnModifier * Time.fixedDeltaTime +
                                        turnMod * barrelRollTurningMod, 0, Space.World);
                }
                else if (throttle > basicThrottle + .1f)
                {
                    transform.Rotate(0, pivotAroundY * Wings * maxSpeedTurnModifier * Time.fixedDeltaTime +
                                        turnMod * barrelRollTurningMod, 0, Space.World);
                }
                    
            }
        }
        else if (!canMouse)

        {
            // Stick or keyboard steering uses the same snap, turn-side clamp, strafe and turn
            // rates as the multi-directional path.
            if (moveVector.x < -0.7f)
                moveVector.x = -1;
            else if (moveVector.x > 0.7f)
                moveVector.x = 1;

            if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers
                    .DISABLED_TURNING))
            {
                if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().isLeftTurnDisabled)
                    moveVector.x = Mathf.Clamp(moveVector.x, 0, 1);
                else
                    moveVector.x = Mathf.Clamp(moveVector.x, -1, 0);
            }
            
            strafeVal = -moveVector.x * throttle;

            movement = (throttle + movementBonus) * transform.forward;

            strafeVal += strafeVector.x;

            strafeVal = Mathf.Clamp(strafeVal, -1, 1);

            strafeMovement = strafeVal * -transform.right;

            pivotAroundY = moveVector.x;
            if (fire && myWeapons[1].type != WeaponType.MISSILE)
            {
                storedRotation =
                    Mathf.Lerp(storedRotation, pivotAroundY * myWeapons[1].stats.handleModifier,
                        decelerationSmooth);
                pivotAroundY = storedRotation;
            }
            else
            {
                storedRotation = pivotAroundY;
            }

            if (throttle < basicThrottle + .1f)
            {
                transform.Rotate(0, pivotAroundY * Wings * minSpeedTurnModifier * Time.fixedDeltaTime +
                                    turnMod * barrelRollTurningMod, 0, Space.World);
            }
            else if (throttle > basicThrottle + .1f)
            {
                transform.Rotate(0, pivotAroundY * Wings * maxSpeedTurnModifier * Time.fixedDeltaTime +
                                    turnMod * barrelRollTurningMod, 0, Space.World);
            }

            // In multi-directional mode with a stick, any aim axis beyond 0.1 fires and turns the
            // shot spawns toward the stick.
            if (GameController.multiDirectionalGun)
            {
                var aimDirection = new Vector3(aimVector.x, 0f, aimVector.y);

                if (aimDirection.x > 0.1f || aimDirection.x < -0.1f || (aimDirection.z > 0.1f || aimDirection.z < -0.1f))
                    fire = true;
                else
                    fire = false;
                
                if(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.INVERT_CONTROLS))
                    aimDirection *= invertedFactor;

                foreach (var shotspawn in myWeapons[1].shotSpawn)
                {
                    Vector3 newDirection = Vector3.RotateTowards(shotspawn.forward, aimDirection, 100, 0);
                    shotspawn.rotation = Quaternion.LookRotation(newDirection);
                }
            }
        }

        // Speed sets the forward motion and a quarter of it the strafe: throttle 1, Speed 30 and
        // strafeVal 0.5 give 30 forward and 3.75 sideways.
        if (frozen)
            GetComponent<Rigidbody>().velocity = Vector3.zero;
        else if (fireWhileOverheated) GetComponent<Rigidbody>().velocity = (movement * Speed + strafeMovement * (Speed / 4f)) * (laserSpeedDecreasePct/100);
        else GetComponent<Rigidbody>().velocity = movement * Speed + strafeMovement * (Speed / 4f);
        // Kept for rolls and flips to replay.
        storedVelocity = GetComponent<Rigidbody>().velocity;
    }

    /// <summary>
    /// One movement step: actions and rolls, weapon fire (skipped while flipping), throttle, then
    /// force-based or direct movement. Unless rolling or flipping, the model is tilted and
    /// followers are updated.
    /// </summary>
    public void SimplifiedMovement()
    {
        HandleOtherInput();
        
        // No firing during a flip.
        if (!isFlipping)
        {
            HandleWeaponFire();
        
            if (GameController.dualWeaponry)
            {
                HandleSecondaryWeaponFire();
            }
        }

        HandleThrottle();
        var movement = Vector3.zero;
        var strafeMovement = Vector3.zero;

        // gravitationalPilot chooses the force-based controller; otherwise velocity is set
        // directly.
        if (GameController.gravitationalPilot)
        {
            HandleLowGravityInput();
        }
        else
        {
            HandleControls(movement, strafeMovement);
        }

        // Rolls and flips drive the model rotation themselves, so tilt and follower updates wait.
        if (inBarrelRoll || isFlipping)
            return;
        
        // The model banks with steering and drift: pivot 0.5 and strafe -0.5 give (0.5 + 0.5) *
        // -50 = -50 degrees, approached at 5 * deltaTime per step.
        var targetRot =
            Quaternion.Euler(xRot, 0f, (pivotAroundY + -strafeVal) * -tilt);
        model.transform.localRotation =
            Quaternion.Lerp(model.transform.localRotation, targetRot, Time.deltaTime * 5f);
        // Cleared after use, so each step's drift is recomputed from its own input.
        strafeVal = 0;

        UpdateOtherEntities();
    }
}
