/*
 * Base behaviour for an escort plane tied to a player slot, or spawned as a clone or boss wingman.
 * Initialize scales health, collision damage, speed, turning and regeneration from the player's
 * plane and global game modifiers. FixedUpdate then mirrors health on the HUD, glides the plane
 * toward its formation slot and regenerates it. Subclasses use UpdateMovement and UpdateTargeting
 * for free flight against a target. TakeDamage applies hits with a one-second grace period and
 * destroys the plane at zero health.
 */
using UnityEngine;

public class Wingman : BaseAI {
    public WingmanType _type;
    public Transform targetPos;
    public Quaternion targetRot, modelRot;
    public Weapon weapon;
    public int /*2-4*/ playerIndex;
    protected GameObject enemy;
    protected Transform enemyTransform;
    protected float timeLastDamaged = 0.0f;
    public Material regularMat;
    public Material[] decalMats;
    protected Material decal;
    public Renderer[] renders;

    public float stickyness = 12f;

    protected bool hasReturned = true;
    private float healthRegenRate = 0;
    public float resilliantWingmanRegenRate = 1f;
    public float healthRegenRateModifier = 1f;
    public float damageReductionPercent = 1f;

    public override void Start() {
    }

    /// <summary>
    /// Renderers with two or more material slots get a two-element array with decal first and
    /// regularMat second, and the rest get decal as their single material. decal must already be
    /// set, as the subclasses' SetSkin methods do.
    /// </summary>
    public void SetMaterials() {
        Material[] materials = new Material[2];
        materials[0] = decal;
        materials[1] = regularMat;

        foreach (var r in renders) {
            if (r.materials.Length >= 2) {
                r.materials = materials;
            }
            else {
                r.material = decal;
            }
        }
    }

    public virtual void Initialize(int pIndex, WingmanType type, float _speed, float dmg) {
        playerIndex = pIndex;
        _type = type;


        if (playerIndex >= 0) //not a clone or boss wingman
        {
            // Both values grow by wingmanHealthMod as a percentage: Power 10 with a mod of 20
            // gives colDamage 12.
            colDamage = (Power * ((100f + PlayerManager.Instance.players[0].GetComponent<Plane>().wingmanHealthMod) / 100f));
            health = (Armor) * ((100f + PlayerManager.Instance.players[0].GetComponent<Plane>().wingmanHealthMod) / 100f);
        }
        else //clone or boss wingman
        {
            colDamage = (Power * ((100f + GameController.cloneWingmanBonus) / 100f));
            health = (Armor) * ((100f + GameController.cloneWingmanBonus) / 100f);
        }

        // Treats the inherited speed field as a percentage of the default speed, jittered by
        // ±Tolerance and cut by enemySpeedMod. A default of 20, speed 100, no jitter and a mod of
        // 10 give 18.
        speed = (PlaneCollection.i.defaultSpeed * ((speed + Random.Range(-Tolerance, Tolerance)) / 100f) *
                 ((100f - GameController.enemySpeedMod) / 100f));
        Wing = (PlaneCollection.i.defaultWings * ((Wing + Random.Range(-Tolerance, Tolerance)) / 100f));

        weapon.robs = false;

        for (int i = 0; i < theWeapon.Length; i++) {
            theWeapon[i].weapon.stats.baseDamage = Power;
        }

        // A nonzero wingmanRegenMod gives a base rate of 1 scaled by that percentage, so a mod of
        // 50 gives 1.5. Otherwise resilliant mode adds healthRegenRateModifier, and with neither
        // the wingman never regenerates.
        if (GameController.wingmanRegenMod != 0) {
            healthRegenRate = 1;
            healthRegenRate *= ((100f + GameController.wingmanRegenMod) / 100f);
        }
        else if (GameController.resilliant) {
            healthRegenRate += healthRegenRateModifier;
        }
        else {
            healthRegenRate = 0;
        }
        Debug.Log("RegenRate: " + healthRegenRate);
    }

