/*
 * A chargeable energy shot that grows while its owner holds fire, flies loose on release, and
 * shrinks back toward scale 1 as it travels. Launch starts either ChargeUp or SetLoose. SetLoose
 * detaches the ball, sets its velocity through SetVelocity and starts ShrinkBall. While launched,
 * Update attaches pooled electrical lasers to nearby enemies, with damage scaled by localScale.x.
 * Each DealDamage call takes off one shrink step, and only when the scale reaches 1 does the ball
 * explode, return its lasers and pool itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//  This is the code that controls the behavior of the player shots
public class EnergyBall : Projectile {

    private GameObject target;

    private bool launched = false;

    public float f_startingScale = 1;

    private Vector3 parentVelocity;

    private bool damagePlayer = false;
    private bool b_fire;

    private float f_growthPerCycle;
    private float f_shrinkPerCycle;

    public float f_maxScale;
    private float f_upgradeScale;
    public float f_maxChargeTime;
    private float baseDamage;
    public float stringDistance;

    protected List<GameObject> laserBeams;


    //  set up the initial values used in the Bullet
    public void Init(int pIndex, float damage, float critPct, int upgrade, WeaponType type, float speed, float areaDmg, float areaRng, float exploDuration, float lifespan, int pos, Transform spawnTrans){
        // Resets everything a pooled instance may still carry from its previous flight before it
        // is reused.
        destroyTime = 0.1f;
        launched = false;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        laserBeams = new List<GameObject>();
        damagePlayer = false;
       baseDamage = damage;
        gameObject.transform.SetParent(spawnTrans.parent, true);
        Vector3 scale = new Vector3(f_startingScale, f_startingScale, f_startingScale);
        transform.localScale = scale;
        GetComponent<Rigidbody>().isKinematic = true;
        // Moves f_maxScale by the change in upgrade since the last Init. With maxScale 3 and a
        // first upgrade of 2, it becomes 5; a later Init with upgrade 2 leaves it at 5.
        f_maxScale += upgrade - f_upgradeScale;
        f_upgradeScale = upgrade;
        base.Init(pIndex, damage, critPct, upgrade, type, speed, areaDmg, areaRng, exploDuration, lifespan, pos, spawnTrans);
        // Charge rate in scale units per second of charge. ChargeUp adds a tenth of it every 0.1
        // s. For example, maxChargeTime 2, max 5 and start 1 give 0.5, so each step adds 0.05.
        f_growthPerCycle = f_maxChargeTime / (f_maxScale - f_startingScale);
        // This runs after base.Init because it reads lifeTime. With lifeTime 4 and a scale span of
        // 4 the rate is 0.5, so each 0.1 s step of ShrinkBall or DealDamage removes 0.05.
        f_shrinkPerCycle = lifeTime / 2 / (f_maxScale - f_startingScale);

    }

    public override void Launch () {
        base.Launch();
        // Only a real player slot can charge; allies, clones and other indices go straight to
        // SetLoose.
        b_fire = playerIndex < PlayerManager.Instance.numPlayers && playerIndex >= 0 && PlayerManager.Instance.players[playerIndex].GetComponent<Plane>().fire;

        if (b_fire) {
            StartCoroutine(ChargeUp());
        }
        else {
            SetLoose();
        }
    }

    public void SetVelocity() {
        // playerIndex encodes the owner: 0 to numPlayers-1 is a player, 20 to 99 is
        // allies[index-20], and -20 to -999 is a clone at |index+20|, so -23 gives clones[3].
        if (playerIndex < PlayerManager.Instance.numPlayers && playerIndex >= 0) {
            // A player flying with negative throttle adds no inherited velocity.
            if (PlayerManager.Instance.players[playerIndex].GetComponent<Plane>().throttle >= 0)
                parentVelocity = PlayerManager.Instance.players[playerIndex].GetComponent<Rigidbody>().velocity;
            else
                parentVelocity = Vector3.zero;

        } else if (playerIndex >= 20 && playerIndex < 100) {
            parentVelocity = PlayerManager.Instance.allies[playerIndex - 20].GetComponent<WingmanAlly>().velocity;

        } else if (playerIndex <= -20 && playerIndex>-1000){
            parentVelocity = EnemyManager.Instance.clones[Mathf.Abs(playerIndex + 20)].GetComponent<EnemyPilotClone>().velocity;
            // Clone-fired balls are the only ones that hurt players, which also picks the layer
            // below and the tag OnTriggerEnter reacts to.
            damagePlayer = true;

        } else if (GameController.knight) {
            // Here playerIndex-1 serves as both the player index and the wingman index.
            parentVelocity = PlayerManager.Instance.players[playerIndex - 1].GetComponent<Plane>().myWingmen[playerIndex - 1].GetComponent<Rigidbody>().velocity;
        } else {
            parentVelocity = PlayerManager.Instance.players[0].GetComponent<Rigidbody>().velocity;
        }

        if (damagePlayer)
            gameObject.layer = LayerMask.NameToLayer("Enemy");
        else
            gameObject.layer = LayerMask.NameToLayer("PlayerBullets");
    }

    public void Update() {

        if (!launched) {
            // Refreshed every frame before launch so ChargeUp sees the fire button being released.
            b_fire = playerIndex < PlayerManager.Instance.numPlayers && playerIndex >= 0 && PlayerManager.Instance.players[playerIndex].GetComponent<Plane>().fire;
            // if there is no beam and bullet still exists
            for (int i = 0; i < laserBeams.Count; i++) {
                if (laserBeams[i].GetComponent<ElectricalLaser>().target == null) {
                    laserBeams[i].gameObject.transform.parent = null;
                    laserBeams[i].GetComponent<ElectricalLaser>().PoolObj();
                    laserBeams.Remove(laserBeams[i]);
                }
            }
        } else {
            // Damage grows with size; a ball at scale 3 with baseDamage 10 deals 30. The floor of
            // 1 covers a zero or negative result.
            _damage = baseDamage * transform.localScale.x;
            if (_damage <= 0)
                _damage = 1;

            GameObject laser;

            GameObject[] enemies = Global.FindEnemiesSortedByDistance(this.gameObject);

            for (int i = 0; i < enemies.Length; i++) {
                // Stops once there is a beam for every enemy found.
                if (laserBeams.Count >= enemies.Length) {
                    break;
                }
                // Beams map to nearest enemies by index: a new beam is only added for an index
                // past the current beam count, and only if that enemy is within stringDistance.
                if (i >= laserBeams.Count && enemies[i] != null && Global.DetectIfEnemyIsInRange(gameObject, enemies[i], stringDistance)) {
                    laser = ObjectPool.instance.GetObjectForType(Global.theme.ToString() + "_ElectricalLaser_EBall", false, transform.position, Quaternion.Euler(new Vector3(0, Random.Range(0, 360), 0)));
                    laserBeams.Add(laser);

                    laser.transform.SetParent(gameObject.transform);

                    // The beam is given the damage for the current scale as it is created,
                    // together with stringDistance as its length and this enemy as its target.
                    laser.GetComponent<ElectricalLaser>().Init(playerIndex, baseDamage * transform.localScale.x, true, true, 1, stringDistance, enemies[i].transform);
                }
            }

            // if there is no beam and bullet still exists
            for (int i = 0; i < laserBeams.Count; i++) {
                // Frees at most one beam whose target is gone per frame.
                if (laserBeams[i].GetComponent<ElectricalLaser>().target == null) {
                    laserBeams[i].gameObject.transform.parent = null;
                    laserBeams[i].GetComponent<ElectricalLaser>().PoolObj();
                    laserBeams.Remove(laserBeams[i]);
                    break;
                }
            }
        }
    }


    //Check if the bullet has hit an allowed collider and if so start the damaging process
    // note that player bullets collider with non BALL enemies due to the fact that we are using a capsule collider
    protected override void OnTriggerEnter(Collider c) {
        base.OnTriggerEnter(c);
        if (allowDamage) {
            // The col == null check lets only one collider be handled at a time; DealDamage clears
            // col again while the ball is still larger than 1.
            if (c.CompareTag("Enemy") && col == null && damagePlayer == false) {
                count++;
                col = c;
                DealDamage();
            }
            // A player hit is only counted and stored here; no damage is sent from this branch.
            if (c.CompareTag("Player") && col == null && damagePlayer == true) {
                count++;
                col = c;
            }
        }
        // After two counted hits, no further contact is taken.
        if (count >= 2)
            allowDamage = false;

    }

    public IEnumerator ShrinkBall() {
        while (true) {
            float f_scale = transform.localScale.x - f_shrinkPerCycle / 10;
            // The clamp stops at 1, so the loop ends on the step where the scale reaches it;
            // DealDamage then sees scale 1 and explodes.
            f_scale = Mathf.Clamp(f_scale, 1f, f_maxScale);
            Vector3 v_newScale = new Vector3(f_scale, f_scale, f_scale);
            transform.localScale = v_newScale;

            yield return new WaitForSeconds(0.1f);
            if (f_scale <= 1) {
                DealDamage();
                break;
            }
        }
    }

    public IEnumerator ChargeUp() {
        float f_timeSpentCharging = 0;
        while (true) {
            // Holds life at zero, so the time spent charging does not count toward the
            // projectile's life.
            life = 0;
            float f_scale = transform.localScale.x + f_growthPerCycle / 10;
            // With the rate from Init, scale reaches f_maxScale after about f_maxChargeTime
            // seconds and then stays there.
            f_scale = Mathf.Clamp(f_scale, 0f, f_maxScale);
            Vector3 v_newScale = new Vector3(f_scale, f_scale, f_scale);
            this.transform.localScale = v_newScale;

            yield return new WaitForSeconds(0.1f);
            f_timeSpentCharging += 0.1f;

            // Reaching the charge limit is checked before release: the ball resets to scale 1 and
            // explodes in place instead of launching.
            if (f_timeSpentCharging >= f_maxChargeTime) {
                transform.localScale = new Vector3(1, 1, 1);
                DealDamage();
                yield break;
            }
            if (!b_fire) {
                break;
            }


        }
        SetLoose();

    }

    public void SetLoose() {
        _damage = baseDamage * gameObject.transform.localScale.x;
        // Unparenting first keeps the position and rotation copied from spawnTransform from being
        // changed by the old parent.
        gameObject.transform.SetParent(null, false);
        gameObject.transform.position = spawnTransform.position;
        gameObject.transform.rotation = spawnTransform.rotation;
        GetComponent<Rigidbody>().isKinematic = false;


        SetVelocity();
        if (GameController.multiDirectionalGun) {
            // Keeps the owner's speed but points it along the ball's own facing.
            parentVelocity = transform.forward * parentVelocity.magnitude;
        }

        if (GameController.gravitationalPilot) {
            GetComponent<Rigidbody>().velocity = parentVelocity;
            GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * PlayerManager.Instance.players[0].GetComponent<Plane>().forwardThrust * Time.deltaTime * _speed);
        } else {
            // bulletSpeedReductionPct scales the whole velocity; 50 halves it.
            GetComponent<Rigidbody>().velocity = (parentVelocity + transform.forward * _speed) * (GameController.bulletSpeedReductionPct / 100f);
        }


        // Setting launched enables laser spawning in Update.
        launched = true;
        StartCoroutine(ShrinkBall());
    }

    public override void DealDamage() {
        base.DealDamage();
        if (col!= null) {
            // hitData holds the owner index, the computed damage and the weapon type, in that
            // order.
            float[] hitData = new float[3];
            hitData[0] = playerIndex;
            hitData[1] = Global.CalculateDamage(_damage, col.transform, _critChance, true);
            hitData[2] = (int)WeaponType.ENERGY;
            col.SendMessage("TakeDamage", hitData, SendMessageOptions.DontRequireReceiver);
        }

        // Each hit costs one shrink step. While the scale is still above 1, col is cleared so a
        // later trigger can hit again, and the ball keeps flying.
        float f_scale = transform.localScale.x - f_shrinkPerCycle / 10;
        f_scale = Mathf.Clamp(f_scale, 1f, f_maxScale);
        Vector3 v_newScale = new Vector3(f_scale, f_scale, f_scale);
        transform.localScale = v_newScale;

        if (f_scale > 1) {
            col = null;
            return;
        }
            

        GameObject explosion_object = ObjectPool.instance.GetObjectForType(Global.theme.ToString() + explosion, false, transform.position, Quaternion.Euler(0, transform.rotation.y, 0));
        explosion_object.GetComponent<Explosion>().Init(playerIndex, areaRange, areaDamage, WeaponType.MISSILE, true, ExplosionDuration);

        damageDealt = true;
        foreach (GameObject ps in particlesToDisable) {
            ps.GetComponent<ParticleSystem>().enableEmission = false;
        }

        foreach (MeshRenderer trail in meshComponent)
            trail.enabled = false;

        colliderComponent.enabled = false;
        target = null;
        col = null;
        count = 0;
        launched = false;

        // Walks backwards so each removal does not shift beams that are still to be visited.
        for (int i = laserBeams.Count - 1; i >= 0; i--) {
            laserBeams[i].gameObject.transform.parent = null;
            laserBeams[i].GetComponent<ElectricalLaser>().PoolObj();
            laserBeams.Remove(laserBeams[i]);
        }

        StartCoroutine(PoolObj());
    }
}
