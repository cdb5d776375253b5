/*
 * Runs an enemy plane whose behavior comes from an attached pilot component. Initialize turns the
 * pilot's skills into stat modifiers, scales armor, speed, tech and wing from the plane collection
 * defaults, sets up weapon spawn points and picks targets. Each physics step, FixedUpdate rebuilds
 * speed, steers through UpdateMovement, keeps wingmen and super clones on their slots, fires, and
 * starts the pilot special once health falls to a set share of armor. TakeDamage applies the
 * active objective's gameplay modifiers, awards score and experience, and destroys the object at
 * zero health. Character specials and slow effects run as coroutines that undo their changes after
 * a fixed wait, often through static GameController values that other planes also read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Health, Armor, speed, targeting and firing state are inherited from BaseAI; this class overrides
/// movement, damage handling and the slow-down pair.
/// </summary>
public class EnemyPilotClone : BaseAI
{
    /// <summary>
    /// When set, this enemy's death can start the current tutorial message, but only if that
    /// message waits for an enemy defeat and has not yet been spoken.
    /// </summary>
    public bool tutorialDeathTrigger;
    public ClonePilotComponent myPilot; //the pilot is the component so that the pilot can update stats to the plane
    public PlaneType type; //the plane model type
    public Wingman[] myWingmen; //wingmen array for sure

    
    /// <summary>
    /// 0 to 3 select bullets, 4 to 7 missiles and 8 or more energy, and selectedWeapon % 4 is
    /// passed as the variant within that type; for example, 6 gives a missile of variant 2.
    /// </summary>
    public int selectedWeapon; //index to the weapon array to know which weapon to choose
    public Weapon weapon; //player struct to copy with modification per level

    //custom stuff for pilots goes here
    //derived from abilities that are unique to each character
    float speedMod;
    /// <summary>
    /// Percentage added to armor by IRONSKIN skills; for example, 20 multiplies armor by 1.2.
    /// </summary>
    float healthMod;
    /// <summary>
    /// Speed gained per point of missing health, applied in FixedUpdate, so a damaged plane flies
    /// faster.
    /// </summary>
    private float extraSpeedPoints = 0;
    private float extraDamagePoints = 0;
    private float extraUpgradeChance = 0;
        
    private float shieldChance = 0;
    [System.NonSerialized]
    public float wingmanHealthMod = 0;
    private float wingmanHealthBoost = 0;

    private float wingmanChance = 0;

    public float accelerationSmooth;
    public float decelerationSmooth;


    private float damageReduction = 0;
    private float baseSpeed = 0;

    public bool isMaverik = false;

    [HideInInspector]
    public float wingmanShield = 0;

    public GameObject wingman;
    public GameObject[] wingmanSpawns;
    public GameObject[] cloneSpawns;

    public float rangeModififer;



    /// <summary>
    /// Holds -5 until Initialize stores the real index. It is passed as the weapon owner and used
    /// to derive wingman and clone indices.
    /// </summary>
    private int playerIndex = -5;
    /// <summary>
    /// Starts at 1, and WEAPONMASTERY skills add to it. TripleDamage and RegularDamage fold it into
    /// weapon.damagePct.
    /// </summary>
    private float damageMod = 1;
    /// <summary>
    /// Base rate of fire is 100 percent; QUICKSHOT skills add to it before any weapon is
    /// initialized.
    /// </summary>
    private float rateOfFireMod = 100;
    /// <summary>
    /// Sets the size of myWingmen, so SpawnWingman can hold at most this many wingmen at once.
    /// </summary>
    private int totalWingmen = 2;


    public float healthRegenRate = 5;

    /// <summary>
    /// Among the professor's clones, marks the one whose health drives the HUD bar and which may
    /// repeat the clone spawn.
    /// </summary>
    private bool professorBrain = false;
    /// <summary>
    /// Health threshold, as a percent of armor, at or below which FixedUpdate fires the special
    /// once.
    /// </summary>
    public float specialPercentage;
    /// <summary>
    /// Latches after the first special so FixedUpdate fires it only once. SpawnProfessorClones sets
    /// it on every clone so none of them trigger a special.
    /// </summary>
    private bool hasSpecialed = false;

    private bool shieldEnabled = false;

    public bool useSebastianBarrage = false;
    public WeaponStats sebastianStats;
    public float sebastianHealingModifer = 0.5f;
    private bool sebastianSpecialActive = false;
    private bool robSpecialActive = false;

    public GameObject sebastianSpecialEffect;

    #region EnemyRob
    [HideInInspector]
    public Weapon[] robsWeapons = new Weapon[3];
    #endregion

    #region SuperClone
    /// <summary>
    /// Filled by SpawnClones. FixedUpdate steers each entry toward the matching cloneSpawns slot.
    /// </summary>
    WingmanSuperClone[] myClones = new WingmanSuperClone[2];
    #endregion




    /// <summary>
    /// Seconds that EnableShield keeps shieldEnabled true before DisableShield runs.
    /// </summary>
    float shieldDuration = 5;
    

    public int sebastianBarrageNumber = 5;
    public int sebastianBarrageDamage = 500;
    /// <summary>
    /// Seconds between missile barrages while useSebastianBarrage is on.
    /// </summary>
    public float sebastianBarrageTimer = 30;

    /// <summary>
    /// Wait, after the healing special ends, before StopSebastianSpecial fires the special again.
    /// sebastianSpeicalDuration below is how long the healing lasts.
    /// </summary>
    public float sebastianSpecialTime = 60;
    public float sebastianSpeicalDuration = 15;

    public bool shouldRepeatProfessorClones = false;
    /// <summary>
    /// Seconds the brain clone waits before calling SpawnProfessorClones again when repeating is
    /// on.
    /// </summary>
    public float professorClonesTimeForRepeat = 30;


    // Use this for initialization
    public void Initialize(int pIndex, int level)
    {
        // The pilot must be selected before SetPilotSkillBasedStats reads myPilot.skills, because
        // that call fills speedMod and healthMod, which the stat formulas below use.
        myPilot = GetComponent<ClonePilotComponent>();
        myPilot.SelectPilot();
        SetPilotSkillBasedStats();


        // The wingman array is rebuilt on each Initialize, so any wingmen from an earlier call are
        // dropped from the array.
        myWingmen = new Wingman[totalWingmen];
        playerIndex = pIndex;

        // The inspector Armor value acts as a percentage of the default armor, jittered by up to
        // ±Tolerance. The result is then scaled by the global enemy health mod and the pilot's
        // healthMod. Example with no jitter and enemyHealthMod 0: defaultArmor 1000, Armor 100,
        // healthMod 20 gives 1000 * 1 * 1 * 1.2 = 1200.
        Armor = (PlaneCollection.i.defaultArmor * ((Armor + UnityEngine.Random.Range(-(Tolerance), Tolerance)) / 100.0f)) * ((100 + GameController.enemyHealthMod) / 100) * ((100f + healthMod) / 100f);
        // Speed uses the same percentage scheme, but the global enemySpeedMod lowers it. The
        // result is kept in baseSpeed so FixedUpdate can rebuild speed from it on every step.
        baseSpeed = (PlaneCollection.i.defaultSpeed * ((speed + UnityEngine.Random.Range(-(Tolerance), Tolerance)) / 100.0f)) * ((100 - GameController.enemySpeedMod) / 100) * ((100f + speedMod) / 100f);
        // Tech gets no random jitter, unlike armor, speed and wing.
        Tech = (PlaneCollection.i.defaultTech * (Tech / 100.0f));
        Wing = (PlaneCollection.i.defaultWings * (((Wing + UnityEngine.Random.Range(-(Tolerance), Tolerance)) / 100.0f)));

        // Health starts full at the scaled armor, so later health / Armor ratios begin at 1.
        health = Armor;
        speed = baseSpeed;

        // Only a PROFESSOR pilot starts as the brain. SpawnProfessorClones reassigns this flag
        // later.
        if (myPilot.pilot == Characters.PROFESSOR) professorBrain = true; //transferring existing bool from pilot component

        // The player must be found before targeting and the distance checks in UpdateMovement.
        FindPlayer();

        // The shield cycle is only started when the active objective has the enemy shield
        // modifier.
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.ENEMY_SHIELDS))
        {
            StartCoroutine(CycleShield());
        }

        //check projectile type
        if (selectedWeapon < 4) weapon.type = WeaponType.BULLET;
        else if (selectedWeapon >= 8) weapon.type = WeaponType.ENERGY;
        else weapon.type = WeaponType.MISSILE;



        //fire pos
        weapon.Init(playerIndex, rateOfFireMod, Power, selectedWeapon % 4, this);
        // weapon.shotSpawn needs at least four entries: front, back and two rear slots.
        weapon.shotSpawn[0] = transform.Find("Plane/Weapon/Front_Slot");
        weapon.shotSpawn[1] = transform.Find("Plane/Weapon/Back_Slot");

        // The maverik model keeps its rear slots under its own wing bones rather than under the
        // Weapon child.
        if (isMaverik)
        {
            weapon.shotSpawn[2] = transform.Find("Plane/maverick/maverick/Wing_L_/Rear_Slot_L");
            weapon.shotSpawn[3] = transform.Find("Plane/maverick/maverick/Wing_R_/Rear_Slot_R");
        }
        else
        {
            weapon.shotSpawn[2] = transform.Find("Plane/Weapon/Rear_Slot_L");
            weapon.shotSpawn[3] = transform.Find("Plane/Weapon/Rear_Slot_R");
        }

        //enemies get a target when they are born
        targets = EnemyManager.Instance.GetTargets(5);


        // Targets must be assigned before GetNextTarget can choose from them.
        GetNextTarget();

        // The chance is 100 and the roll is Random.Range(0f, 100f), so a HINA pilot always starts
        // with one combat wingman.
        if (myPilot.pilot == Characters.HINA)
        {
            SpawnWingman(100, WingmanType.COMBAT); //hina's starting combat wingman
        }


        // Each of ROB's three weapons deals half the collision damage and has a null owner. Each
        // is raised six levels, and all share the standard Weapon child slots.
        if (myPilot.pilot == Characters.ROB)
        {
            robsWeapons[0].type = WeaponType.BULLET;
            robsWeapons[0].Init(playerIndex, rateOfFireMod, colDamage/2, 0, null);
            robsWeapons[1].type = WeaponType.MISSILE;
            robsWeapons[1].Init(playerIndex, rateOfFireMod, colDamage / 2, 0, null);
            robsWeapons[2].type = WeaponType.ENERGY;
            robsWeapons[2].Init(playerIndex, rateOfFireMod, colDamage / 2, 0, null);


            for (int i = 0; i < robsWeapons.Length; i++)
            {
                robsWeapons[i].shotSpawn[0] = transform.Find("Plane/Weapon/Front_Slot");
                robsWeapons[i].shotSpawn[1] = transform.Find("Plane/Weapon/Back_Slot");
                robsWeapons[i].shotSpawn[2] = transform.Find("Plane/Weapon/Rear_Slot_L");
                robsWeapons[i].shotSpawn[3] = transform.Find("Plane/Weapon/Rear_Slot_R");

                robsWeapons[i].robs = true;

                for (int j = 0; j < 6; j++)
                {
                    robsWeapons[i].IncreaseWeaponLevel();
                }
            }
        }

        // The barrage coroutine restarts itself, so once begun it repeats for the life of this
        // object.
        if ( useSebastianBarrage ) StartCoroutine(SebastianBarrage());
    }

    /// <summary>
    /// Re-initializes the weapon with the current Power. SpawnProfessorClones calls this after
    /// changing a clone's Power.
    /// </summary>
    public void UpdateWeaponStats()
    {
        //this is to adjust weapons after the initialize which adds a bunch of variables we can't know in advance
        weapon.Init(playerIndex, rateOfFireMod, Power, selectedWeapon % 4, this);
    }

    protected override void UpdateMovement()
    { //juice values here to add spice to the boring AI movement
        //THIS IS COPY CAT CODE FROM ENEMYTEACHERCONTROLLER
        FindPlayer();

        if (player != null)
        {
            // While an ANDREA player's special is active, this enemy is frozen: velocity is zeroed
            // and the method returns before any steering or objective checks.
            if (player.GetComponent<Plane>().isSpecialActive && player.GetComponent<Pilot>().pilot == Characters.ANDREA)
            {
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                return;
            }

            UpdateTargeting();
            UpdateThrottle();
        }

        //constantly check the current act and compare it against the distance from the player
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>() && ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameOverCondition(Conditions.GameOverConditions.ENEMY_LEAVES_SCREEN))
        {
            // For the ENEMY_LEAVES_SCREEN game-over condition, ObjectiveEarned is called on every
            // step that the enemy stays at or beyond enemyRadius from the player.
            if (playerTransform)
            {
                // distanceFromPlayer is also read by the ENEMY_RADIUS score restriction in
                // TakeDamage, which sees the value from the last step that had a player transform.
                distanceFromPlayer = Vector3.Distance(transform.position, playerTransform.position);
                if (distanceFromPlayer >= ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().enemyRadius)
                {
                    ObjectiveManager.i.ObjectiveEarned();
                }
            }
        }


        Vector3 forwardval = Vector3.zero;
        Vector3 strafeVec = Vector3.zero;
        float localTargetTilt = 0.0f;
        //what's the relationship between facing heading and moving heading
        Vector3 dir = Vector3.zero;
        // With no current target, dir stays zero. Flattening y keeps all steering in the
        // horizontal plane.
        if (currentTarget != null) dir = (currentTarget.transform.position - transform.position);
        dir.y = 0;
        // A fleeing plane mirrors and halves the sideways offset, so it turns away from the
        // target's side.
        if (isFleeing) dir.x = -dir.x / 2;

        // In local space, positive x means the target lies to the plane's right. Strafe and tilt
        // are built from this value.
        Vector3 localTargetPos = transform.InverseTransformPoint(transform.position + new Vector3(dir.x, 0, dir.z));
        //forward cancels strafe and also you can only strafe as you approach so flying away kills strafing, only allowing that last syncronized strafe at the snap forward
        if(!ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.DISABLED_TURNING))
            strafeVal = -localTargetPos.x * throttle; //0 == not turning, .9 == right, -.9 == left. As we get closer we turn harder (over corrective)

        //forward is the basis of a new coordinate system that is facing along your velocity vector

        forwardval = (throttle) * transform.forward;

        //cap strafe max at 1 going left and right
        strafeVal = Mathf.Clamp(strafeVal, -1, 1);

        //strafe is your local right vector * strafeVal sign of direction
        //also occurs only as you are thrust power is low

        strafeVec = strafeVal * -transform.right;

        // Lower throttle turns more sharply: throttle 0.1 gives 1.0, while throttle 1 gives 0.1.
        // The value is then clamped between 0 and rotationMaxRate.
        float k_coefTurnResponsiveness = 1.1f - throttle;


        // Steering aims between the current forward direction and the unnormalized target offset,
        // so a distant target dominates the blend.
        Vector3 v3_turnOutput = transform.forward + dir;

        // This sets the maximum angle, in radians, turned this step. The strafe term scales it by
        // 1.1 when flying straight and up to 2.1 at full strafe.
        float fl_turnFactor = Wing * Mathf.Clamp(k_coefTurnResponsiveness, 0, rotationMaxRate) * (1.1f + Mathf.Abs(strafeVal)) * Time.deltaTime * multi;

        // A magnitude delta of 0 keeps the vector's length unchanged; only its direction rotates.
        Vector3 newDir = Vector3.RotateTowards(transform.forward, v3_turnOutput, fl_turnFactor, 0.0f);

        transform.rotation = Quaternion.LookRotation(newDir);
        // Pitch and roll are stripped from the root so it only yaws. Visible banking is applied to
        // the model child instead.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);

        //returns -1 or +1 float points that are applied a multiplier for tilt but tilt is polished out after to a smooth 60deg max cap
        localTargetTilt = transform.InverseTransformPoint(transform.position + dir).x;
        // The tilt input is limited to -1 to 1 before being multiplied by tilt, which caps the
        // bank angle.
        localTargetTilt = Mathf.Clamp(localTargetTilt, -1, 1);

        //plane model rotation

        Quaternion planeTilt = Quaternion.Euler(0, startingY, -((localTargetTilt + -strafeVal) * tilt));
        // The model eases toward the target bank at a rate of 5 per second rather than snapping to
        // it.
        model.transform.localRotation = Quaternion.Lerp(model.transform.localRotation, planeTilt, Time.deltaTime * 5);

        //strafing and forward is the Pythagorean Theorem
        GetComponent<Rigidbody>().velocity = ((forwardval * speed) + (strafeVec * (speed / 4))) * (GameController.enemySpeedReductionPct/100);

        // The velocity is cached after setting it, and SpawnMissileBarrage passes it to each
        // missile. Strafe contributes at a quarter of speed, and enemySpeedReductionPct of 100
        // means full speed.
        velocity = GetComponent<Rigidbody>().velocity;

    }

    /// <summary>
    /// Speed is rebuilt before movement so the same step uses it. Formation, special, firing and
    /// HUD updates then follow.
    /// </summary>
    protected void FixedUpdate()
    {

        if (!isSlowed)
        {
            // Speed is reset from baseSpeed on every step unless slowed, which is why SlowDown
            // sets isSlowed. For example, extraSpeedPoints 0.5 with 400 health missing adds 200.
            speed = baseSpeed;
            speed += extraSpeedPoints * (Armor - health);
        }


        UpdateMovement();

        int i = 0;
        // Wingman i follows wingmanSpawns[i], so wingmanSpawns needs at least as many entries as
        // myWingmen.
        foreach (Wingman item in myWingmen)
        {
            if (item != null)
            {
                item.targetPos = wingmanSpawns[i].transform;
                item.targetRot = transform.rotation;
                item.throttle = 1;
                item.modelRot = transform.rotation;
            }

            i++;
        }

        int j = 0;
        // Clone j follows cloneSpawns[j], so cloneSpawns needs at least two entries.
        foreach (WingmanSuperClone item in myClones)
        {
            if (item != null)
            {
                item.targetPos = cloneSpawns[j].transform;
                item.targetRot = transform.rotation;
                item.throttle = 1;
                item.modelRot = transform.rotation;
            }

            j++;
        }

        if ( !hasSpecialed )
        {
            // Example: with specialPercentage 30 and Armor 1000, the special fires once health
            // drops to 300 or below (0.3 <= 0.3).
            if ( ( health / Armor ) <= ( specialPercentage / 100 ) )
            {
                hasSpecialed = true;
                FireSpecial();
            }
        }


        //overwrites an npcs weapon load frequency
        if (canFire)
        {
            //fire all guns
            weapon.FireWeapon(1);
            //fire normal gun
            weapon.ammoCount = 10;
        }

        // The first queued enemy-health message is compared against the health fraction. When it
        // is reached, every queued message is loaded and the list is replaced with an empty one,
        // so they play only once.
        if (InGameDialogue.Instance.enemyHealthMessages.Count > 0 && InGameDialogue.Instance.enemyHealthMessages[0].value >= HealthPercent())
        {
            PlayerManager.Instance.menuManager.ShowMenu(InGameDialogue.Instance);
            InGameDialogue.Instance.LoadMessages(InGameDialogue.Instance.enemyHealthMessages);
            InGameDialogue.Instance.enemyHealthMessages = new List<IGDialogueMessage>();
        }

        //managing where the health value goes for professors clones
        if ( ( myPilot.pilot == Characters.PROFESSOR && professorBrain ) )
        {
            // For professors, only the brain writes the HUD enemy bar, so decoy clones do not
            // overwrite it. The bar fills to at most 0.8.
            PlayerManager.Instance.hud.enemyHealth.fillAmount = health / Armor * .8f;
        }
        else if ( myPilot.pilot != Characters.PROFESSOR )
        {
            PlayerManager.Instance.hud.enemyHealth.fillAmount = health / Armor * .8f;
        }
    }

    public float HealthPercent()
    {
        // Returns a fraction from 0 to 1, not a percent.
        return health / Armor;
    }

    void EnableShield()
    {
        shieldEnabled = true;
        // Uses Invoke, so each call schedules its own DisableShield after shieldDuration seconds.
        Invoke("DisableShield", shieldDuration);
    }

    void DisableShield()
    {
        shieldEnabled = false;
    }

    /// <summary>
    /// Adds each skill's statValue to its matching modifier, so duplicate skills stack. Some cases
    /// write static GameController fields, which affect more than this enemy and grow on every
    /// Initialize call.
    /// </summary>
    void SetPilotSkillBasedStats()
    {
        for (int i = 0; i < myPilot.skills.Length; i++)
        {
            switch (myPilot.skills[i].skill)
            {
                case PilotSkills.WEAPONMASTERY:
                    damageMod += myPilot.skills[i].statValue;
                    break;
                case PilotSkills.QUICKSHOT:
                    rateOfFireMod += myPilot.skills[i].statValue;
                    break;
                case PilotSkills.WEAPONRYREVOLT:
                    extraDamagePoints += myPilot.skills[i].statValue;
                    break;
                case PilotSkills.AIRTACTICS:
                    GameController.screenVision += myPilot.skills[i].statValue;
                    break;
                case PilotSkills.AIRSUPREMACY:
                    GameController.critChanceMod += myPilot.skills[i].statValue;
                    break;
                case PilotSkills.AIRPLANNING:
                    extraUpgradeChance += myPilot.skills[i].statValue;
                    break;
                case PilotSkills.HACKER:
                    GameController.playerRateOfFireMod += myPilot.skills[i].statValue;
                    break;
                case PilotSkills.INTERNALSABOTAGE:
                    GameController.playerHealthMod += myPilot.skills[i].statValue;
                    break;
                case PilotSkills.VIRUS:
                    GameController.playerShotSkipMod += myPilot.skills[i].statValue;
                    break;
                case PilotSkills.LIGHTWEIGHTBODY:
                    speedMod += myPilot.skills[i].statValue;
                    break;
                case PilotSkills.SPEEDMASTER:
                    // SPEEDMASTER values are percentages, converted here to fractions before being
                    // added to the smoothing values.
                    accelerationSmooth += myPilot.skills[i].statValue/100;
                    decelerationSmooth += myPilot.skills[i].statValue/100;
                    break;
                case PilotSkills.TACTICALRETREAT:
                    extraSpeedPoints += myPilot.skills[i].statValue;
                    break;
                case PilotSkills.WINGMANTRAINING:
                    wingmanHealthMod += myPilot.skills[i].statValue;
                    break;
                case PilotSkills.TEAMSURVIVAL:
                    GameController.wingmanRegenMod += myPilot.skills[i].statValue;
                    break;
                case PilotSkills.WINGMANLOYALTY:
                    wingmanChance += myPilot.skills[i].statValue;
                    break;
                case PilotSkills.LASTRESORT:
                    shieldChance += myPilot.skills[i].statValue;
                    break;
                case PilotSkills.SURVIVALINSITNCT:
                    damageReduction += myPilot.skills[i].statValue;
                    break;
                case PilotSkills.IRONSKIN:
                    healthMod += myPilot.skills[i].statValue;
                    break;
                default:
                    break;
            }
        }
    }

    //to adjust damage received from player based on player stats
    public override void TakeDamage(float[] hitData)
    {
        // hitData holds [0] the attacker index, [1] the damage, which is negative for a crit, and
        // [2] the DamageType. Health of exactly 0 still passes this guard.
        if (!canTakeDamage || health < 0)
            return;

        // Laser hits mark this enemy as targeted and record the time, even when later checks block
        // the damage.
        if ((int)hitData[2] == (int)DamageType.LASER)
        {
            isTargeted = true;
            timeLastDamagedByLaser = Time.time;
        }

        // Under DOT_ONLY, a non-DOT hit returns here, before the attacker is granted any special
        // points.
        if ((int)hitData[2] != (int)DamageType.DOT && ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.DOT_ONLY))
        {
            return;
        }

        // The attacker index modulo the player count maps wingman indices back to the owning
        // player; for example, index 5 with 2 players gives player 1.
        GameObject opponent = PlayerManager.Instance.players[(int)hitData[0] % PlayerManager.Instance.numPlayers];

        if (opponent == null)
        {
            return;
        }

        // The attacker's special meter is charged, scaled by their plane's Special stat, before
        // the modifier gates below. A hit blocked by those gates still feeds it.
        float pts = specialPoints * (opponent.GetComponent<Plane>().Special / 100.0f);

        opponent.GetComponent<Pilot>().SpecialCooldown(pts);

        //if they only want damage numbers while the special move is active, just add an && isSpecial in there
        if ( ( opponent.GetComponent<Plane>().HealthPercent() > 0.2f && ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier( Conditions.GameplayModifiers.DAMAGE_WITH_LOW_HEALTH_ONLY ) )
           || ( !opponent.GetComponent<Plane>().isSpecialActive && ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier( Conditions.GameplayModifiers.DAMAGE_WITH_SPECIAL ) )
           || ( (int)hitData[2] != (int)DamageType.DOT && ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier( Conditions.GameplayModifiers.DOT_ONLY ) )
           || ( hitData[0] < PlayerManager.Instance.numPlayers && ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier( Conditions.GameplayModifiers.WINGMAN_DAMAGE_ONLY ) ) )
        {
            return;
        }

        //if the current damage is higher than our current health, just tell them how much damage was done
        if (Mathf.Abs(hitData[1]) > health)
        {
            // Overkill counts only the remaining health. A crit larger than health becomes a
            // positive value here, so it takes the normal-popup branch below.
            hitData[1] = health;
        }

        // During the SEBASTIAN special, hits heal by half their size. No step shown here caps the
        // healed health at Armor.
        if (myPilot.pilot == Characters.SEBASTIAN)
        {
            if (sebastianSpecialActive) //heal instead
                health += Mathf.Abs(hitData[1]) * sebastianHealingModifer;
            else
                health -= Mathf.Abs(hitData[1]);
        }
        else
            health -= Mathf.Abs(hitData[1]);

        // The tracker receives the clamped value, which is still negative for a crit smaller than
        // current health.
        InGameStatTracker.i.AddDamageDealt(hitData[1]);


        //show damage if setting is enabled

        if (hitData[1] < 0)
        {
            // Crit popups show the absolute damage and always trigger the explosion effect.
            if (SettingsManager.i.loadedData.shouldShowEnemyDamageNumbers)
            {
                Global.CreateCritPopup(Mathf.Abs((int)hitData[1]), gameObject.transform);
            }

            StartCoroutine(DisableExplosion());
        }
        else
        {
            if (SettingsManager.i.loadedData.shouldShowEnemyDamageNumbers)
            {
                // Normal hits show a popup and, at half health or below, trigger sparks about half
                // the time.
                Global.CreateDamagePopup((int)hitData[1], gameObject.transform);
            }

            //normal shots create sparks 50% of the time once health is at half or below
            if (Random.value >= 0.5f && health / Armor <= 0.5f) StartCoroutine(DisableExplosion());
        }

        // hitsTaken feeds the AMMO score restriction, and lastDamage records the hit time.
        hitsTaken++;
        lastDamage = Time.time;

        //destroy enemy if out of health
        if (health <= 0 && Mathf.Abs(hitData[1]) > 0)
        {
            // The tutorial guards check that the list is not empty and that the index is in range
            // before reading the current message.
            if (tutorialDeathTrigger && TutorialManager.Instance.tutorial.Count != 0 && TutorialManager.Instance.tutorial.Count > TutorialManager.Instance.messageIndex && TutorialManager.Instance.tutorial[TutorialManager.Instance.messageIndex].startingTrigger == TutorialStartTriggers.ENEMYDEFEATED && !TutorialManager.Instance.tutorial[TutorialManager.Instance.messageIndex].hasSpoken)
            {
                Debug.Log("Destroyed Enemy");
                //trigger the start of dialogue here if necessary
                PlayerManager.Instance.menuManager.ShowMenu(TutorialManager.Instance);
                TutorialManager.Instance.tutorial[TutorialManager.Instance.messageIndex].hasSpoken = true; //we only want the first message to go to the game, not subsequent ones
                TutorialManager.Instance.StartNextMessage();
            }

            // A configured powerup is dropped at the death position.
            if (powerup != null)
                Instantiate(powerup, transform.position, Quaternion.identity);

            GameObject playerController = PlayerManager.Instance.gameObject;
            // Score restrictions are checked in order. If a set restriction's extra condition
            // fails, the chain moves on to the next test and can still end in the plain award
            // branch.
            if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>())
            {
                if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasScoreRestriction(Conditions.ScoreRestrictions.WINGMAN_KILLS) && (int)hitData[0] > PlayerManager.Instance.numPlayers)
                {
                    playerController.GetComponent<PlayerManager>().AddScore((int)hitData[0] % PlayerManager.Instance.numPlayers, scoreValue);
                }
                else if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasScoreRestriction(Conditions.ScoreRestrictions.SPECIAL_KILLS) && opponent.GetComponent<Plane>().isSpecialActive)
                {
                    playerController.GetComponent<PlayerManager>().AddScore((int)hitData[0] % PlayerManager.Instance.numPlayers, scoreValue);
                }
                else if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasScoreRestriction(Conditions.ScoreRestrictions.MINIMUM_DAMAGE) && (Mathf.Abs(hitData[1])) >= ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().damageThreshold)
                {
                    playerController.GetComponent<PlayerManager>().AddScore((int)hitData[0] % PlayerManager.Instance.numPlayers, scoreValue);
                }
                else if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasScoreRestriction(Conditions.ScoreRestrictions.COLLISION_KILLS) && hitData[2] == (int)DamageType.COLLISION)
                {
                    playerController.GetComponent<PlayerManager>().AddScore((int)hitData[0] % PlayerManager.Instance.numPlayers, scoreValue);
                }
                else if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasScoreRestriction(Conditions.ScoreRestrictions.AMMO) && hitsTaken >= ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().minShots
                    && hitsTaken <= ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().maxShots)
                {
                    playerController.GetComponent<PlayerManager>().AddScore((int)hitData[0] % PlayerManager.Instance.numPlayers, scoreValue);
                }
                else if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasScoreRestriction(Conditions.ScoreRestrictions.ENEMY_RADIUS) && distanceFromPlayer >= ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().enemyMinProximity
                    && distanceFromPlayer <= ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().enemyMaxProximity)
                {
                    playerController.GetComponent<PlayerManager>().AddScore((int)hitData[0] % PlayerManager.Instance.numPlayers, scoreValue);
                }
                else if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasScoreRestriction(Conditions.ScoreRestrictions.POWERUP_KILLS))
                {
                    playerController.GetComponent<PlayerManager>().AddScore((int)hitData[0] % PlayerManager.Instance.numPlayers, scoreValue);
                }
                else
                {
                    // Indices 0 to 9 are scored to player index mod player count; any other index
                    // goes to the ally score.
                    if (hitData[0] >= 0 && hitData[0] < 10)
                    {
                        playerController.GetComponent<PlayerManager>().AddScore((int)hitData[0] % PlayerManager.Instance.numPlayers, scoreValue);
                    }
                    else
                    {
                        playerController.GetComponent<PlayerManager>().AddAllyScore((int)hitData[0], scoreValue); //ally score used in challenges only, part of missions
                    }
                }
            }
            else
            {
                if (hitData[0] >= 0 && hitData[0] < 10)
                {
                    playerController.GetComponent<PlayerManager>().AddScore((int)hitData[0] % PlayerManager.Instance.numPlayers, scoreValue);
                }
                else
                {
                    playerController.GetComponent<PlayerManager>().AddAllyScore((int)hitData[0], scoreValue);
                }
            }


            //sends the exp to pilot, but in the future if we want XP for wingmen we will have to change this
            if (hitData[0] >= 0 && hitData[0] < 10)
            {
                // Experience always goes to the first player, whichever player made the kill; the
                // destroyed count rises only for indices 0 to 9.
                PlayerManager.Instance.players[0].GetComponent<Pilot>().AddExp(expValue);
                InGameStatTracker.i.AddEnemiesDestroyed();
            }

            // This enemy is removed from the live list before the wave is updated with its score
            // value.
            EnemyManager.Instance.enemies.Remove(gameObject);

            EnemyManager.Instance.UpdateWave(scoreValue); //how many points would the level be worth if someone killed all the enemies the second they arrived

            AudioManager.PlayClipByName("Enemy Explosion", SoundManager.GetVolumeSFX());
            Instantiate(deathExplosion, transform.position, transform.rotation);


            // Laser beam objects held by the inherited weapons are destroyed separately before
            // this object goes.
            for (int i = 0; i < theWeapon.Length; i++)
            {
                if (theWeapon[i] != null)
                {
                    if ( theWeapon[i].weapon.laserBeam != null )
                    {
                        Destroy(theWeapon[i].weapon.laserBeam);
                    }
                }
            }

            // The off-screen indicator is always removed. The health bar indicator is removed only
            // when the scanner is on.
            GetComponent<Indicator>().DeleteIndicator(); //un-shows the enemy's indicator cuz enemy's gonna die 
            if (GameController.scanner)
            {
                GetComponent<EnemyHealthBar>().DeleteIndicator(); //un-shows the enemy's health cuz scanner is active
            }

            //triggers end of rob despawn if spawned from an objective, if the JSON was more flexible we wouldn't need it
            if (EnemyManager.Instance.lewisClones.Contains(gameObject))
                EnemyManager.Instance.lewisClones.Remove(gameObject);

            //if this was the trigger for special dialogue it will now be true
            if (isSpecialTriggerEnemy)
            {
                // Sets the shared flag that marks this special-trigger enemy as killed.
                PlayerManager.Instance.enemyKilled = true;
                Debug.Log("Trigger");
            }


            // Destroying the object runs OnDestroy, which ends an active ROB special.
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Each run waits, fires one barrage, then starts a new copy of itself, so barrages repeat
    /// until this object is gone.
    /// </summary>
    IEnumerator SebastianBarrage()
    {
        yield return new WaitForSeconds(sebastianBarrageTimer);
        SpawnMissileBarrage();
        StartCoroutine(SebastianBarrage());
    }

    public void SpawnMissileBarrage()
    {
        GameObject bullet;
        // Spawns baseNumProjectiles pooled guided missiles, each facing a random yaw from 0 to 360
        // degrees.
        for (int i = 0; i < sebastianStats.baseNumProjectiles; i++)
        {
            //they are at a random angle in a 360 radius, actually done in terms of degrees
            bullet = ObjectPool.instance.GetObjectForType("PAPER_MissilesGuided_Sebastian", false, transform.position, Quaternion.Euler(0, Random.Range(0, 360), 0));
            // Missile damage comes from sebastianBarrageDamage, not from the weapon stats.
            // Missiles inherit this plane's last cached velocity.
            bullet.GetComponent<EnemyMissile>().Init(sebastianBarrageDamage, sebastianStats.critChance, 1, WeaponType.MISSILE, sebastianStats.bulletSpeed, sebastianStats.baseSecondaryDamage, sebastianStats.areaOfEffectRadius, sebastianStats.areaDuration, sebastianStats.projectileLifespan, this.velocity, 0, transform);
        }
    }

    public void SpawnWingman(float pctChance, WingmanType type)
    {
        // Rolls 0 to 100 against pctChance, so a chance of 100 always spawns and 0 almost never
        // does.
        float r = Random.Range(0f, 100f);
        Debug.Log("Hit");
        if (r <= pctChance)
        {
            // Only the first empty slot is filled. When all slots are taken, nothing spawns.
            for (int i = 0; i < myWingmen.Length; i++)
            {
                if (myWingmen[i] == null)
                {
                    // The pool key is built from the enum name, so each WingmanType needs a
                    // matching pooled object.
                    GameObject go = ObjectPool.instance.GetObjectForType("Wingman_" + type, false, transform.position, Quaternion.identity);
                    // The wingman index steps down by the player count per slot, so it keeps the
                    // owner's remainder; for example, owner 10 with 2 players gives 8 for slot 0
                    // and 6 for slot 1.
                    go.name = "Wingman_" + (playerIndex - (i + 1) * PlayerManager.Instance.numPlayers);
                    switch (type)
                    {
                        case WingmanType.COMBAT:
                            go.GetComponent<WingmanCombat>().Initialize(playerIndex - (i + 1) * (PlayerManager.Instance.numPlayers), type, speed, (this.colDamage / 2.0f));
                            myWingmen[i] = go.GetComponent<WingmanCombat>();
                            Debug.Log("Spawned");
                            break;
                        case WingmanType.ROGUE:
                            go.GetComponent<WingmanRogue>().Initialize(playerIndex - (i + 1) * (PlayerManager.Instance.numPlayers), type, speed, (this.colDamage / 2.0f));
                            myWingmen[i] = go.GetComponent<WingmanRogue>();
                            break;
                        case WingmanType.SHIELD:
                            go.GetComponent<WingmanShield>().Initialize(playerIndex - (i + 1) * (PlayerManager.Instance.numPlayers), type, speed, (this.colDamage / 2.0f));
                            myWingmen[i] = go.GetComponent<WingmanShield>();
                            break;
                        default:
                            break;
                    }
                    // Stops after filling one slot, so each call adds at most one wingman.
                    break;
                }
            }
        }

        // Runs even when the roll fails, so the shield value always matches the current roster.
        UpdateWingmanStats();
    }

    void UpdateWingmanStats()
    {
        //calculate if we have any wingmen with shield type
        int shieldWingmenCount = 0;
        for (int i = 0; i < myWingmen.Length; i++)
        {
            if (myWingmen[i] != null)
            {
                if (myWingmen[i]._type == WingmanType.SHIELD) shieldWingmenCount++;
            }
        }

        // Each SHIELD wingman adds 20 percent of armor, scaled by cloneWingmanBonus; for example,
        // Armor 1000 with one shield wingman and a bonus of 0 gives 200.
        wingmanHealthBoost = Armor * 0.2f * shieldWingmenCount * ((100.0f + GameController.cloneWingmanBonus) / 100.0f);
        wingmanShield = wingmanHealthBoost;
    }


    public void FireSpecial()
    {
        // Which special runs is decided by the pilot component, which receives this enemy's
        // GameObject.
        myPilot.UseEnemySpecial(this.gameObject);
    }

    public void SebastianSpecial()
    {
        // This flag turns incoming damage into healing in TakeDamage until StopSebastianSpecial
        // clears it.
        sebastianSpecialActive = true;

        if (sebastianSpecialEffect != null && !sebastianSpecialEffect.activeInHierarchy)
        {
            sebastianSpecialEffect.SetActive(true);
        }

        StartCoroutine(StopSebastianSpecial());

    }

    public IEnumerator StopSebastianSpecial()
    {
        // After the healing ends and a further wait of sebastianSpecialTime, the special fires
        // again. This makes the special cycle for as long as the object exists.
        yield return new WaitForSeconds(sebastianSpeicalDuration);
        sebastianSpecialActive = false;
        if (sebastianSpecialEffect != null && sebastianSpecialEffect.activeInHierarchy)
        {
            sebastianSpecialEffect.SetActive(false);
        }

        yield return new WaitForSeconds(sebastianSpecialTime);
        FireSpecial();
    }

    public void SlowEverything(float pct)
    {
        // These static percentages slow everyone. The resume coroutines run on PlayerManager, so
        // they still restore the values if this enemy is destroyed first.
        GameController.bulletSpeedReductionPct = pct;

        SlowPlayer(pct);

        PlayerManager.Instance.StartCoroutine(ResumeNormalSpeed());
    }

    public void SlowEnemies(float pct)
    {
        // The enemy restore runs on this object, so destroying it during the five seconds leaves
        // the reduction in place.
        GameController.enemySpeedReductionPct = pct;
        StartCoroutine(ResumeEnemySpeed());
    }

    public void SlowPlayer(float pct)
    {
        GameController.playerSpeedReductionPct = pct;
        PlayerManager.Instance.StartCoroutine(ResumePlayerSpeed());
    }
    
    //don't MVC simple routines
    public IEnumerator ResumePlayerSpeed()
    {
        yield return new WaitForSeconds(5.0f);
        // 100 is the normal value for each speed reduction percentage.
        GameController.playerSpeedReductionPct = 100;
    }
    public IEnumerator ResumeEnemySpeed()
    {
        yield return new WaitForSeconds(5.0f);
        GameController.enemySpeedReductionPct = 100;
        // Restoring enemy speed also ends this object's special flag on its Plane component.
        this.GetComponent<Plane>().isSpecialActive = false;
    }
    IEnumerator ResumeNormalSpeed()
    {
        yield return new WaitForSeconds(5.0f);
        GameController.bulletSpeedReductionPct = 100;
    }

    public void TripleDamage()
    {
        // Example: damageMod 1 gives (300 + 1) / 100 = 3.01, and RegularDamage sets it back to
        // 1.01 five seconds later.
        weapon.damagePct = (300 + damageMod) / 100;
        StartCoroutine(RegularDamage());
    }

    IEnumerator RegularDamage()
    {
        yield return new WaitForSeconds(5.0f);
        weapon.damagePct = (100 + damageMod) / 100;
    }


    public IEnumerator ShootRobSpecial()
    {
        // The static crit modifier is tripled for the whole game until FinishRobSpecial divides it
        // back.
        GameController.critChanceMod *= 3;
        robSpecialActive = true;
        float counter = 0;

        // Fires about fifty volleys over five seconds, one every 0.1 seconds of accumulated
        // waiting.
        while (counter < 5.0f)
        {
            for (int i = 0; i < robsWeapons.Length; i++)
            {
                robsWeapons[i].FireWeapon(i);
            }
            yield return new WaitForSeconds(0.1f);

            counter += 0.1f;
        }

        FinishRobSpecial();
    }

    public void FinishRobSpecial()
    {
        GameController.critChanceMod /= 3;
        robSpecialActive = false;
    }

    void OnDestroy()
    {
        // If the object is destroyed mid-special, the crit modifier is restored here; otherwise it
        // would stay tripled.
        if (robSpecialActive)
            FinishRobSpecial();
    }

    public void AddHealth()
    {
        // Example: Armor 1000 and health 800 become 2000 and 1800. Ten seconds later, health is
        // clamped to 1000 and Armor returns to 1000.
        Armor += 1000;
        health += 1000;
        StartCoroutine(RemoveExtraHealth());
    }

    IEnumerator RemoveExtraHealth()
    {
        yield return new WaitForSeconds(10.0f);
        health = Mathf.Clamp(health, 0, Armor - 1000);
        Armor -= 1000;
    }

    #region SuperClone

    public void SpawnClones()
    {
        // Creates two super clones with indices playerIndex + playerCount * 5 and * 6. Each
        // receives this weapon and the full collision damage.
        for (int i = 0; i < 2; i++)
        {
            GameObject go = ObjectPool.instance.GetObjectForType("Wingman_SUPERCLONE", false, transform.position, Quaternion.identity);
            go.name = "Wingman_" + (playerIndex + (PlayerManager.Instance.numPlayers * (5 + i)));
            go.GetComponent<WingmanSuperClone>().SetWeapon(weapon);
            go.GetComponent<WingmanSuperClone>().Initialize(playerIndex + (PlayerManager.Instance.numPlayers * (5 + i)), WingmanType.SUPERCLONE, speed, colDamage);
            myClones[i] = go.GetComponent<WingmanSuperClone>();
        }
    }

    public void SpawnProfessorClones()
    {
        this.hasSpecialed = true;
        // The original joins the list with the nine new clones, so all ten are candidates when the
        // brain is chosen.
        EnemyManager.Instance.lewisClones.Add(this.gameObject);
        for (int i = 0; i < 9; i++)
        {
            EnemyManager.Instance.SpawnLewisClones(transform);
        }

        //armor will later be set to something else after the clones are spawned, so get it here before we change anything
        float hp = Armor;
        Debug.Log(hp.ToString());
        float power = Power;

        // One index is chosen at random from the clone list to be the brain.
        int brainID = Random.Range(0, EnemyManager.Instance.lewisClones.Count - 1);

        //all lewis clones are created at the currnet act, this is how we convert them now as the script is dissolving and merging
        for (int i = 0; i < EnemyManager.Instance.lewisClones.Count; i++)
        {
            EnemyManager.Instance.lewisClones[i].GetComponent<EnemyPilotClone>().hasSpecialed = true;

            if (i == brainID)
            {
                // The brain gets the original armor, full health and Power, so killing it is the
                // real fight.
                EnemyManager.Instance.lewisClones[i].GetComponent<EnemyPilotClone>().Armor = hp;
                EnemyManager.Instance.lewisClones[i].GetComponent<EnemyPilotClone>().health = hp;
                EnemyManager.Instance.lewisClones[i].GetComponent<EnemyPilotClone>().Power = power;
                EnemyManager.Instance.lewisClones[i].GetComponent<EnemyPilotClone>().professorBrain = true;

                if ( shouldRepeatProfessorClones ) EnemyManager.Instance.lewisClones[i].GetComponent<EnemyPilotClone>().StartCoroutine(EnemyManager.Instance.lewisClones[i].GetComponent<EnemyPilotClone>().RepeatSpawnClones());
            }
            else
            {
                // Decoys get one percent of the armor, no Power and no score value.
                EnemyManager.Instance.lewisClones[i].GetComponent<EnemyPilotClone>().Armor = hp / 100;
                EnemyManager.Instance.lewisClones[i].GetComponent<EnemyPilotClone>().health = hp / 100;
                EnemyManager.Instance.lewisClones[i].GetComponent<EnemyPilotClone>().Power = 0;
                EnemyManager.Instance.lewisClones[i].GetComponent<EnemyPilotClone>().professorBrain = false;
                EnemyManager.Instance.lewisClones[i].GetComponent<EnemyPilotClone>().scoreValue = 0;
            }
            // Weapons are re-initialized so each clone's new Power takes effect.
            EnemyManager.Instance.lewisClones[i].GetComponent<EnemyPilotClone>().UpdateWeaponStats();
        }

    }

    public IEnumerator RepeatSpawnClones() //why encapsulate a coroutine.
    {
        // Waits professorClonesTimeForRepeat seconds, then runs the whole clone split again from
        // the brain.
        yield return new WaitForSeconds(professorClonesTimeForRepeat);
        SpawnProfessorClones();
    }
    #endregion




    override public void SlowDown()
    {
        if (!isSlowed)
        {
            isSlowed = true;
            // Speed drops to one thousandth. The isSlowed flag stops FixedUpdate from rebuilding
            // it from baseSpeed.
            speed = speed * 0.001f;

            StartCoroutine(NormalSpeed());
        }
    }

    override public IEnumerator NormalSpeed()
    {
        yield return new WaitForSeconds(5.0f);
        // Divides back by the same factor before clearing the flag; FixedUpdate then rebuilds
        // speed from baseSpeed on the next step.
        speed /= 0.001f;
        isSlowed = false;
    }
}