    //activated when missiles collide with the wingman
    public override void OnTriggerEnter(Collider col) {
    }

    public void SetWeapon(Weapon weap) {
        weapon.type = weap.type;

        switch (weap.type) {
            case WeaponType.BULLET:
                weapon.Init(playerIndex, 100f, colDamage, weap.bulletUpgrade, null);
                break;
            case WeaponType.MISSILE:
                weapon.Init(playerIndex, 100f, colDamage, weap.missileUpgrade, null);
                break;
            case WeaponType.ENERGY:
                weapon.Init(playerIndex, 100f, colDamage, weap.laserUpgrade, null);
                break;
        } //switch
    }

    //get target and adjust targeting value
    protected void UpdateTargeting() {
        if (isFleeing) {
            canFire = false;
            return;
        }


        if (!enemyTransform) {
            return;
        }

        targetRotation = enemyTransform.position - transform.position;
        enemyAngle = Vector3.Angle(transform.forward, targetRotation);
        // The closest enemy becomes the target once it lies within targetPlayerAngle degrees of
        // the nose.
        if (enemyAngle <= targetPlayerAngle) {
            currentTarget = enemy;
        }
        // While not on the closest enemy, the wingman picks a new target when the current one is
        // gone or has come inside bufferDistance, and it holds fire.
        if (currentTarget != enemy) {
            if (currentTarget == null) {
                GetNextTarget();
            }
            else if (Vector3.Distance(transform.position, currentTarget.transform.position) < bufferDistance) {
                GetNextTarget();
            }
            canFire = false;
        }
        else
        {
            // Coming inside peelDistance starts a flee and runs EndFlee as a coroutine. Firing
            // then needs the target inside firingAngle, no jam, and range of at most fireDistance.
            if (Vector3.Distance(transform.position, currentTarget.transform.position) <= peelDistance) {
                isFleeing = true;
                StartCoroutine(EndFlee());
            }

            if (enemyAngle <= firingAngle && !isJammed && Vector3.Distance(transform.position, currentTarget.transform.position) <= fireDistance) {
                canFire = true;
            }
            else {
                canFire = false;
            }
        }
    }


    protected void FixedUpdate() {
        // Keeps this slot's HUD bar in step with health, filled to 0.8 at full health: 50 of 100
        // armor shows 0.4.
        if (playerIndex > 0 && playerIndex < 5) {
            PlayerManager.Instance.hud.wingmanHealth[playerIndex - 1].fillAmount = (health / Armor) * 0.8f;
        }

        velocity = transform.forward * speed;
        GetComponent<Rigidbody>().velocity = velocity;
        // The body is kinematic in formation, so only the lerps below move it. UpdateMovement
        // turns this off again for free flight.
        GetComponent<Rigidbody>().isKinematic = true;
        if (GameController.gravitationalPilot) {
            throttle = 1;
        }

        // Knight mode skips formation keeping. Otherwise the plane eases toward targetPos at a
        // rate of throttle times stickyness.
        if (!GameController.knight) {
            transform.position = Vector3.Lerp(transform.position, targetPos.position, Time.deltaTime * ((throttle) * stickyness));
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, Time.deltaTime * stickyness);
            model.transform.localRotation = modelRot;
        }



