/*
 * Laser projectile that deals damage only when it touches an object tagged Player. After every hit
 * it spawns a pooled area explosion at its own position.
 */
using UnityEngine;

public class LaserIon : Projectile
{
    protected override void OnTriggerEnter(Collider c)
    {
        base.OnTriggerEnter(c);
        // Only hits on the Player tag are stored in col and damaged; other colliders get only the
        // base handling.
        if(c.CompareTag("Player"))
        {            
            col = c;
            DealDamage();
        }
    }

    public override void DealDamage()
    {
        base.DealDamage();       
        if(col != null)
            col.gameObject.SendMessage("ReceiveDamage", new float[] { playerIndex, Global.CalculateDamage(_damage, col.transform, _critChance, true), (int)_weapType }, SendMessageOptions.DontRequireReceiver);       

        // The pool key is the current theme's name followed by the explosion name, so each theme
        // needs its own pooled explosion.
        var obj = ObjectPool.instance.GetObjectForType(Global.theme.ToString() + explosion, false, transform.position, Quaternion.identity);
        obj.GetComponent<Explosion>().Init(-1, areaRange, areaDamage, WeaponType.MISSILE, true, ExplosionDuration);

        ObjectPool.instance.PoolObject(this.gameObject);
    }
}
