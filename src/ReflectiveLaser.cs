/*
 * Chains an energy beam from enemy to enemy. A primary beam (index 0) that hits a collider tagged
 * colTag takes a pooled child beam toward the closest non-targeted enemy in range. Each child can
 * spawn the next one until maxBeams is reached. Children follow the end point of their previous
 * beam and turn toward their target each frame. Damage is applied on a timer, and DestroyLaser
 * returns higher-index beams to the pool.
 */
using UnityEngine;

public class ReflectiveLaser : LaserBeam
{
    public string JoiningBeam;
    public int beamIndex;
    public int maxBeams;

    private GameObject prevBeam;
    private float secondaryDmg;

    public void Init(int pIndex, int b_Index, float dam, float secondaryDam, bool shouldLead, bool canJoin, int weaponLevel, float len, Transform tgt = null)
    {
        base.Init(pIndex, dam, shouldLead, canJoin, weaponLevel, len, tgt);
        beamIndex = b_Index;
        secondaryDmg = secondaryDam;
        // Weapon level sets how deep the chain goes: below 3 gives 1, levels 3 and 4 give 2, and 5
        // or more gives 3. Since CreateArc requires beamIndex < maxBeams, level 5 allows children
        // up to index 3.
        maxBeams = 1;
        if (this._weaponLevel >= 3)
        {
            maxBeams = 2;
        }
        if (this._weaponLevel >= 5)
        {
            maxBeams = 3;
        }
    }

    public void SetPrevBeam(GameObject prev)
    {
        prevBeam = prev;
    }

    public override void Hit(Collider c)
    {
        // With nothing hit, a beam without a target tears down its chain, and the line is reset to
        // maxLength vertices.
        if (c == null)
        {
            if (target == null)
            {
                DestroyLaser();
            }
            length = (int)maxLength;
            position = new Vector3[length];
            lineRenderer.SetVertexCount(length);
        }
        else if (c.CompareTag(colTag))
        {
            // One vertex per world unit plus one; a distance of 4.6 rounds to 5, giving 6
            // vertices.
            length = Mathf.RoundToInt(Vector3.Distance(transform.position, c.transform.position)) + 1;
            position = new Vector3[length];
            lineRenderer.SetVertexCount(length);
            CreateArc(c.gameObject);
            // Damage lands at most once per damageTime seconds while the beam stays on the
            // collider.
            if (Time.time > nextDamage)
            {
                DealDamage(c.gameObject);
                nextDamage = Time.time + damageTime;
            }
        }
    }

    public void Update()
    {
        // The primary beam (index 0) is not moved by this method.
        if (beamIndex != 0 && target != null)
        {
            if (prevBeam != null)
            {
                // Eases toward the last point of the previous beam's position array so the chain
                // stays joined at its tip.
                Vector3 pos = prevBeam.GetComponent<ReflectiveLaser>().position[prevBeam.GetComponent<ReflectiveLaser>().length - 1];
                transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * 10f);
            }
            transform.LookAt(target.transform);

            var tPos = target.transform.position;
            var dir = tPos - transform.position;
            var toRotation = Quaternion.LookRotation(dir, Vector3.up);
            transform.rotation = Quaternion.Slerp(transform.rotation, toRotation, Time.deltaTime * 7f);
        }
    }

    public void CreateArc(GameObject hit)
    {
        // Each beam has at most one child, since laserBeam stays set until DestroyLaser clears it.
        if (beamIndex < maxBeams && laserBeam == null)
        {
            GameObject other = Global.FindClosestNonTargetedEnemy(hit);
            if (other != null && Global.DetectIfEnemyIsInRange(hit, other, maxLength))
            {
                laserBeam = ObjectPool.instance.GetObjectForType(Global.theme + JoiningBeam, false, hit.transform.position, hit.transform.rotation);
                // Parenting to the hit enemy makes the child move with it. The child gets the next
                // index and the same level, damage and range.
                laserBeam.transform.SetParent(hit.transform);
                laserBeam.GetComponent<ReflectiveLaser>().Init(playerIndex, beamIndex + 1, damage, secondaryDmg, false, true, _weaponLevel, maxLength, other.transform);
                laserBeam.GetComponent<ReflectiveLaser>().SetPrevBeam(this.gameObject);
            }
        }
    }

    public override void DealDamage(GameObject colliderHit)
    {
        float[] idAndDam = new float[3];
        idAndDam[0] = (float)playerIndex;
        // Slot 0 holds the player, slot 1 the damage and slot 2 the weapon type. The primary beam
        // uses damage, and every chained beam uses secondaryDmg.
        if (beamIndex == 0)
        {
            idAndDam[1] = Global.CalculateDamage(damage, colliderHit.transform);
        }
        else
        {
            idAndDam[1] = Global.CalculateDamage(secondaryDmg, colliderHit.transform);
        }
        idAndDam[2] = (int)WeaponType.ENERGY;

        // Damage whatever thing the beam hit.
        if (colliderHit.CompareTag("Enemy"))
        {
            colliderHit.gameObject.SendMessage("TakeDamage", idAndDam, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            // if not an enemy, must not have TakeDamage, use generic ReceiveDamage
            colliderHit.gameObject.SendMessage("ReceiveDamage", idAndDam, SendMessageOptions.DontRequireReceiver);
        }

        // this is basically reflective body. it needs to be controlled by a game option and be
        // possible to change without restarting the whole run, so these checks need to be here
        if (GameController.reflectiveBody)
        {
            float[] idAndDamBossMult = new float[3];
            idAndDamBossMult = idAndDam;
            idAndDamBossMult[1] *= 0.25f; // 25% damage

            // Sends the scaled value to the BaseAI found on this beam or its parents.
            BaseAI ai = this.GetComponentInParent<BaseAI>();
            ai.gameObject.SendMessage("TakeDamage", idAndDamBossMult, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void DestroyLaser()
    {
        // Searches every object tagged Laser in the scene, so any ReflectiveLaser with a higher
        // beamIndex is pooled, not only this chain's. Each one is reset before pooling so it can
        // be reused.
        GameObject[] lasers = GameObject.FindGameObjectsWithTag("Laser");
        foreach (GameObject obj in lasers)
        {
            if (obj.GetComponent<ReflectiveLaser>() && obj.GetComponent<ReflectiveLaser>().beamIndex > beamIndex)
            {
                obj.GetComponent<ReflectiveLaser>().shouldJoin = true;
                obj.GetComponent<ReflectiveLaser>().laserBeam = null;
                ObjectPool.instance.PoolObject(obj);
            }
        }
        // Clearing laserBeam lets CreateArc spawn a new child on a later hit.
        shouldJoin = true;
        laserBeam = null;
    }
}
