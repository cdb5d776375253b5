/*
 * An AI ally plane built on Wingman that takes its stats from the pilot chosen on its
 * ClonePilotComponent. Initialize must run first: it turns the pilot's skills into modifiers,
 * scales armor and speed, chooses the weapon, starts the shooting loop and queues one special
 * after five seconds. FixedUpdate then rebuilds damage and speed from lost health, drives movement
 * and fleeing, and points spawned wingmen and clones at their spawn transforms. The specials
 * region holds timed effects that change shared GameController values or this plane's stats and
 * undo them after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WingmanAlly : Wingman {

    public ClonePilotComponent myPilot;

    private float speedMod;
    private float healthMod;
    /// <summary>
    /// Starts at 100 rather than 0 and is passed to weapon.Init as the rate value; QUICKSHOT skill
    /// points add to it.
    /// </summary>
    private float rateOfFireMod = 100;
    private float damageMod;

    private float extraSpeedPoints;
    private float extraDamagePoints;

    private float extraUpgradeChance;
    private float shieldChance;

    [System.NonSerialized]
    public float wingmanHealthMod;

    private float wingmanHealthBoost;

    private float wingmanChance;

    public Wingman[] myWingmen;
    /// <summary>
    /// Fixes the number of wingman slots; Initialize sizes myWingmen from it.
    /// </summary>
    int totalWingmen = 2;
    public int selectedWeapon;

    /// <summary>
    /// Set up in Initialize only when the pilot is ROB, and fired together by ShootRobSpecial.
    /// </summary>
    [HideInInspector]
    public Weapon[] robsWeapons = new Weapon[3];

    public float accelerationSmooth;
    public float decelerationSmooth;

    private float damageReduction;
    private float shieldDuration = 5.0f;

    [HideInInspector]
    public float wingmanShield;

    public float wingmanRangeModifier = 1.0f;

    public GameObject wingman;
    public GameObject[] wingmanSpawns;

    float baseSpeed;

    public bool isMaverick = false;

    /// <summary>
    /// Two slots filled by SpawnClones; FixedUpdate pairs each one with the cloneSpawns entry at
    /// the same index.
    /// </summary>
    WingmanSuperClone[] myClones = new WingmanSuperClone[2];
    public GameObject[] cloneSpawns;

    private bool shieldEnabled;

    public bool canSpecial = true;

    private bool robSpecialActive;

    public void Initialize(int pIndex, WingmanType type, float _speed, float dmg)
    {
        myPilot = GetComponent<ClonePilotComponent>();
        myPilot.SelectPilot();
        // Must run before the stat formulas below, because healthMod, speedMod and rateOfFireMod
        // feed into them. Some skills also change GameController values, such as enemyHealthMod,
        // that are read right after.
        SetPilotSkillBasedStats();

        myWingmen = new Wingman[totalWingmen];

        playerIndex = pIndex;
        _type = type;
        // Armor, speed and Wing get a random offset within plus or minus Tolerance, then each is
        // read as a percent of the collection default. Example for armor: Armor 100, offset 0,
        // enemyHealthMod 0 and healthMod 10 give defaultArmor × 1.0 × 1.0 × 1.1.
        Armor = PlaneCollection.i.defaultArmor * (((Armor + UnityEngine.Random.Range(-Tolerance, Tolerance)) / 100f) * ((100.0f + GameController.enemyHealthMod) / 100f)) * ((100f + healthMod) / 100f);
        // enemySpeedMod is subtracted, so a positive value slows this plane. baseSpeed is kept
        // apart because FixedUpdate rebuilds speed from it every step.
        baseSpeed = PlaneCollection.i.defaultSpeed * ((speed + UnityEngine.Random.Range(-Tolerance, Tolerance)) / 100f) * ((100.0f - GameController.enemySpeedMod) / 100f) * ((100f + speedMod) / 100f);
        Tech = PlaneCollection.i.defaultTech * (Tech / 100f);
        Wing = PlaneCollection.i.defaultWings * ((Wing + UnityEngine.Random.Range(-Tolerance, Tolerance)) / 100f);
        // Starts at full health; Armor then serves as the maximum in the flee, shield and bonus
        // health calculations.
        health = Armor;
        speed = baseSpeed;

        // selectedWeapon picks the type by range (0–3 bullet, 4–7 missile, 8 and above energy),
        // and the value mod 4 is the weapon within that type. For example, 9 gives ENERGY at index
        // 1.
        if (selectedWeapon < 4)
        {
            weapon.type = WeaponType.BULLET;
        }

        else if (selectedWeapon >= 8)
        {
            weapon.type = WeaponType.ENERGY;
        }
        else
        {
            weapon.type = WeaponType.MISSILE;
        }

        weapon.Init(playerIndex, rateOfFireMod, Power, selectedWeapon % 4);
        weapon.shotSpawn[0] = transform.Find("Plane/Weapon/Front_Slot");
        weapon.shotSpawn[1] = transform.Find("Plane/Weapon/Back_Slot");
        // The maverick model keeps its rear slots under its wings, so their paths differ from
        // other models.
        if (isMaverick)
        {

            weapon.shotSpawn[2] = transform.Find("Plane/maverick/maverick/Wing_L_/Rear_Slot_L");
            weapon.shotSpawn[3] = transform.Find("Plane/maverick/maverick/Wing_R_/Rear_Slot_R");

        }
        else
        {
            weapon.shotSpawn[2] = transform.Find("Plane/Weapon/Rear_Slot_L");
            weapon.shotSpawn[3] = transform.Find("Plane/Weapon/Rear_Slot_R");
        }

        // Shooting waits two seconds and then loops without end, so it runs for the life of this
        // object.
        StartCoroutine(Shooting());
        FindEnemy();
        // Fills targets ahead of the GetNextTarget call.
        targets = PlayerManager.Instance.GetStationaryTargets(10);
        GetNextTarget();

       
            //Set up special weapons
            if (myPilot.pilot == Characters.ROB)
            {
                // One special weapon of each type at half collision damage; all three reuse the
                // main weapon's slot paths and are levelled up six times each.
                robsWeapons[0].type = WeaponType.BULLET;
                robsWeapons[0].Init(playerIndex, rateOfFireMod, colDamage / 2, 0);

                robsWeapons[1].type = WeaponType.MISSILE;
                robsWeapons[1].Init(playerIndex, rateOfFireMod, colDamage / 2, 0);

                robsWeapons[2].type = WeaponType.ENERGY;
                robsWeapons[2].Init(playerIndex, rateOfFireMod, colDamage / 2, 0);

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

          // Fires the special once, five seconds after setup; nothing in this class repeats it.
          StartCoroutine(UseSpecialRandom());

    }

    public IEnumerator Shooting()
    {
        yield return new WaitForSeconds(2f);

        while (true)
        {
            // Checks canFire every tenth of a second and fires with argument 1 while it is true.
            yield return new WaitForSeconds(0.1f);
            if (canFire)
            {
                weapon.FireWeapon(1);

            }
        }
    }

    public IEnumerator UseSpecialRandom()
    {
        yield return new WaitForSeconds(5.0f);

        FireSpecial();

    }

    protected override void UpdateMovement()
    {
        FindEnemy();

        base.UpdateMovement();
    }

    protected void FixedUpdate()
    {
        // Damage and speed grow with missing health. Example: damageMod 0, extraDamagePoints 0.01
        // and 200 health missing give 1.0 + 2.0 = 3.0.
        weapon.damagePct = ((100 + damageMod) / 100f) + (extraDamagePoints * (Armor - health));
        speed = baseSpeed;
        speed += extraSpeedPoints * (Armor - health);

        UpdateMovement();

        // Flees once health drops below healthFleePct percent of Armor, but only while the current
        // target is the player; EndFlee is started each time fleeing begins.
        if (((health / Armor) < healthFleePct / 100.0f) && currentTarget == player && !isFleeing)
        {
            isFleeing = true;
            StartCoroutine(EndFlee());
        }

        if (distanceFromPlayer <= stressDistance && !isFleeing)
        {
            // Stress time only builds while near the player and not fleeing, and this method never
            // resets it, so once past stressTimer any later close approach triggers a flee at
            // once.
            currentStressTime += Time.deltaTime;
            if (currentStressTime >= stressTimer)
            {
                isFleeing = true;
                StartCoroutine(EndFlee());
            }
        }

        if (!currentTarget)
        {
            GetNextTarget();
        }

        // Keeps every muzzle aligned with the plane's facing each step.
        foreach (Transform shotSpawn in weapon.shotSpawn)
        {
            shotSpawn.rotation = transform.rotation;
        }

        int i = 0;
        // i tracks the slot, so a wingman in slot 1 follows wingmanSpawns[1] even when slot 0 is
        // empty.
        foreach (Wingman wm in myWingmen)
        {
            if (wm != null)
            {
                wm.targetPos = wingmanSpawns[i].transform;
                wm.targetRot = transform.rotation;
                wm.throttle = 1.0f;
                wm.modelRot = model.transform.localRotation;
            }

            i++;
        }

        int iC = 0;
        foreach (WingmanSuperClone clone in myClones)
        {
            if (clone != null)
            {
                clone.targetPos = cloneSpawns[iC].transform;
                clone.targetRot = transform.rotation;
                clone.throttle = 1.0f;
                clone.modelRot = model.transform.localRotation;
            }
            iC++;
        }
    }

    public override void TakeDamage(float[] hitData)
    {
        // Hits within one second of the last counted hit are ignored entirely, including the
        // shield roll.
        if (timeLastDamaged + 1 > Time.time)    // can't take damage more than 1 time per second
            return;

        if (shieldEnabled)
            return;

        const int DAMAGE_LOCATION = 1;
        // The reduction is written back into the caller's hitData array. A result of zero or less
        // deals no damage but still starts the one-second window.
        hitData[DAMAGE_LOCATION] -= damageReduction;

        if (hitData[DAMAGE_LOCATION] > 0)
        {
            health -= hitData[DAMAGE_LOCATION];
        }

        timeLastDamaged = Time.time;

            // Below 20% of Armor, each counted hit has a shieldChance in 100 chance to start a
            // shield that blocks all damage for shieldDuration seconds.
            if ((health / Armor) < 0.2f && !shieldEnabled)
            {
                bool shouldEnableShield = UnityEngine.Random.Range(0.0f, 100.0f) < shieldChance;

                if (shouldEnableShield)
                {
                    EnableShield();
                }
            }


        if (health <= 0)
        {
            // The death check comes after the shield roll, so a shield rolled on the killing hit
            // does not save the plane.
            Destroy(this.gameObject);
        }
    }

    private void EnableShield()
    {
        shieldEnabled = true;
        // Invoke names the method by string, so renaming DisableShield would leave the shield on.
        Invoke("DisableShield", shieldDuration);
    }

    private void DisableShield()
    {
        shieldEnabled = false;
    }

    void SetPilotSkillBasedStats()
    {
        // Skill values add up, so a skill listed twice counts twice. Several skills change static
        // GameController values that nothing here undoes.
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
                    GameController.enemyRateOfFireMod += myPilot.skills[i].statValue;
                    break;
                case PilotSkills.INTERNALSABOTAGE:
                    GameController.enemyHealthMod += myPilot.skills[i].statValue;
                    break;
                case PilotSkills.VIRUS:
                    GameController.enemyShotSkipMod += myPilot.skills[i].statValue;
                    break;
                case PilotSkills.LIGHTWEIGHTBODY:
                    speedMod += myPilot.skills[i].statValue;
                    break;
                case PilotSkills.SPEEDMASTER:
                    // SPEEDMASTER is read as a percentage: a value of 10 adds 0.1 to both
                    // smoothing factors.
                    accelerationSmooth += myPilot.skills[i].statValue / 100f;
                    decelerationSmooth += myPilot.skills[i].statValue / 100f;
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



    public void SpawnWingman(float pctChance, WingmanType type)
    {
        // find the next wingman that is null
        // set that to a wingman
        // set their stats based off the player
        float rand = UnityEngine.Random.Range(0f, 100f);
        // The roll is taken from 0 to 100, so a pctChance of 100 always passes.
        if (rand <= pctChance)
        {
            for (int i = 0; i < myWingmen.Length; i++)
            {
                if (myWingmen[i] == null)
                {
                    // Only the first empty slot is filled per call. The pool key comes from the
                    // type, and the name and id come from the PlayerManager's running count offset
                    // by 100.
                    GameObject obj = ObjectPool.instance.GetObjectForType("Wingman_" + type.ToString(),false,transform.position,Quaternion.identity);
                    obj.name = "Wingman_" + (100 + PlayerManager.Instance.wingmanCount);
                    switch (type)
                    {
                        case WingmanType.COMBAT:
                            obj.GetComponent<WingmanCombat>().Initialize(100 + PlayerManager.Instance.wingmanCount, type,speed,colDamage/2);
                            PlayerManager.Instance.wingmanCount ++;
                            myWingmen[i] = obj.GetComponent<WingmanCombat>();
                            break;

                        case WingmanType.ROGUE:
                            obj.GetComponent<WingmanRogue>().Initialize(100 + PlayerManager.Instance.wingmanCount, type, speed, colDamage / 2);
                            PlayerManager.Instance.wingmanCount ++;
                            myWingmen[i] = obj.GetComponent<WingmanRogue>();
                            break;

                        case WingmanType.SHIELD:
                            obj.GetComponent<WingmanShield>().Initialize(100 + PlayerManager.Instance.wingmanCount, type, speed, colDamage / 2);
                            PlayerManager.Instance.wingmanCount ++;
                            myWingmen[i] = obj.GetComponent<WingmanShield>();
                            break;

                        default:
                            break;
                    }

                    break;

                }
            }
        }

        // update the stats based on the spawned wingmen
        UpdateWingmanStats();
    }

    /// <summary>
    /// Counts SHIELD wingmen in the filled slots and sets both the boost and wingmanShield to 20%
    /// of Armor for each one, so Armor 500 with two gives 200. SpawnWingman calls it after every
    /// attempt, even when nothing spawned.
    /// </summary>
    void UpdateWingmanStats()
    {
        // for each wingman if they exist
        int shieldCount = 0;
        for (int i = 0; i < myWingmen.Length; i++)
        {
            if (myWingmen[i] != null)
            {
                if (myWingmen[i]._type == WingmanType.SHIELD)
                    shieldCount ++;
            }
        }

        wingmanHealthBoost = (Armor * 0.2f) *shieldCount;
        wingmanShield = wingmanHealthBoost;
    }

    #region specials


    public void FireSpecial()
    {
       // canSpecial gates the special; the effect itself comes from the pilot's UseSpecial, given
       // this object.
       if (canSpecial)
            myPilot.UseSpecial(this.gameObject);

    }



    public void SlowEverything(float pct)
    {
        // These values are percentages where 100 means normal speed, which the resume coroutines
        // restore after five seconds.
        GameController.bulletSpeedReductionPct = pct;

        SlowEnemies(pct);

        // Run on PlayerManager rather than this plane, so the reset still happens if this plane is
        // destroyed first.
        PlayerManager.Instance.StartCoroutine(ResumeNormalSpeed());
    }
    public void SlowEnemies(float pct)
    {
        GameController.enemySpeedReductionPct = pct;

        PlayerManager.Instance.StartCoroutine(ResumeEnemySpeed());
    }
    public IEnumerator ResumeEnemySpeed()
    {
        yield return new WaitForSeconds(5.0f);

        GameController.enemySpeedReductionPct = 100f;

    }
    IEnumerator ResumeNormalSpeed()
    {
        yield return new WaitForSeconds(5.0f);

        GameController.bulletSpeedReductionPct = 100f;

    }


    public void TripleDamage()
    {
        // With damageMod at 0, the FixedUpdate multiplier goes from 1.0 to 3.0. Adding and later
        // subtracting 200 keeps other damageMod bonuses intact.
        damageMod += 200;
        StartCoroutine(RegularDamage());
    }

    IEnumerator RegularDamage()
    {
        yield return new WaitForSeconds(5.0f);

        damageMod -= 200;
    }


    public IEnumerator ShootRobSpecial()
    {
        // Crit chance is tripled for the burst and divided back afterwards. OnDestroy does the
        // same if the plane dies mid-burst, since the coroutine then never reaches
        // FinishRobSpecial.
        GameController.critChanceMod *= 3.0f;
        robSpecialActive = true;

       

        float count = 0.0f;
        // Fires every rob weapon each 0.1 seconds for about five seconds, around fifty volleys,
        // passing each weapon its own index.
        while (count < 5.0f)
        {
            for (int i = 0; i < robsWeapons.Length; i++)
            {
                robsWeapons[i].FireWeapon(i);
            }

            yield return new WaitForSeconds(0.1f);
            count += 0.1f;
        }

        FinishRobSpecial();
    }

    public void FinishRobSpecial()
    {
        GameController.critChanceMod /= 3.0f;
        robSpecialActive = false;
    }

    void OnDestroy()
    {
        // Without this, a plane destroyed during ShootRobSpecial would leave
        // GameController.critChanceMod tripled.
        if (robSpecialActive)
            FinishRobSpecial();
    }


    public void AddHealth()
    {
        // Both maximum and current health rise by 1000 for ten seconds.
        Armor += 1000;
        health += 1000;

        StartCoroutine(RemoveExtraHealth());
    }
    IEnumerator RemoveExtraHealth()
    {
        yield return new WaitForSeconds(10.0f);

        // Health is clamped to the old maximum before Armor drops, so it never ends above Armor.
        // For example, 1800 of 2000 becomes 1000 once Armor returns to 1000.
        health = Mathf.Clamp(health, 0, Armor - 1000);
        Armor -= 1000;
    }


    public void SpawnClones()
    {
        for (int i = 0; i < 2; i++)
        {
            // Always spawns two clones into the two myClones slots, replacing any references held
            // there; names and ids start at 150 plus the PlayerManager's clone count.
            GameObject obj = ObjectPool.instance.GetObjectForType("Wingman_SUPERCLONE",false,this.transform.position,Quaternion.identity) ;
            obj.name = "Wingman_" + (150 + PlayerManager.Instance.superCloneCount);
            // give them the player's weapon
            obj.GetComponent<WingmanSuperClone>().Initialize(150+PlayerManager.Instance.superCloneCount, WingmanType.SUPERCLONE,speed,colDamage);
            // Each clone receives this plane's own weapon object through SetWeapon.
            obj.GetComponent<WingmanSuperClone>().SetWeapon(weapon);
            PlayerManager.Instance.superCloneCount ++;
            myClones[i] = obj.GetComponent<WingmanSuperClone>();


        }

    }

    #endregion



}
