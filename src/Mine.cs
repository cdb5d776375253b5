using UnityEngine;

public class Mine : Projectile {
    public int Dam = 7500;

    public void Init(bool airMine) {
        lifeTime = 5;
    }


    protected override void OnTriggerEnter(Collider c) {
        base.OnTriggerEnter(c);
        //Check the tag to damage the enemies
        if (c.CompareTag("Enemy")) {
            col = c;
            DealDamage();

        }

    }

    public override void DealDamage() {
        base.DealDamage();
        GameObject explosion_object;

        if (col != null) {
            //bundle the hit data that the enemy's TakeDamage method expects
            float[] hitData = new float[3];
            hitData[0] = playerIndex;
            hitData[1] = Global.CalculateDamage(Dam, col.transform, 0, true);
            hitData[2] = (int)WeaponType.MINE;
            //Send that hit data to the bot
            col.SendMessage("TakeDamage", hitData, SendMessageOptions.DontRequireReceiver);
        }

        explosion_object = ObjectPool.instance.GetObjectForType(Global.theme.ToString() + explosion, false, transform.position, Quaternion.identity);
        explosion_object.GetComponent<Explosion>().Init(-1, areaRange, areaDamage, WeaponType.MISSILE, true, 2);

        ObjectPool.instance.PoolObject(this.gameObject);
    }
}
