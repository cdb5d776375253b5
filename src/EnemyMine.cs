/*
 * Mine that goes off when any player touches it. It reports damage through DealDamage, spawns a
 * themed explosion at its own position and returns to the object pool.
 */
using UnityEngine;

public class EnemyMine : Projectile {

    protected override void OnTriggerEnter(Collider c) {
        base.OnTriggerEnter(c);
        
        if (c.CompareTag("Player")) {
            col = c;
            DealDamage();
        }
    }

    public override void DealDamage() {
        base.DealDamage();
        if (col != null) {
            col.gameObject.SendMessage("ReceiveDamage", new float[] { playerIndex, Global.CalculateDamage(_damage, col.transform, _critChance, true), (int)_weapType }, SendMessageOptions.DontRequireReceiver);
        }

        // The explosion prefab name is the current theme followed by the explosion field.
        GameObject explode = ObjectPool.instance.GetObjectForType(Global.theme.ToString() + explosion, false, transform.position, Quaternion.identity);
        explode.GetComponent<Explosion>().Init(-1, areaRange, areaDamage, WeaponType.MISSILE, true, ExplosionDuration);
        
        ObjectPool.instance.PoolObject(this.gameObject);
    }
}