        // Regeneration starts one second after the last hit and adds a share of Armor every
        // physics step. Armor 100, rate 1.5 and modifier 1 heal 1.5 per step until full.
        if (health < Armor && timeLastDamaged + 1f < Time.time) {
            HealWingman((Armor) * (healthRegenRate / 100) * healthRegenRateModifier);
        }

    }


    //finds the closes enemy and transform
    protected void FindEnemy() {
        enemy = Global.FindClosestEnemy(this.gameObject);
        if (enemy != null) {
            enemyTransform = enemy.transform;
        }
    }

    /// <summary>
    /// Steers toward currentTarget on the horizontal plane. The heading turns by at most step
    /// radians per frame, pitch and roll are stripped so only yaw remains, and the model banks by
    /// up to tilt degrees toward the target. With no enemy the offset is zero and the heading is
    /// kept.
    /// </summary>
    protected override void UpdateMovement() {
        GetComponent<Rigidbody>().isKinematic = false;
        velocity = transform.forward * speed;
        GetComponent<Rigidbody>().velocity = velocity;
        if (enemy != null) {
            UpdateTargeting();
            throttle = 1f;

        }
        Vector3 v = Vector3.zero;
        Vector3 h = Vector3.zero;
        float bank = 0;
        var diff = Vector3.zero;
        if (enemy != null) {
            diff = currentTarget.transform.position - transform.position;

        }
        diff.y = 0;

        if (isFleeing) {
            // While fleeing, the sideways offset is halved and mirrored, which turns the plane
            // away from the target's side.
            diff.x = -diff.x / 2;

        }

        var localPos = transform.InverseTransformPoint(transform.position + new Vector3(diff.x, 0, diff.z));

        v = throttle * transform.forward;
        strafeVal = Mathf.Clamp(strafeVal, -1f, 1f);
        h = strafeVal * -transform.right;

        // At full throttle this is 0.1, so the plane turns slowest when flying fastest;
        // rotationMaxRate caps it.
        var speedDifference = 1.1f - throttle;

        Vector3 direction = transform.forward + diff;
        float step = (Wing) * Mathf.Clamp(speedDifference, 0, rotationMaxRate) * (1.1f + Mathf.Abs(strafeVal)) *
                     Time.deltaTime * multi;
        Vector3 newDirection = Vector3.RotateTowards(transform.forward, direction, step, 0.0f);

        transform.rotation = Quaternion.LookRotation(newDirection);
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);

        bank = transform.InverseTransformPoint(transform.position + diff).x;
        bank = Mathf.Clamp(bank, -1, 1);

        Quaternion rot = Quaternion.Euler(new Vector3(0, 0, (bank + -strafeVal) * tilt));

        model.transform.localRotation = Quaternion.Lerp(model.transform.localRotation, rot, Time.deltaTime * 5);

        // Forward speed plus a strafe at a quarter of that speed, all scaled by
        // enemySpeedReductionPct as a percentage.
        GetComponent<Rigidbody>().velocity = ((((v) * speed) + (h * (speed / 4)))) * (GameController.enemySpeedReductionPct / 100f);
    }

    protected void HealWingman(float val) {
        // A wingman below 1 health does not heal, and results are clamped to Armor.
        if (this.health >= 1) {
            this.health += val;
            this.health = Mathf.Clamp(this.health, 0, Armor);
        }
    }

    public void ShootWeapon() {
        // Ammo is refilled before every shot, so wingman weapons never run dry.
        weapon.ammoCount = 100;
        weapon.FireWeapon(1);
    }


    //get hit with a projectile that has a triggercollider
    public override void TakeDamage(float[] hitData) {
        // A negative hitData[0] is ignored by wingmen with a negative playerIndex. hitData[1] carries
        // the damage.
        if (hitData[0] < 0 && playerIndex < 0) {
            return;
        }

        // One-second grace after any hit. The timestamp is refreshed even when hitData[1] is not
        // positive.
        if (timeLastDamaged + 1f > Time.time) {
            return;
        }

        if (hitData[1] > 0) {
            // The amount is reduced in place, so the caller's array holds the reduced value
            // afterward.
            hitData[1] *= damageReductionPercent;
            health -= hitData[1];

            if (SettingsManager.i.loadedData.shouldShowPlayerDamageNumbers) {
                Global.CreateDamagePopup((int)hitData[1], transform);

            }
        }
        timeLastDamaged = Time.time;

        if (health <= 0) {
            if (GameController.scanner) {
                this.GetComponent<EnemyHealthBar>().DeleteIndicator();
            }
            if (playerIndex > 0 && playerIndex < 5) {
                PlayerManager.Instance.hud.wingmanHud[playerIndex - 1].SetActive(false);
            }
            Destroy(this.gameObject);
        }
    }
}
