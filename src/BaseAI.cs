/*
 * Drives an enemy or ally aircraft in Unity. Initialize scales the inspector stats into absolute
 * values and sets health, so it has to run before movement or damage. UpdateMovement picks a
 * player, runs UpdateTargeting and UpdateThrottle, then turns the body, banks the model and writes
 * the Rigidbody velocity. Update runs every frame and reads the shared flags isFleeing,
 * currentTarget and distanceFromPlayer to start flee timers, show smoke and switch damage on or
 * off. TakeDamage takes a three-float array (attacker index, amount, damage type), where a
 * negative amount marks a crit, and on a kill it routes score and tears the object down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


/// <summary>
/// Abstract base for aircraft AI. Start, Initialize, UpdateTargeting, UpdateMovement,
/// GetNextTarget, GetNextCheckpoint, OnTriggerEnter, SlowDown, NormalSpeed and TakeDamage are
/// virtual, so derived classes can replace them.
/// </summary>
public abstract class BaseAI : MonoBehaviour
{
    /// <summary>
    /// Read only in Teleporting, where it flips the facing direction so the aircraft points away
    /// from the player instead of toward it.
    /// </summary>
    public bool isAlly;
    // speed the jet flies at
    public float speed = 0.5f;
    // degree that plane tilts when turning
    public float tilt = 10f;
    // used to limit rotation speed
    protected float rotationMaxRate = 0.6f;
    // multiplier used for rotation
    protected float multi = 0.025f;
    protected float initMulti = 0.025f;
    // angle enemy needs to be at to target player
    public float targetPlayerAngle = 30f;
    // distance the enemy needs to be before firing
    public float fireDistance = 10f;
    // angle enemy needs to be at on the player to fire
    public float firingAngle = 10f;
    // used during peeling phase when being chased
    public float peelDistance = 10f;
    /// <summary>
    /// Seconds that EndPeel waits before it clears isPeeling and isFleeing.
    /// </summary>
    public float peelTime = 1f;
    // distance needed to be away from player to switch targets
    public float bufferDistance = 10f;
    /// <summary>
    /// Update adds frame time to currentStressTime while distanceFromPlayer is within
    /// stressDistance and the AI is not fleeing. When the total reaches stressTimer seconds it
    /// starts a flee. Leaving the range does not reset the total; only EndFlee does.
    /// </summary>
    public float stressDistance = 10f;
    public float stressTimer = 5f;
    // health/armor that the enemy will flee
    public float healthFleePct;
    // throttle values to use when fleeing/chasing
    public float fleeThrottle = 2f;
    /// <summary>
    /// The player's throttle is clamped into this range before matching. minThrottle is also the
    /// throttle used when chasing the player from beyond the match distance.
    /// </summary>
    public float minThrottle;
    public float maxThrottle = 1f;
    // amount of time that needs to pass to fully ease throttle
    public float throttleEaseRate = 5f;
    /// <summary>
    /// Base amounts passed to Global.CalculateDamage on contact. colDamage goes to the other party
    /// and selfColDamage to this aircraft. advTacticsSelfDamage replaces both when advanced tactics
    /// is on.
    /// </summary>
    public float colDamage = 10f;
    public float selfColDamage = 10f;
    public float advTacticsSelfDamage = 20f;
    /// <summary>
    /// Armor, speed and Wing start as percentages of the PlaneCollection defaults and are
    /// overwritten with absolute values in Initialize. Tolerance is the ± random spread added to
    /// each, and Power becomes every turret's baseDamage.
    /// </summary>
    public float Armor;
    public float Power;
    public float Wing;
    public float Tech;
    public float Tolerance;
    // point value of the enemy
    public float scoreValue = 10f;
    /// <summary>
    /// Granted to player 0's Pilot on a kill whose attacker index lies in 0–9.
    /// </summary>
    public int expValue = 10;
    /// <summary>
    /// Scaled by the attacker plane's Special percent and passed to SpecialCooldown on each hit
    /// that passes the shield and DOT-only checks.
    /// </summary>
    public int specialPoints;
    /// <summary>
    /// When set, a kill raises PlayerManager.enemyKilled.
    /// </summary>
    public bool isSpecialTriggerEnemy;
    // explosion when enemy is destoyed
    public GameObject deathExplosion;
    // different explosions to toggle when enemy is taking damage
    private GameObject[] critExplosions = new GameObject[3];
    // checks how long the enemy has spent near the player
    protected float currentStressTime;
    /// <summary>
    /// Guards the peel check so only one EndPeel runs at a time.
    /// </summary>
    protected bool isPeeling;

    /// <summary>
    /// When false, TakeDamage returns at once. CycleShield toggles it, and the ENEMY_RADIUS score
    /// restriction overwrites it every frame in Update.
    /// </summary>
    protected bool canTakeDamage = true;
    [HideInInspector]
    public Vector3 velocity;
    /// <summary>
    /// Seconds that EndFlee waits before it clears the flee state.
    /// </summary>
    public float FleeTimer;
    /// <summary>
    /// Set equal to Armor in Initialize. The health/Armor ratio drives the scanner bar, smoke, the
    /// low-health flee and crit explosions.
    /// </summary>
    protected float health;
    protected float turnChance;
    protected bool isLocked;
    /// <summary>
    /// Set by the peel check, the low-health check and the stress timer. Cleared by EndPeel,
    /// EndFlee and Teleporting.
    /// </summary>
    protected bool isFleeing;
    // if the enemy is in firing range
    [System.NonSerialized]
    public bool canFire;
    [System.NonSerialized]
    public bool isJammed;
    // checks array of targets and chooses one
    public List<GameObject> targets;
    [System.NonSerialized]
    public GameObject currentTarget;
    protected float distanceToTarget;
    // current throttle the AI uses
    [System.NonSerialized]
    public float throttle = 1f;
    /// <summary>
    /// Within this many units of the player, throttle eases toward the player's clamped throttle.
    /// </summary>
    private float throttleMatchDistance = 10f;
    /// <summary>
    /// Cleared for 0.25 s after a peel or flee ends. During that window UpdateMovement treats the
    /// AI as fleeing and strafes away.
    /// </summary>
    private bool canFindPlayer = true;
    /// <summary>
    /// Re-chosen at random among the players on every UpdateMovement call, and null when the chosen
    /// plane is invisible.
    /// </summary>
    protected GameObject player;
    [System.NonSerialized]
    public Transform playerTransform;
    protected Vector3 relativePos;
    protected Quaternion rotationVector;
    protected Quaternion rotQ;
    protected float yRot;
    protected float lastYRot;
    /// <summary>
    /// A direction vector to the player, not a rotation. enemyAngle is the angle in degrees (0–180)
    /// between this and the aircraft's forward.
    /// </summary>
    protected Vector3 targetRotation;
    protected float enemyAngle;
    /// <summary>
    /// Each turret's baseDamage is set from Power in Initialize, and each laserBeam is destroyed on
    /// death.
    /// </summary>
    public EnemyTurret[] theWeapon;
    /// <summary>
    /// Prefab spawned at the death position. While set, Update turns on sparkles unless the prefab
    /// carries a DroppedCoin.
    /// </summary>
    public GameObject powerup;
    public GameObject sparkles;
    public GameObject jammingParticles;
    public GameObject smokeEffect;
    public Image healthBar;
    [System.NonSerialized]
    public float lastDamage;
    [System.NonSerialized]
    public bool isTargeted;

    [HideInInspector]
    public bool canTeleport = true;
    protected float timeLastDamagedByLaser;

    protected float distanceFromPlayer;
    /// <summary>
    /// Compared with the objective's minShots and maxShots when the AMMO score restriction applies.
    /// </summary>
    protected float hitsTaken;

    public GameObject shieldObject;
    public GameObject robParticles;

    [System.NonSerialized]
    public bool isSlowed;
    public GameObject[] flameParticles;
    /// <summary>
    /// Lateral input kept in [-1, 1]. While turning is disabled it keeps its last value across
    /// frames.
    /// </summary>
    protected float strafeVal;
    public GameObject model;
    /// <summary>
    /// The model's local yaw at Start. The bank target reuses it so that banking changes only the
    /// roll.
    /// </summary>
    protected float startingY;

    /// <summary>
    /// Next index for GetNextCheckpoint, wrapped to 0 once it reaches targets.Count.
    /// </summary>
    private int targetIndex;
    /// <summary>
    /// Limits advanced-tactics contact damage to one hit per CollisionCooldown.
    /// </summary>
    private bool collided;

    /// <summary>
    /// Caches the three hit-explosion children by name. Each child must exist, because Find returns
    /// null and reading .gameObject from it throws.
    /// </summary>
    public virtual void Start()
    {
        startingY = model.transform.localEulerAngles.y;
        critExplosions[0] = transform.Find("PAPER_ExplosionHIT_1").gameObject;
        critExplosions[1] = transform.Find("PAPER_ExplosionHIT_2").gameObject;
        critExplosions[2] = transform.Find("PAPER_ExplosionHIT_3").gameObject;
    }
    /// <summary>
    /// Started on each crit explosion. After half a second it turns off all three explosions, not
    /// only the one that was shown.
    /// </summary>
    public IEnumerator DisableExplosion()
    {
        yield return new WaitForSeconds(0.5f);
        foreach (GameObject obj in critExplosions)
        {
            if (obj != null)
            {
                obj.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Armor becomes |defaultArmor × (Armor ± Tolerance)/100 × (100 + enemyHealthMod)/100|. For
    /// example, default 200, Armor 50, Tolerance 0 and mod 20 give 200 × 0.5 × 1.2 = 120. Speed
    /// uses (100 − enemySpeedMod), so a positive mod slows enemies. The values are overwritten in
    /// place, so a second call scales them again.
    /// </summary>
    public virtual void Initialize()
    {
        Armor = Mathf.Abs((PlaneCollection.i.enemyDefaultArmor * ((Armor + Random.Range(-Tolerance, Tolerance)) / 100) * ((100f + GameController.enemyHealthMod) / 100f)));
        speed = Mathf.Abs((PlaneCollection.i.enemyDefaultSpeed * ((speed + Random.Range(-Tolerance, Tolerance)) / 100) * ((100f - GameController.enemySpeedMod) / 100f)));
        Wing = Mathf.Abs((PlaneCollection.i.enemyDefaultWings * ((Wing + Random.Range(-Tolerance, Tolerance)) / 100)));


       
        // Hardcore multiplies armor by five and sets every turret's damage to five times Power.
        // Otherwise the damage is Power itself.
        if (GameController.isHardcore)
        {
            Debug.Log("hardcore");
            Armor = Armor * 5;
            for (int i = 0; i < theWeapon.Length; i++)
            {
                theWeapon[i].weapon.stats.baseDamage = Power * 5;
            }

        } else
        {
            for (int i = 0; i < theWeapon.Length; i++)
            {
                theWeapon[i].weapon.stats.baseDamage = Power;
            }
        }
        // Health is set only after Armor is scaled, so the aircraft starts at full health.
        health = Armor;
        throttle = 1;
        FindPlayer();
        // The shield cycle starts only when the active objective has the ENEMY_SHIELDS modifier.
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.ENEMY_SHIELDS))
        {
            StartCoroutine(CycleShield());
        }
    }

    /// <summary>
    /// The integer Random.Range excludes its upper bound, so any slot from 0 to numPlayers−1 can be
    /// chosen. An invisible plane clears both player and playerTransform. An empty slot clears
    /// player but leaves playerTransform as it was.
    /// </summary>
    protected void FindPlayer()
    {
        player = PlayerManager.Instance.players[Random.Range(0, PlayerManager.Instance.numPlayers)];

        // if the plane is invisible, don't set the player to it
        if (player && player.GetComponent<Plane>().isInvisible)
        {
            player = null;
            playerTransform = null;
        }

        // if the chosen player isn't invisible, set the player & transform
        if (player != null)
        { 
            playerTransform = player.transform;
        } 

    }

    /// <summary>
    /// Does nothing useful while fleeing or without a player transform. Otherwise it takes the
    /// player as target when the player is in the front cone, advances waypoints, starts peels and
    /// decides canFire.
    /// </summary>
    protected virtual void UpdateTargeting()
    {
        // don't target anything when fleeing
        if (isFleeing)
        {
            canFire = false;
            return;
        }

        // check for player
        if (!playerTransform)  {
            return;
        }

        // checks enemy angle to target
        targetRotation = playerTransform.position - transform.position;
        enemyAngle = Vector3.Angle(transform.forward, targetRotation);

        // check if the player is in front
        if (enemyAngle <= targetPlayerAngle)
        {

            currentTarget = player;

        }

        // check if the enemy reached the current target
        if (currentTarget != player && currentTarget != null)
        {
          
            // if the enemy is close to the target
            if (Vector3.Distance(transform.position, currentTarget.transform.position) < bufferDistance)
            {
                GetNextTarget();
            }
            
            // stop firing
            canFire = false;


        }
        // else if its not null
        else if (currentTarget != null)
        {
            // check peeling and fleeing status
            if (Vector3.Distance(transform.position, currentTarget.transform.position) <= peelDistance && !isPeeling)
            {
                isFleeing = true;
                isPeeling = true;
                StartCoroutine(EndPeel());
            }

            // check firing angle & range
            if ((enemyAngle <= firingAngle) && !isJammed && Vector3.Distance(transform.position, currentTarget.transform.position) <= fireDistance)
            {
                // in range and angle to fire
                canFire = true;
            }   else {
                // out of range and/or firing angle
                canFire = false;
            }
        }
    }


    /// <summary>
    /// Ends a peel after peelTime, then blocks player-seeking for a further 0.25 s.
    /// </summary>
    public IEnumerator EndPeel()
    {
        yield return new WaitForSeconds(peelTime);
        isPeeling = false;
        isFleeing = false;
        canFindPlayer = false;
        yield return new WaitForSeconds(.25f);
        canFindPlayer = true;
    }

    /// <summary>
    /// Resets the stress total right away, then ends the flee after FleeTimer seconds and blocks
    /// player-seeking for 0.25 s.
    /// </summary>
    public IEnumerator EndFlee()
    {
        currentStressTime = 0f;
        yield return new WaitForSeconds(FleeTimer);
        isFleeing = false;
        isPeeling = false;
        canFindPlayer = false;
        yield return new WaitForSeconds(.25f);
        canFindPlayer = true;
    }

    /// <summary>
    /// Needs player and playerTransform set; UpdateMovement calls it only after checking player. It
    /// also refreshes distanceFromPlayer, which Update reads. The goals in priority order are: the
    /// matched player throttle when close, minThrottle when chasing the player from farther away,
    /// fleeThrottle when fleeing, and maxThrottle otherwise. For example, throttle 1 easing toward
    /// 0.5 with t ≈ 0.083 becomes about 0.958 after one frame.
    /// </summary>
    public void UpdateThrottle()
    {
        // checks the player's throttle %
        distanceFromPlayer = Vector3.Distance(transform.position, playerTransform.position);
        float playerThrottle = player.GetComponent<Plane>().throttle;

        // clamps it to the min & max value of the enemy
        playerThrottle = Mathf.Clamp(playerThrottle, minThrottle, maxThrottle);

        // if within distance + targeting player + not fleeing, match the player's throttle
        if (distanceFromPlayer <= throttleMatchDistance && currentTarget == player && !isFleeing)
        {
            throttle = Mathf.Lerp(throttle, playerThrottle, throttleEaseRate * Time.deltaTime);
        }
            // if targeting player, not fleeing, and out of distance slow them down
        else if (currentTarget == player && !isFleeing)
        {
            throttle = Mathf.Lerp(throttle, minThrottle, throttleEaseRate * Time.deltaTime);
        }
            // if fleeing, activate the flee speed
        else if (isFleeing)
        {
            throttle = Mathf.Lerp(throttle, fleeThrottle, throttleEaseRate * Time.deltaTime);
        }
            // if not, go back to max throttle
        else
        {
            throttle = Mathf.Lerp(throttle, maxThrottle, throttleEaseRate * Time.deltaTime);
        }
    }

    /// <summary>
    /// Runs every frame from Update and checks only player 0. If the line from this aircraft to
    /// that player first hits a Boundary collider, that collider's EnemyTeleporter moves this
    /// aircraft's CapsuleCollider.
    /// </summary>
    public void CheckIfOutOfBounds()
    {
        if (PlayerManager.Instance.players[0] == null)
            return;

        if (!PlayerManager.Instance.players[0].activeInHierarchy)
            return;

        RaycastHit hit;
        if (Physics.Linecast(transform.position, PlayerManager.Instance.players[0].transform.position, out hit))
        {
            if (hit.collider.tag == "Boundary")
            {
                canTeleport = true;
                hit.collider.GetComponent<EnemyTeleporter>().TeleportObject(GetComponent<CapsuleCollider>());
                Debug.Log("Trying to teleport");
            }
        }
    }


    /// <summary>
    /// Order matters here. Targeting and throttle must run before steering, because the steering
    /// reads currentTarget, throttle and the flee flags.
    /// </summary>
    protected virtual void UpdateMovement()
    {
       
        FindPlayer();
        if (player != null)
        {
            // While this pilot's special is active, the aircraft is frozen and the rest of the
            // movement step is skipped.
            if (player.GetComponent<Plane>().isSpecialActive && player.GetComponent<Pilot>().pilot == Characters.ANDREA)
            {
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                return;
            }
            // if there is a player, run targeting and allow to choose targets other than them
            UpdateTargeting();
            UpdateThrottle();
        }

        // Under the ENEMY_LEAVES_SCREEN condition, ObjectiveEarned is called on every frame that
        // the distance is at least enemyRadius.
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>()
            && ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameOverCondition(Conditions.GameOverConditions.ENEMY_LEAVES_SCREEN))
        {
            if (playerTransform)
            {
                distanceFromPlayer = Vector3.Distance(transform.position, playerTransform.position);
                if (distanceFromPlayer >= ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().enemyRadius)
                {
                    ObjectiveManager.i.ObjectiveEarned();
                }
            }
        }

        Vector3 verticalPosition = Vector3.zero;
        Vector3 horizontalPosition = Vector3.zero;
        float planeTilt = 0;

        // temporarily change x value for backing up/strafing until angle is decided
        Vector3 temporaryRot = Vector3.zero;
        if (player != null)
        {
            temporaryRot = currentTarget.transform.position - transform.position;
        }
        // The target offset is flattened onto the horizontal plane.
        temporaryRot.y = 0f;
        // if fleeing or ignoring the player, back away/strafe away
        if (isFleeing || !canFindPlayer) { 
            // Fleeing mirrors and halves the world-x offset but keeps z. For example, (10, 0, 4)
            // becomes (-5, 0, 4), which steers sideways away from the target.
            temporaryRot.x = -temporaryRot.x/2;
        }

        // transform rotation
        Vector3 targetRot = (transform.InverseTransformPoint(transform.position + new Vector3(temporaryRot.x, 0, temporaryRot.z)));

        // if turning isn't disabled
        if (!ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.DISABLED_TURNING))
        {
            // For example, a target 3 units to the local right at throttle 0.5 gives -1.5, which
            // is clamped to -1 below. Multiplying by -right then pushes the aircraft toward the
            // target's side.
            strafeVal = -targetRot.x * throttle;
        }
        

        verticalPosition = throttle * transform.forward;
        
        // clamp value between -1 and 1
        strafeVal = Mathf.Clamp(strafeVal, -1f, 1f);
        horizontalPosition = strafeVal * -transform.right;



        // rotation code
        float speedDifference = 1.1f - throttle;
        // The offset is not normalized, so a distant target dominates the forward term in the aim
        // direction.
        Vector3 targetMove = transform.forward + temporaryRot;
        var maxMove = Wing * Mathf.Clamp(Mathf.Abs(speedDifference), 0f, rotationMaxRate / 2) * (1.1f + Mathf.Abs(strafeVal)) * Time.deltaTime * multi;
        var smooth = Vector3.RotateTowards(transform.forward, targetMove, maxMove, 0f);
        transform.rotation = Quaternion.LookRotation(smooth);
        // Pitch and roll are zeroed so the body only yaws. The visible bank is applied to the
        // model instead.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);


        // barrel towards the player
        planeTilt = transform.InverseTransformPoint(transform.position + temporaryRot).x;

        planeTilt = Mathf.Clamp(planeTilt, -1f, 1f);

        var targetTilt = Quaternion.Euler(0, startingY, ((planeTilt) + -strafeVal) * tilt);
        model.transform.localRotation = Quaternion.Lerp(model.transform.localRotation, targetTilt, Time.deltaTime * 5);

        // Set velocity to plane
        GetComponent<Rigidbody>().velocity = (((verticalPosition * speed) + (horizontalPosition * (speed / 4))) * (GameController.enemySpeedReductionPct / 100f));
        velocity = GetComponent<Rigidbody>().velocity;

    }

    /// <summary>
    /// Always returns true.
    /// </summary>
    public bool IsInBounds()
    {
        return true;
    }

    /// <summary>
    /// Redraws at random until the candidate is neither the current target nor out of bounds
    /// according to its EnemyMarker. Once attempts reaches targets.Count − 2, the player replaces
    /// the candidate; with 5 targets that happens on the third redraw. An empty list makes the
    /// first index throw.
    /// </summary>
    protected virtual void GetNextTarget()
    {
        int attempts = 0;

        GameObject candidate = targets[Random.Range(0, targets.Count)];
        // if out of bounds, go for another target
        while (candidate == currentTarget || !candidate.GetComponent<EnemyMarker>().IsInBounds())
        {
            candidate = targets[Random.Range(0, targets.Count)];
            attempts++;

            // fail safe
            if (attempts >= targets.Count - 2)
            {
                candidate = player;
            }
        }

        currentTarget = candidate;
    }

    /// <summary>
    /// Round-robin over targets: with three entries it yields 0, 1, 2, 0, and so on.
    /// </summary>
    protected virtual void GetNextCheckpoint()
    {
        if (targetIndex >= targets.Count)
        {
            targetIndex = 0;
        }


        currentTarget = targets[targetIndex];
        targetIndex++;
    }

    private IEnumerator CollisionCooldown()
    {
        yield return new WaitForSeconds(5f);
        collided = false;
    }

    /// <summary>
    /// hitData slots are [0] the other party's player index, [1] the damage and [2] the damage
    /// type. Self-damage carries the other party's index, so a kill caused by the collision is
    /// credited to them. With advanced tactics on, only Player contact counts: it shows "Miss" and
    /// damages only this aircraft, at most once per 5 s.
    /// </summary>
    public virtual void OnTriggerEnter(Collider col)
    {
        if (GameController.advanedTactics && col.CompareTag("Player"))
        {
            if (!collided)
            {
                collided = true;
                Global.CreateStringPopup(gameObject.transform, "Miss");
                float[] collisionDamage = new float[3];
                collisionDamage[0] = col.GetComponent<Plane>().playerIndex;
                collisionDamage[1] = Global.CalculateDamage(advTacticsSelfDamage, col.transform, 0);
                collisionDamage[2] = 0;
                TakeDamage(collisionDamage);
                StartCoroutine(CollisionCooldown());

            }



        }
        else if (!GameController.advanedTactics)
        {
            if (col.CompareTag("Player"))
            {
                float[] collisionDamage = new float[3];
                collisionDamage[0] = col.GetComponent<Plane>().playerIndex;
                collisionDamage[1] = Global.CalculateDamage(colDamage, col.transform, 0);
                collisionDamage[2] = (int)DamageType.COLLISION;
                // Players receive the damage through a ReceiveDamage message, while allies and
                // wingmen receive TakeDamage.
                col.gameObject.SendMessage("ReceiveDamage", collisionDamage, SendMessageOptions.DontRequireReceiver);

                float[] selfCollisionDamage = new float[3];
                selfCollisionDamage[0] = col.GetComponent<Plane>().playerIndex;
                selfCollisionDamage[1] = Global.CalculateDamage(selfColDamage, col.transform, 0);
                selfCollisionDamage[2] = 0;
                TakeDamage(selfCollisionDamage);
            }
            else if (col.CompareTag("Ally"))
            {
                float[] collisionDamage = new float[3];
                collisionDamage[0] = col.GetComponent<WingmanAlly>().playerIndex;
                collisionDamage[1] = Global.CalculateDamage(colDamage, col.transform, 0);
                collisionDamage[2] = (int)DamageType.COLLISION;

                col.gameObject.SendMessage("TakeDamage", collisionDamage, SendMessageOptions.DontRequireReceiver);

                float[] selfCollisionDamage = new float[3];
                selfCollisionDamage[0] = col.GetComponent<Wingman>().playerIndex;
                selfCollisionDamage[1] = Global.CalculateDamage(selfColDamage, col.transform, 0);
                selfCollisionDamage[2] = (int)DamageType.COLLISION;
                TakeDamage(selfCollisionDamage);


            }
            else if (col.CompareTag("Wingman"))
            {

                float[] collisionDamage = new float[3];
                collisionDamage[0] = col.GetComponent<Wingman>().playerIndex;
                collisionDamage[1] = Global.CalculateDamage(colDamage, col.transform, 0);
                collisionDamage[2] = (int)DamageType.COLLISION;

                col.gameObject.SendMessage("TakeDamage", collisionDamage, SendMessageOptions.DontRequireReceiver);

                float[] selfCollisionDamage = new float[3];
                selfCollisionDamage[0] = col.GetComponent<Wingman>().playerIndex;
                selfCollisionDamage[1] = Global.CalculateDamage(selfColDamage, col.transform, 0);
                selfCollisionDamage[2] = (int)DamageType.COLLISION;
                TakeDamage(selfCollisionDamage);
            }
        }
    }

    /// <summary>
    /// The jam lasts as long as player 0's specialTime.
    /// </summary>
    public void Jam()
    {
        if (jammingParticles)
        {
            jammingParticles.SetActive(true);
        }
        isJammed = true; StartCoroutine(Unjam()); }

    public IEnumerator Unjam()
    {
        yield return new WaitForSeconds(PlayerManager.Instance.players[0].GetComponent<Plane>().specialTime);
        isJammed = false;
        if (jammingParticles)
        {
            jammingParticles.SetActive(false);
        }
    }

    /// <summary>
    /// Cuts speed to 0.1% for 5 s. NormalSpeed later divides by the same factor to restore it.
    /// </summary>
    public virtual void SlowDown()
    {
        if (!isSlowed)
        {
            isSlowed = true;
            speed = speed * .001f;
            StartCoroutine(NormalSpeed());
        }

    }

    public virtual IEnumerator NormalSpeed()
    {
        yield return new WaitForSeconds(5f);
        speed = speed / .001f;
        isSlowed = false;
    }
    /// <summary>
    /// Pauses the model's particles until the end of the frame, clears the flee state, then faces
    /// the player. The turn limit of 1000·dt radians exceeds π at normal frame rates, so the
    /// aircraft turns fully in one step.
    /// </summary>
    public void Teleporting()
    {
        canTeleport = false;
        ParticleSystem[] particles = model.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem obj in particles)
        {
            obj.Pause(true);
        }
        isFleeing = false;
        isPeeling = false;
        StartCoroutine(DoneTeleporting());

        if (player == null)
        {
            FindPlayer();
            if (player == null)
                return;
        }

        Vector3 targetRot = (player.transform.position - transform.position);

        float maxMove = 1000f * Time.deltaTime;
        var smooth = Vector3.RotateTowards(transform.up, targetRot, maxMove, 0f);
        if (isAlly)
        {
            smooth = -smooth;
        }
        transform.rotation = Quaternion.LookRotation(smooth);
    }
    public IEnumerator DoneTeleporting()
    {
        yield return new WaitForEndOfFrame();
        canTeleport = true;
        ParticleSystem[] particles = model.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem obj in particles)
        {
            obj.Play();
        }
    }

    /// <summary>
    /// distanceFromPlayer here is the value left by the last UpdateThrottle or UpdateMovement call,
    /// not one measured in this frame.
    /// </summary>
    public void Update()
    {
        CheckIfOutOfBounds();
        if (powerup != null && !sparkles.activeInHierarchy && !powerup.GetComponent<DroppedCoin>())
        {
            sparkles.SetActive(true);
        }
        if (GameController.scanner)
        {
            GetComponent<EnemyHealthBar>().fillPercent = (health / Armor);
        }
        // Smoke is shown below 30% health and hidden otherwise.
        if (((health / Armor) < 0.3f) && smokeEffect != null)
        {
            smokeEffect.SetActive(true);
        }

        else if (smokeEffect != null)
        {
            smokeEffect.SetActive(false);
        }

        // check health fleeing
        if ((health / Armor) < (healthFleePct / 100f) && (currentTarget == player && !isFleeing))
        {
            isFleeing = true;
            StartCoroutine(EndFlee());
        }

        // track the player proximity
        if (distanceFromPlayer <= stressDistance && !isFleeing)
        {
            currentStressTime += Time.deltaTime;

            // run away if the stress has been too high for too long
            if (currentStressTime >= stressTimer)
            {
                isFleeing = true;
                StartCoroutine(EndFlee());
            }

        }

        if (Time.time > timeLastDamagedByLaser + .5f)
        {
            isTargeted = false;
        }

        // run score checks
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasScoreRestriction(Conditions.ScoreRestrictions.ENEMY_RADIUS))
        {
            if (distanceFromPlayer >= ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().enemyMinProximity &&
                distanceFromPlayer <= ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().enemyMaxProximity)
            {
                if (shieldObject != null)
                {
                    shieldObject.SetActive(true);
                }
                
                canTakeDamage = true;
            } else
            {
                if (shieldObject != null)
                {
                    shieldObject.SetActive(false);

                }
                canTakeDamage = false;
            }

        }

    }

    /// <summary>
    /// Blocks damage for shieldOnTime with the shield shown, then allows it for shieldOffTime, then
    /// starts itself again. Unity stops the chain when the object is destroyed.
    /// </summary>
    public IEnumerator CycleShield()
    {
        if (shieldObject != null)
        {
            shieldObject.SetActive(true);
        }
        canTakeDamage = false;
        yield return new WaitForSeconds(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().shieldOnTime);

        if (shieldObject != null)
        {
            shieldObject.SetActive(false);
        }
        canTakeDamage = true;
        yield return new WaitForSeconds(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().shieldOffTime);
        StartCoroutine(CycleShield());

    }

    /// <summary>
    /// The checks run in order: shield, laser marking, DOT-only, attacker lookup, special cooldown,
    /// modifier rejection, then damage. A negative amount is a crit, and only its absolute value is
    /// subtracted.
    /// </summary>
    public virtual void TakeDamage(float[] hitData)
    {


        if (!canTakeDamage || health < 0)
        {
            return;
        }

        // Laser hits are marked before the DOT-only filter, so a laser hit that is later ignored
        // still sets isTargeted.
        if ((int)hitData[2] == (int)DamageType.LASER)
        {
            isTargeted = true;
            timeLastDamagedByLaser = Time.time;
        }


        // check if only can take damage from special
        if ((int)hitData[2] != (int)DamageType.DOT && ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.DOT_ONLY))
        {
            return;
        }

        // Wingman indices fold onto a player. For example, index 5 with 2 players gives player 1.
        GameObject opponent = PlayerManager.Instance.players[((int)hitData[0] % PlayerManager.Instance.numPlayers)];
        if (opponent == null)
        {
            return;
        }
        // For example, specialPoints 10 with Special 50 gives 5. This is applied even when a
        // modifier below then rejects the damage.
        float mod = (specialPoints * (opponent.GetComponent<Plane>().Special / 100f));
        opponent.GetComponent<Pilot>().SpecialCooldown(mod);

        // ignore the damage if the objective's modifiers forbid it
        if (opponent.GetComponent<Plane>().HealthPercent() > 0.2f && ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.DAMAGE_WITH_LOW_HEALTH_ONLY)
            || ((!(opponent.GetComponent<Plane>().isSpecialActive)) && ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.DAMAGE_WITH_SPECIAL))
            || ((int)hitData[2] != (int)DamageType.DOT && ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.DOT_ONLY))
            || (hitData[0] < PlayerManager.Instance.numPlayers && (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.WINGMAN_DAMAGE_ONLY))))

        {

            return;
        }



        // The amount is capped at the remaining health. Because the capped value is positive, a
        // killing crit larger than the remaining health takes the normal-hit branch. For example,
        // health 30 and a hit of -12 leaves 18 and shows a crit of 12.
        if (Mathf.Abs(hitData[1]) > health)
        {
            hitData[1] = health;
        }
        health = health - Mathf.Abs(hitData[1]);
        InGameStatTracker.i.AddDamageDealt(hitData[1]);

        if (hitData[1] < 0)
        {
            if (SettingsManager.i.loadedData.shouldShowEnemyDamageNumbers)
            {
                Global.CreateCritPopup(Mathf.Abs((int)hitData[1]), gameObject.transform);
            }
            int index = Random.Range(0, 3);
            if (critExplosions[index] != null)
            {
                critExplosions[index].SetActive(true);
            }
            StartCoroutine(DisableExplosion());
        }
        else
        {
            if (SettingsManager.i.loadedData.shouldShowEnemyDamageNumbers)
            {
                Global.CreateDamagePopup((int)hitData[1], gameObject.transform);
            }
            // A normal hit shows a crit explosion only half the time, and only at or below half
            // health.
            if (Random.value >= 0.5f && (health / Armor) <= .5f)
            {
                int index = Random.Range(0, 3);
                if (critExplosions[index] != null)
                {
                    critExplosions[index].SetActive(true);
                }
                StartCoroutine(DisableExplosion());
            }

        }

        hitsTaken++;
        lastDamage = Time.time;

        // check for death
        if (health <= 0 && Mathf.Abs(hitData[1]) > 0)
        {
            if (TutorialManager.Instance.tutorial.Count != 0 && TutorialManager.Instance.tutorial.Count > TutorialManager.Instance.messageIndex &&
                TutorialManager.Instance.tutorial[TutorialManager.Instance.messageIndex].startingTrigger == TutorialStartTriggers.ENEMYDEFEATED &&
                !TutorialManager.Instance.tutorial[TutorialManager.Instance.messageIndex].hasSpoken)
            {
                Debug.Log("Destroyed Enemy");
                PlayerManager.Instance.menuManager.ShowMenu(TutorialManager.Instance);
                TutorialManager.Instance.tutorial[TutorialManager.Instance.messageIndex].hasSpoken = true;
                TutorialManager.Instance.StartNextMessage();


            }
         
            if (powerup != null)
            {
                Instantiate(powerup, transform.position, Quaternion.identity);
            }

            // track score
            GameObject playerManager = PlayerManager.Instance.gameObject;
            if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>())
            {
              
                // WINGMAN_KILLS credits the player only when the attacker index exceeds
                // numPlayers.
                if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasScoreRestriction(Conditions.ScoreRestrictions.WINGMAN_KILLS) && (int)hitData[0] > PlayerManager.Instance.numPlayers)
                {
                    playerManager.GetComponent<PlayerManager>().AddScore((int)hitData[0] % PlayerManager.Instance.numPlayers, scoreValue);
                } else if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasScoreRestriction(Conditions.ScoreRestrictions.SPECIAL_KILLS) && (opponent.GetComponent<Plane>().isSpecialActive))
                {
                    playerManager.GetComponent<PlayerManager>().AddScore((int)hitData[0] % PlayerManager.Instance.numPlayers, scoreValue);
                }
                else if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasScoreRestriction(Conditions.ScoreRestrictions.MINIMUM_DAMAGE) && (Mathf.Abs(hitData[1]) >= ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().damageThreshold))
                {
                    playerManager.GetComponent<PlayerManager>().AddScore((int)hitData[0] % PlayerManager.Instance.numPlayers, scoreValue);
                }
                else if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasScoreRestriction(Conditions.ScoreRestrictions.COLLISION_KILLS) && (int)hitData[2] == (int)DamageType.COLLISION)
                {
                    playerManager.GetComponent<PlayerManager>().AddScore((int)hitData[0] % PlayerManager.Instance.numPlayers, scoreValue);
                }
                else if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasScoreRestriction(Conditions.ScoreRestrictions.AMMO) && hitsTaken >= ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().minShots && hitsTaken <= ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().maxShots)
                {
                    playerManager.GetComponent<PlayerManager>().AddScore((int)hitData[0] % PlayerManager.Instance.numPlayers, scoreValue);
                }
                else if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasScoreRestriction(Conditions.ScoreRestrictions.ENEMY_RADIUS) && distanceFromPlayer >= ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().enemyMinProximity && distanceFromPlayer <= ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().enemyMaxProximity)
                {
                    playerManager.GetComponent<PlayerManager>().AddScore((int)hitData[0] % PlayerManager.Instance.numPlayers, scoreValue);
                }
                else if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasScoreRestriction(Conditions.ScoreRestrictions.POWERUP_KILLS))
                {
                    playerManager.GetComponent<PlayerManager>().AddScore((int)hitData[0] % PlayerManager.Instance.numPlayers, scoreValue);

                }
                else if (hitData[0] >= 0 && hitData[0] < 10)
                {
                    playerManager.GetComponent<PlayerManager>().AddScore((int)hitData[0] % PlayerManager.Instance.numPlayers, scoreValue);
                }
                else
                {
                    playerManager.GetComponent<PlayerManager>().AddAllyScore((int)hitData[0], scoreValue);
                }
            }
            else if (hitData[0] >= 0 && hitData[0] < 10)
            {
                playerManager.GetComponent<PlayerManager>().AddScore((int)hitData[0] % PlayerManager.Instance.numPlayers, scoreValue);
            }
            else
            {
                playerManager.GetComponent<PlayerManager>().AddAllyScore((int)hitData[0], scoreValue);
            }

            // Experience always goes to player 0, for any attacker index from 0 to 9.
            if ((hitData[0] >= 0 && hitData[0] < 10))
            {
                PlayerManager.Instance.players[0].GetComponent<Pilot>().AddExp(expValue);
                InGameStatTracker.i.AddEnemiesDestroyed();
            }
            // The enemy is removed from EnemyManager's list before the wave update receives its
            // score value.
            EnemyManager.Instance.enemies.Remove(gameObject);
            EnemyManager.Instance.UpdateWave(scoreValue);

            AudioManager.PlayClipByName("Enemy Explosion", SoundManager.GetVolumeSFX());
            Instantiate(deathExplosion, transform.position, transform.rotation);

            // destroy its laser
            for (int i = 0; i < theWeapon.Length; i++)
            {


                if (theWeapon[i] != null && theWeapon[i].weapon.laserBeam != null)
                {


                    Destroy(theWeapon[i].weapon.laserBeam);
                }
            }
            // Requires an Indicator component on this object.
            GetComponent<Indicator>().DeleteIndicator();
            if (GameController.scanner) { GetComponent<EnemyHealthBar>().DeleteIndicator(); }
            if (isSpecialTriggerEnemy)
            {

                PlayerManager.Instance.enemyKilled = true;
            }
            Destroy(gameObject);
        }
    }


    // Used to destroy the enemy without awarding score
    public void Dest()
    {

        AudioManager.PlayClipByName("Enemy Explosion", SoundManager.GetVolumeSFX());
        Instantiate(deathExplosion, transform.position, transform.rotation);

        // destroy its laser
        for (int i = 0; i < theWeapon.Length; i++)
        {


            if (theWeapon[i] != null && theWeapon[i].weapon.laserBeam != null)
            {


                Destroy(theWeapon[i].weapon.laserBeam);
            }
        }
        GetComponent<Indicator>().DeleteIndicator();
        if (GameController.scanner) { GetComponent<EnemyHealthBar>().DeleteIndicator(); }
        Destroy(gameObject);
    }
}
