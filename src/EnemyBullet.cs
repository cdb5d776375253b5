/*
 * Enemy bullet that flies forward at a speed scaled by the global bullet speed percentage. It
 * damages a player or wingman it hits, spawns a themed explosion and returns itself to the object
 * pool. EnemyWeapon calls Init with the firing enemy's velocity before Launch reads it, and both
 * hit paths clear that velocity before pooling.
 */
using UnityEngine;

public class EnemyBullet : Projectile {
	/// <summary>
	/// Velocity of the firing enemy, added at launch and every frame after, and zeroed before the bullet is pooled.
	/// </summary>
	private Vector3 parentsVelocity;

    public void Init(float damage, float critPct, int upgrade, WeaponType type, float speed, float areaDmg, float areaRng, float exploDuration, float lifespan, Vector3 inheritedVelocity, int pos, Transform spawnTrans) {
        base.Init(0, damage, critPct, upgrade, type, speed, areaDmg, areaRng, exploDuration, lifespan, pos, spawnTrans);
        parentsVelocity = inheritedVelocity;
    }

    public override void Launch() {
        // Clears a collider left over from an earlier pooled flight, so DealDamage reports only a
        // hit made in this flight.
        col = null;
        base.Launch();
        gameObject.GetComponentInChildren<MeshRenderer>().enabled = true;
		// With speed 40 and a percentage of 75, the forward part is 30 units per second, plus the
		// parent's velocity.
		GetComponent<Rigidbody>().velocity = parentsVelocity + (transform.forward * _speed * (GameController.bulletSpeedReductionPct/100f));
    }

    protected override void OnTriggerEnter(Collider c) {
        base.OnTriggerEnter(c);
        // The damageDealt check keeps one bullet from damaging a player twice.
        if (c.CompareTag("Player") && damageDealt == false) {
            col = c;
            DealDamage();
        }
        else if (c.CompareTag("Wingman")) {
            // Payload holds player index, computed damage and hit kind; wingmen get it as
            // TakeDamage, players as ReceiveDamage.
            float[] incomingDamage = new float[3];
            incomingDamage[0] = c.GetComponent<Wingman>().playerIndex; // player index
            incomingDamage[1] = Global.CalculateDamage(_damage, c.transform, 0, true); // damage
            incomingDamage[2] = (int)WeaponType.BULLET;
            c.gameObject.SendMessage("TakeDamage", incomingDamage, SendMessageOptions.DontRequireReceiver);
            
            GameObject explode = ObjectPool.instance.GetObjectForType(Global.theme.ToString() + explosion, false, transform.position, Quaternion.identity);
            explode.GetComponent<Explosion>().Init(-1, areaRange, areaDamage, WeaponType.BULLET, true, ExplosionDuration);
            
            // reset my velocity
            parentsVelocity = Vector3.zero;
            // reset back to pool
            ObjectPool.instance.PoolObject(this.gameObject);
        }
    }

    public override void DealDamage() {
        base.DealDamage();
        if (col != null) {
            float[] incomingDamage = new float[3];
            incomingDamage[0] = playerIndex;
            incomingDamage[1] = Global.CalculateDamage(_damage, col.transform, 0, true);
            incomingDamage[2] = (int)WeaponType.BULLET;
            col.gameObject.SendMessage("ReceiveDamage", incomingDamage, SendMessageOptions.DontRequireReceiver);
        }

        GameObject explode = ObjectPool.instance.GetObjectForType(Global.theme.ToString() + explosion, false, transform.position, Quaternion.identity);
        explode.GetComponent<Explosion>().Init(-1, areaRange, areaDamage, WeaponType.BULLET, true, ExplosionDuration);
        
        // reset my velocity
        parentsVelocity = Vector3.zero;
        // reset back to pool
        ObjectPool.instance.PoolObject(this.gameObject);
    }

    public void Update()
    {
			// Reapplied every frame, so a change to the global speed percentage takes effect
			// mid-flight.
			GetComponent<Rigidbody>().velocity = parentsVelocity + (transform.forward * _speed * (GameController.bulletSpeedReductionPct/100f));
    }
}
