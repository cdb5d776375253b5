/*
 * Enemy missile whose flight depends on its upgrade level. Rank 0 starts with a small forward push
 * and straightens out later; rank 1 drifts randomly, then locks onto a random player. Update
 * steers toward the target and resets velocity every frame, and it holds the missile at the barrel
 * while its mesh is hidden. A player hit stops the coroutines, sends damage, explodes and pools
 * the missile with its target cleared.
 */
using UnityEngine;
using System.Collections;

public class EnemyMissile : Projectile {
    public GameObject target;
    /// <summary>
    /// Limit of the random sideways and forward launch offset in rank 1, as a fraction of speed.
    /// </summary>
    private float missileDriftRange = 0.2f;
    private int missilePos;
	private float rotationSpeed = 360;
    private Vector3 velocity;

    public void Init(float damage, float critPct, int upgrade, WeaponType type, float speed, float areaDmg, float areaRng, float exploDuration, float lifespan, Vector3 inheritedVelocity, int pos, Transform spawnTrans) {
        // Slot in a volley; in rank 0, slots nearer the centre get more forward push.
        missilePos = pos;
        velocity = inheritedVelocity;
        base.Init(0, damage, critPct, upgrade, type, speed, areaDmg, areaRng, exploDuration, lifespan, pos, spawnTrans);
    }

    public override void Launch() {
        base.Launch();
        switch(equippedUpgrade) {
            case 0:
                // The x term is multiplied by zero, so missilePos changes only the forward push:
                // slot 0 gives 0.05 of speed, slot ±2 gives 0.03.
                GetComponent<Rigidbody>().velocity = velocity + (spawnTransform.rotation * new Vector3(0 * missilePos, 0, 0.05f + (Mathf.Abs(missilePos) * -0.01f)) * _speed * (GameController.bulletSpeedReductionPct/100f));
                StartCoroutine(StraightShoot());
                break;
            case 1:
                // Random x in −0.2..0.2 and z in 0..0.2, rotated by the spawn point, so each
                // missile spreads differently.
                GetComponent<Rigidbody>().velocity = velocity + (spawnTransform.rotation * new Vector3(Random.Range(-missileDriftRange, missileDriftRange), 0, Random.Range(0, missileDriftRange)) * _speed * (GameController.bulletSpeedReductionPct/100f));
                StartCoroutine(Seeking());
                break;
            default:
                break;
        }
    }

    protected override void OnTriggerEnter(Collider c) {
        base.OnTriggerEnter(c);
        if (c.CompareTag("Player")) {
            col = c;
            DealDamage();
        }
    }

    public override void DealDamage() {
        base.DealDamage();
        // Stops the seeking loop so it cannot pick a new target once the missile is pooled.
        StopAllCoroutines();
        
        GameObject explode = ObjectPool.instance.GetObjectForType(Global.theme.ToString() + explosion, false, transform.position, Quaternion.identity);
        if (col != null) {
            float[] incomingDamage = new float[3];
            incomingDamage[0] = playerIndex;
            incomingDamage[1] = Global.CalculateDamage(_damage, col.transform, 0, true);
            // Kind 2 marks missile damage; bullets send 1.
            incomingDamage[2] = (int)WeaponType.MISSILE;
            col.gameObject.SendMessage("ReceiveDamage", incomingDamage, SendMessageOptions.DontRequireReceiver);
        }
        explode.GetComponent<Explosion>().Init(-1, areaRange, areaDamage, WeaponType.MISSILE, true, ExplosionDuration);

        
        // Cleared so a reused missile starts without a target and Update does not steer it before
        // Seeking runs.
        target = null;
        
        ObjectPool.instance.PoolObject(this.gameObject);
    }

    IEnumerator StraightShoot() {
        gameObject.GetComponentInChildren<MeshRenderer>().enabled = true;
        
        yield return 1;
        yield return new WaitForSeconds(0.5f);
        // Removes sideways drift in the missile's own frame and adds full forward speed.
        Vector3 localVel = transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity);
        localVel.x = 0;
        GetComponent<Rigidbody>().velocity = transform.TransformDirection(localVel) + transform.forward * _speed * (GameController.bulletSpeedReductionPct/100f);
    }

    IEnumerator Seeking() {
        gameObject.GetComponentInChildren<MeshRenderer>().enabled = true;
        
        yield return new WaitForSeconds(1f);
        GetComponent<Rigidbody>().velocity = transform.forward * _speed * (GameController.bulletSpeedReductionPct/100f);
        
        while(true) {
            if (target == null) {
                // find new target
                target = PlayerManager.Instance.players[Random.Range(0, PlayerManager.Instance.numPlayers)];
            }
            
            // you have a target now
            yield return new WaitForSeconds(0.5f); // missile moves slowly, so this will work for not taxing the system processor
        }
    }
    
    void Update() {
        if (!gameObject.GetComponentInChildren<MeshRenderer>().enabled) {
            // keep it in the barrel
            gameObject.transform.position = spawnTransform.position;
        }
        if (target != null) {
            Vector3 targetDir = target.transform.position - transform.position;
            Quaternion targetRot = Quaternion.LookRotation(targetDir);
            // At 360 degrees per second and 60 frames per second, the missile turns at most 6
            // degrees per frame.
            transform.rotation =  Quaternion.RotateTowards(transform.rotation, targetRot, rotationSpeed * Time.deltaTime);
        }
        
        GetComponent<Rigidbody>().velocity = transform.forward * _speed * (GameController.bulletSpeedReductionPct/100f);
    }
}
