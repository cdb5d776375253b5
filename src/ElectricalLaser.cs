/*
 * Drives a laser beam that picks its own target, sweeps at random while it has none, and redraws
 * itself as a jittered line with a box collider that matches it. Init sets the reach and the
 * beam's rank and starts ChangeRot. Update runs CheckForTarget, aims at the target and drops it
 * once it is out of reach. Render draws the line and sizes the collider, and DealDamage adds to
 * player 0's weapon overheat before the base damage runs.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ElectricalLaser : LaserBeam 
{
    /// <summary>
    /// Rank of this beam: CheckForTarget aims it at the enemy with this index in the
    /// distance-sorted list, so beam 0 takes the nearest enemy and beam 1 the next.
    /// </summary>
    protected int beamIndex;
    public ParticleSystem ringEffect;

    public void Init(int pIndex, int b_Index, float dam, bool shouldLead, bool canJoin, int weaponLevel, float len, Transform tgt = null)
    {
        base.Init(pIndex, dam, shouldLead, canJoin, weaponLevel, len, tgt);
        maxLength = len;

        if (pIndex != 0)
        {
            maxLength -= GameController.screenVision;
        }
        beamIndex = b_Index; 
        StartCoroutine(ChangeRot());
    }

    public override void Render(Collider c)
    {

        lineRenderer.enabled = true;
        Hit(c);
        lineRenderer.SetColors(color, color);
        lineRenderer.SetWidth(laserWidth, laserWidth);
        for (int i = 0; i < length; i++)
        {
            offset.x = myTransform.position.x + (i * myTransform.forward.x) + UnityEngine.Random.Range(-noise, noise);
            offset.z = (i * myTransform.forward.z) + UnityEngine.Random.Range(-noise, noise) + myTransform.position.z;
            position[i] = offset;
            // Point 0 is reset to the origin on every pass, so the beam starts from a fixed point
            // while each later point carries up to ±noise on x and z.
            position[0] = myTransform.position;
            lineRenderer.SetPosition(i, position[i]);
        }
        lineLength = Vector3.Distance(position[0], position[length - 1]);
        //3d lasers
        box.size = new Vector3(1, 5, lineLength + 2); //Length+2 so the edges of the laser produce damage
        box.transform.position = new Vector3(myTransform.position.x, myTransform.position.y, myTransform.position.z);

        box.center = new Vector3(0, 0, lineLength / 2);

        if (endEffect)
            endEffectTransform.position = position[length - 1];
    }

    public void Update()
    {
        CheckForTarget();

        if (target != null)
        {
            transform.LookAt(target.transform);
            if (!Global.DetectIfEnemyIsInRange(gameObject, target, maxLength))
                target = null;
        }
        if (target != null)
        {
            ringEffect.enableEmission = false;
        }
        else
        {
            ringEffect.enableEmission = true;
        }
    }
    public virtual void CheckForTarget()
    {

        if (playerIndex >= 0)
        {
           
            List<GameObject> enemies = Global.FindEnemiesInRadiusSortedByDistance(gameObject, maxLength);


            // When there are more beams than enemies, a beam takes a random enemy instead; when
            // there are no enemies the previous target is kept until Update's range check clears
            // it.
            if (beamIndex < enemies.Count && enemies.Count!=0)
            {
                target = enemies[beamIndex];
            }
             else if(beamIndex >= enemies.Count && enemies.Count != 0)
            {
                target = enemies[(int)UnityEngine.Random.Range(0f, enemies.Count)];
            }
        }
        else if (PlayerManager.Instance.players[0] != null) //Used by enemies to try to hit the player
        {

            if (Global.DetectIfEnemyIsInRange(gameObject, PlayerManager.Instance.players[0], maxLength + 5))
            { 
                target = PlayerManager.Instance.players[0];
            }
        }
    }
    public IEnumerator ChangeRot()
    {

        // While there is no target this turns up to 10 degrees either way around world up every
        // 0.1 s. Once a target exists it waits 0.05 s and starts itself again, so polling never
        // stops.
        while (target == null)
        { 
            
            yield return new WaitForSeconds(.1f);
            gameObject.transform.Rotate(Vector3.up, UnityEngine.Random.Range(-10, 10), Space.World);
        }
        yield return new WaitForSeconds(.05f); 
        StartCoroutine(ChangeRot());
        yield break; 
    }
    public override void DealDamage(GameObject colliderHit)
    {
        // Weapon id 10 in the primary slot heats myWeapons[1], and in the secondary slot it heats
        // myWeapons[2]. Both checks run, so both can heat in one call.
        if (playerIndex == 0 && PlayerManager.Instance.players[0].GetComponent<Plane>().selectedWeapon == 10)
        {
            PlayerManager.Instance.players[0].GetComponent<Plane>().myWeapons[1].overheatTimer += Time.deltaTime; 

        }

        if (playerIndex == 0 && PlayerManager.Instance.players[0].GetComponent<Plane>().secondarySelectedWeapon == 10)
        {
                PlayerManager.Instance.players[0].GetComponent<Plane>().myWeapons[2].overheatTimer += Time.deltaTime; 
        }

        base.DealDamage(colliderHit);
    }
}
