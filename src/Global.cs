/*
 * Provides shared helpers for gameplay scripts: nearest-target searches over the enemy manager's
 * list or over tagged scene objects, range and on-screen tests, angle and damage math, and
 * spawning of damage and message popups. One scene instance copies its inspector prefabs into
 * static fields in Awake. The static popup methods and CalculateDamage then read those fields, and
 * read critMultiplier through the i reference, so they depend on Awake having run first. Searches
 * compare squared distances and return null when nothing qualifies. CalculateDamage marks a
 * critical hit by returning a negative value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Global : MonoBehaviour 
{
	//Skin that all objects can reference
	public static Skin theme;

	// Player damage popup text prefab
	public GameObject numberPrefab;

	// Critical damage popup text prefab
	public GameObject criticalPrefab;

	// Message popup text prefab
	public GameObject messPrefab;

    // Explosion damage popup text prefab
    public GameObject expPrefab;

    // Enemy damage popup
    public static GameObject damagePrefab;

    // Enemy critical damage popup
    public static GameObject critPrefab;

	// Message popup
	public static GameObject messagePrefab;

    // Explosion popup
    public static GameObject explosionPrefab;


    /// <summary>
    /// Factor applied to base damage on a critical in CalculateDamage. With the default 2, a
    /// 15-damage crit returns -30.
    /// </summary>
    public int critMultiplier = 2;

    /// <summary>
    /// Set by the first Global to wake. Static methods reach critMultiplier through it.
    /// </summary>
    public static Global i = null;

    public void Awake()
    {
        // Unity's bool test on objects treats a destroyed Global as false, so a new instance can
        // take over after the old one's object is gone.
        if (!i)
        {
            i = this;
        }
        else
        {
            // Destroy takes effect at the end of the frame, so execution still reaches the prefab
            // assignments below on this path.
            Destroy(gameObject);
        }

        // Copies the inspector prefabs into statics so the static popup methods, which have no
        // instance, can spawn them.
        damagePrefab = numberPrefab;
        critPrefab = criticalPrefab;
		messagePrefab = messPrefab;
        explosionPrefab = expPrefab;
    }

    /// <summary>
    /// Scans every enemy and keeps the one with the smallest squared distance. sqrMagnitude gives
    /// the same order as true distance without a square root. Null entries are skipped, and an
    /// empty list returns null.
    /// </summary>
    public static GameObject FindClosestEnemy(GameObject callingObj)
    {
        GameObject[] gos = EnemyManager.Instance.enemies.ToArray();
        GameObject closest = null;
        // Starts at infinity so the first enemy checked always becomes the closest.
        float distance = Mathf.Infinity;
        Vector3 position = callingObj.transform.position;
        foreach (GameObject go in gos)
        {
            if (go == null)
            {
                continue;
            }

            Vector3 diff = go.transform.position - position;
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance)
            {
                closest = go;
                distance = curDistance;
            }
        }

        return closest;
    }

    /// <summary>
    /// The int cast drops any fraction, so a size of 12.9 gives 12.
    /// </summary>
    public static int GetBoundary()
    {
        var activeObjective = ObjectiveManager.i.GetActiveObjective();
        ObjectiveComponent objComponent = activeObjective.GetComponent<ObjectiveComponent>();
        return (int)objComponent.size;
    }

    /// <summary>
    /// Keeps only enemies within halfAngleOfView degrees of the caller's forward axis, so the cone
    /// is twice that angle wide. It picks the nearest of those, then returns it only if it lies in
    /// the camera viewport, otherwise null. A farther enemy that is on screen is never chosen once
    /// a nearer off-screen one wins.
    /// </summary>
    public static GameObject FindClosestEnemyInView(GameObject callingObj, float halfAngleOfView)
    {
        GameObject[] gos = EnemyManager.Instance.enemies.ToArray();
        GameObject closest = null;
        float distance = Mathf.Infinity;
        Vector3 position = callingObj.transform.position;

        if (gos.Length <= 0)
        {
            return null;
        }

        foreach (GameObject go in gos)
        {
			// Vector3.Angle returns 0 to 180 degrees, so a halfAngleOfView of 180 or more lets
			// every enemy through.
			if (Vector3.Angle(callingObj.transform.forward, go.transform.position - callingObj.transform.position) > halfAngleOfView)
				continue;
			
            Vector3 diff = go.transform.position - position;
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance)
            {
                closest = go;
                distance = curDistance;
            }
        }

        // DetectIfObjectIsOnScreen returns false for null, so having no candidate also yields
        // null. A margin of 0 accepts the whole viewport.
        if (DetectIfObjectIsOnScreen(closest, 0f))
        {
            return closest;
        }

        return null;
    }

    /// <summary>
    /// Skips the caller itself and any enemy whose BaseAI is flagged as targeted. It returns null
    /// when every other enemy is already targeted.
    /// </summary>
    public static GameObject FindClosestNonTargetedEnemy(GameObject callingObj)
    {
        GameObject[] gos = EnemyManager.Instance.enemies.ToArray();
        GameObject closest = null;
        float distance = Mathf.Infinity;
        Vector3 position = callingObj.transform.position;
        if (gos.Length <= 1)//there are no other enemies so return null
        {
            return null;
        }
        foreach (GameObject go in gos)
        {
            // Every listed enemy must carry a BaseAI, because the GetComponent result is used
            // without a check.
            if (go == callingObj.transform.gameObject || go.GetComponent<BaseAI>().isTargeted)//skip self and already targeted enemies
            {
                continue;
            }

            Vector3 diff = go.transform.position - position;
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance)
            {
                closest = go;
                distance = curDistance;
            }
        }
        return closest;
    }

    /// <summary>
    /// Collects objects under five tags and returns the nearest of any kind, or null if none exist.
    /// FindGameObjectsWithTag searches the whole scene for active objects on each call, so the cost
    /// grows with the number of objects.
    /// </summary>
    public static GameObject FindClosestPickupOrOtherThings(GameObject callingObj)
    {
        GameObject[] gos_pk = GameObject.FindGameObjectsWithTag("Pickup");
        GameObject[] gos_bp = GameObject.FindGameObjectsWithTag("Blueprint");
        GameObject[] gos_cn = GameObject.FindGameObjectsWithTag("Coin");
        GameObject[] gos_de = GameObject.FindGameObjectsWithTag("Decal");
        GameObject[] gos_ne = GameObject.FindGameObjectsWithTag("Skin");

        GameObject[] gos = ExtensionMethods.Concat(gos_pk, gos_bp, gos_cn, gos_de, gos_ne);
        GameObject closest = null;
        float distance = Mathf.Infinity;
        Vector3 position = callingObj.transform.position;
        foreach (GameObject go in gos)
        {
            Vector3 diff = go.transform.position - position;
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance)
            {
                closest = go;
                distance = curDistance;
            }
        }
        return closest;
    }

    /// <summary>
    /// Same nearest search, limited to the Pickup and Coin tags.
    /// </summary>
    public static GameObject FindClosestPickup(GameObject callingObj)
    {
        GameObject[] gos_pk = GameObject.FindGameObjectsWithTag("Pickup");
        GameObject[] gos_cn = GameObject.FindGameObjectsWithTag("Coin");

        GameObject[] gos = ExtensionMethods.Concat(gos_pk, gos_cn);
        GameObject closest = null;
        float distance = Mathf.Infinity;
        Vector3 position = callingObj.transform.position;
        foreach (GameObject go in gos)
        {
            Vector3 diff = go.transform.position - position;
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance)
            {
                closest = go;
                distance = curDistance;
            }
        }
        return closest;
    }

    /// <summary>
    /// Sorts first and then filters, so the returned list keeps nearest-first order. The range test
    /// is strict, so an enemy exactly at range is left out.
    /// </summary>
    public static List<GameObject> FindEnemiesInRadiusSortedByDistance(GameObject origin, float range)
    {
        GameObject[] enemiesInOrder = FindEnemiesSortedByDistance(origin);
        List<GameObject> enemiesInRange = new List<GameObject>();
        foreach (GameObject enemy in enemiesInOrder)
        {
            if (DetectIfEnemyIsInRange(origin, enemy, range))
            {
                enemiesInRange.Add(enemy);
            }
        }
        return enemiesInRange;
    }

    /// <summary>
    /// Sorts the array returned by ToArray by true distance to target, nearest first.
    /// </summary>
    public static GameObject[] FindEnemiesSortedByDistance(GameObject target)
    {
        GameObject[] enemies = EnemyManager.Instance.enemies.ToArray();
        Array.Sort(enemies, delegate (GameObject g1, GameObject g2)
        {
            return Vector3.Distance(target.transform.position, g1.transform.position) < Vector3.Distance(target.transform.position, g2.transform.position) ? -1 : 1;
        });
        return enemies;
    }

    /// <summary>
    /// range is a margin in viewport units, where the screen spans 0 to 1. A range of 0.1 accepts x
    /// and y from 0.1 to 0.9, trimming a tenth from each edge. A null target returns false.
    /// </summary>
    public static bool DetectIfObjectIsOnScreen(GameObject target, float range)
    {
        if (target != null)
        {
            Vector3 screenPoint = Camera.main.WorldToViewportPoint(target.transform.position);
            if (screenPoint.x >= range && screenPoint.x <= 1 - range && screenPoint.y >= range && screenPoint.y <= 1 - range)
                return true;
            return false;
        }
        return false;
    }

    /// <summary>
    /// Uses true distance with a strict less-than, so a target exactly dist away counts as out of
    /// range.
    /// </summary>
    public static bool DetectIfEnemyIsInRange(GameObject muzzle, GameObject target, float dist)
    {
        if (Vector3.Distance(target.transform.position, muzzle.transform.position) < dist)
            return true;
        return false;
    }

    /// <summary>
    /// Returns the angle from x to y in the XY plane in degrees, between -180 and 180, ignoring z.
    /// Atan2 takes y first, so a target straight above gives 90.
    /// </summary>
    public static float CalculateAngle(GameObject x, GameObject y)
    {
        Vector3 diff = y.transform.position - x.transform.position;
        float angle = Mathf.Atan2(diff.y, diff.x);
        return angle * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Returns 0 for an object with a Plane component while the active objective has AUTO_SPECIAL
    /// and does not allow damage during it. Otherwise it rolls for a critical, and on a crit
    /// returns damage times critMultiplier as a negative number, so callers tell crits apart by
    /// sign. For example, 10 damage with multiplier 2 gives -20 on a crit and 10 otherwise.
    /// </summary>
    public static float CalculateDamage(float _damage, Transform trans, float critMod = 0f, bool isRight = true)
    {
		if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.AUTO_SPECIAL) 
            && !ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().shouldTakeDamageWhileActive
            && trans.gameObject.GetComponent<Plane>())
		{
			return 0;
		}

        // Random.Range with floats includes both ends, so the roll covers 0 to 101. With a total
        // chance of 0, even a roll of exactly 0 fails the strict less-than.
        bool crit = UnityEngine.Random.Range(0.0f, 101.0f) < GameController.critChanceMod + critMod ? true : false;
		if (crit)
		{
			return -(_damage * i.critMultiplier);
		}

        return _damage;
    }

    /// <summary>
    /// Damage of zero or less makes no popup. The popup uses identity rotation, unlike the
    /// explosion popup, so it ignores the rotation of trans.
    /// </summary>
    public static void CreateDamagePopup(int damage, Transform trans)
    {
        if (damage <= 0)// no point in making damage popups for 0 damage
        {
            return;
        }

        GameObject go = Instantiate(damagePrefab, trans.position, Quaternion.identity) as GameObject;
        go.GetComponentInChildren<Text>().text = damage.ToString();
    }

    public static void CreateExplosionPopup(int damage, Transform trans)
    {
        if (damage <= 0)// no point in making damage popups for 0 damage
        {
            return;
        }

        GameObject go = Instantiate(explosionPrefab, trans.position, trans.rotation) as GameObject;
        go.GetComponentInChildren<Text>().text = damage.ToString();
    }

    /// <summary>
    /// This method has no zero check, unlike the damage popups, so any value is shown as given,
    /// sign included.
    /// </summary>
    public static void CreateCritPopup(int damage, Transform trans)
    {
        GameObject go = Instantiate(critPrefab, trans.position, trans.rotation) as GameObject;
        // Setting the color in code overrides whatever text color the prefab has.
        go.GetComponentInChildren<Text>().color = Color.red;
        go.GetComponentInChildren<Text>().text = damage.ToString();
    }
	
	public static void CreateStringPopup(Transform trans, string message)
	{
		GameObject go = Instantiate(messagePrefab, trans.position, trans.rotation) as GameObject;
		go.GetComponentInChildren<Text>().color = Color.red;
		go.GetComponentInChildren<Text>().text = message;
	}

    // used to cooldown lasers after a delay, regardless of how many times the laser has fired
    public static IEnumerator LaserCooldown(EnemyWeapon reference)
    {
        // Waits two seconds of scaled time. If laserBeam is cleared during the wait, the cooldown
        // call is skipped.
        yield return new WaitForSeconds(2.0f);
        if (reference.laserBeam != null)
        {
            reference.LaserCooldown();
        }

        // Yielding a plain value waits one more frame before the coroutine ends.
        yield return 1;
    }


}
