/*
 * Keeps reusable GameObject instances so projectiles, effects and wingmen are recycled instead of
 * created on each use. Awake registers the static instance, and StartPool fills 32 prefab slots
 * from Resources using the current theme, then pre-instantiates a buffer for each slot. Callers
 * take instances with GetObjectForType and hand them back with PoolObject. Both match by
 * GameObject name, so every instance must keep its prefab's name.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour {

    public static int weapon = 0;
    public static int secondaryWeapon = 0;
    /// <summary>
    /// Set in Awake, so the most recently woken pool replaces any earlier one.
    /// </summary>
    public static ObjectPool instance;
    public List<GameObject>[] pooledObjects;
    /// <summary>
    /// Initial instance counts per slot; slots past its length use defaultBufferAmount. Example:
    /// with two entries, slots 0 and 1 use them and slots 2 to 31 each get 3.
    /// </summary>
    public int[] amountToBuffer;
    public int defaultBufferAmount = 3;

    protected GameObject containerObject;

    /// <summary>
    /// The loaders below write slots 0 to 31, so the array needs at least 32 entries, and any
    /// values assigned to those slots in the inspector are overwritten at startup.
    /// </summary>
    [Tooltip("Elements 0-3 are reserved for the PLAYER, and are dynamically filled on runtime. Element 4 is used for the Wingman missile Element 5 is the wingman prefab itself. ")]
    public GameObject[] objectPrefabs = new GameObject[32];

    void Awake()
    {
        instance = this;
        StartPool();
    }

    public void StartPool()
    {
        LoadBulletPrefabs();
        LoadLaserPrefab();
        LoadMissilePrefabs();
        LoadWingmen();
        LoadEnemyBullets();
        // Must be set before the buffering loop, because PoolObject parents each new instance
        // under it.
        containerObject = gameObject;

        pooledObjects = new List<GameObject>[objectPrefabs.Length];

        int i = 0;
        foreach(GameObject objectPrefab in objectPrefabs)
        {
            pooledObjects[i] = new List<GameObject>();

            int bufferAmount;

            if (i < amountToBuffer.Length)
                bufferAmount = amountToBuffer[i];
            else
                bufferAmount = defaultBufferAmount;
            for(int n = 0; n < bufferAmount; n++)
            {
                GameObject newObj = Instantiate(objectPrefab);
                // Instantiate appends (Clone) to the name, so restoring the prefab name lets
                // PoolObject and GetObjectForType match this instance.
                newObj.name = objectPrefab.name;
                PoolObject(newObj);
            }

            i++;
        }
    }

    /// <summary>
    /// Returns an active instance of the first slot whose prefab name equals objectType, placed at
    /// pos with rot. It reuses the front of that slot's list. When that list is empty it
    /// instantiates a new object, unless onlyPooled is true, in which case it returns null; an
    /// unknown name also returns null.
    /// </summary>
    public GameObject GetObjectForType (string objectType, bool onlyPooled, Vector3 pos, Quaternion rot)
    {
        for(int i = 0; i < objectPrefabs.Length; i++)
        {
            GameObject prefab = objectPrefabs[i];

            if (prefab.name == objectType)
            {
                if (pooledObjects [i].Count > 0) 
                {
                    GameObject pooledObject = pooledObjects[i][0];
                    // Detached from the container so it no longer moves with the pool object.
                    pooledObject.transform.parent = null;

                    // Position and rotation are set while the object is still inactive, so any
                    // enable logic already sees them.
                    pooledObject.transform.position = pos;
                    pooledObject.transform.rotation = rot;

                    pooledObjects[i].RemoveAt(0);
                    pooledObject.SetActive(true);

                    return pooledObject;
                }
                else if (!onlyPooled) 
                {
                    GameObject newObj = Instantiate(objectPrefabs[i]);
                    newObj.name = objectPrefabs[i].name;

                    newObj.transform.parent = null;
                    newObj.transform.position = pos;
                    newObj.transform.rotation = rot;

                    newObj.SetActive(true);
                    return newObj;
                }
                // A matching slot with nothing pooled under onlyPooled ends the search and yields
                // null.
                break;
            }
        }
        return null;
    }

    /// <summary>
    /// Sends obj to the first slot whose prefab name equals obj.name, then deactivates it, parents
    /// it under the container and appends it to that list. Slots that load the same resource, such
    /// as 1 and 7, share a name, so instances of either one land in the lower slot. An object with
    /// no matching name is destroyed.
    /// </summary>
    public void PoolObject (GameObject obj)
    {
        for(int i = 0; i < objectPrefabs.Length; i++)
        {
            if(objectPrefabs[i].name == obj.name)
            {
                obj.SetActive(false);
                obj.transform.parent = containerObject.transform;

                pooledObjects[i].Add(obj);
                return;
            }
        }
        Destroy(obj);
    }
    
    void LoadBulletPrefabs()
    {
        // The theme appears twice in each path, once as folder and once as file prefix: a theme
        // whose ToString is T loads PlayerProjectiles/Bullets/T/T_BulletDefault. Even slots hold
        // projectiles, and the odd slot after each holds an Explosion prefab.
        objectPrefabs[0] = Resources.Load("PlayerProjectiles/Bullets/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_BulletDefault", typeof(GameObject)) as GameObject;
		objectPrefabs[1] = Resources.Load("Explosion/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_BulletHit", typeof(GameObject)) as GameObject;
		
        objectPrefabs[2] = Resources.Load("PlayerProjectiles/Bullets/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_BulletFlack", typeof(GameObject)) as GameObject;
		objectPrefabs[3] = Resources.Load("Explosion/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_FlackExplosion", typeof(GameObject)) as GameObject;
		
        objectPrefabs[4] = Resources.Load("PlayerProjectiles/Bullets/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_BulletHot", typeof(GameObject)) as GameObject;
		objectPrefabs[5] = Resources.Load("Explosion/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_HotShot_Burn", typeof(GameObject)) as GameObject;
		
        objectPrefabs[6] = Resources.Load("PlayerProjectiles/Bullets/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_BulletHigh Impact", typeof(GameObject)) as GameObject;
		objectPrefabs[7] = Resources.Load("Explosion/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_BulletHit", typeof(GameObject)) as GameObject;
        
    }
    void LoadMissilePrefabs()
    {
        // Slots 8 to 15 follow the same pattern, and slot 15 loads the same resource as slot 9.
        objectPrefabs[8] = Resources.Load("PlayerProjectiles/Missiles/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_MissilesDefault", typeof(GameObject)) as GameObject;
		objectPrefabs[9] = Resources.Load("Explosion/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_MissileExplosion", typeof(GameObject)) as GameObject;
		
        objectPrefabs[10] = Resources.Load("PlayerProjectiles/Missiles/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_MissilesCluster", typeof(GameObject)) as GameObject;
		objectPrefabs[11] = Resources.Load("Explosion/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_MissileClusterExplosion", typeof(GameObject)) as GameObject;
		
        objectPrefabs[12] = Resources.Load("PlayerProjectiles/Missiles/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_MissilesIncendiary", typeof(GameObject)) as GameObject;
		objectPrefabs[13] = Resources.Load("Explosion/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_MissileIncendiaryExplosionV2", typeof(GameObject)) as GameObject;
		
        objectPrefabs[14] = Resources.Load("PlayerProjectiles/Missiles/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_MissilesGuided", typeof(GameObject)) as GameObject;
		objectPrefabs[15] = Resources.Load("Explosion/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_MissileExplosion", typeof(GameObject)) as GameObject;
    }
    void LoadLaserPrefab()
    {
        // Slots 16 to 23 follow the same pattern. Slots 17, 21 and 23 load one resource, so their
        // instances share a name.
        objectPrefabs[16] = Resources.Load("PlayerProjectiles/Lasers/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_LaserBeam", typeof(GameObject)) as GameObject;
		objectPrefabs[17] = Resources.Load("Explosion/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_LaserHitEffect", typeof (GameObject)) as GameObject;
		
        objectPrefabs[18] = Resources.Load("PlayerProjectiles/Lasers/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_PrismBullet", typeof(GameObject)) as GameObject;
		objectPrefabs[19] = Resources.Load("Explosion/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_PrismLaser", typeof(GameObject)) as GameObject;
		
        objectPrefabs[20] = Resources.Load("PlayerProjectiles/Lasers/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_ElectricalLaser", typeof(GameObject)) as GameObject;
		objectPrefabs[21] = Resources.Load("Explosion/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_LaserHitEffect", typeof(GameObject)) as GameObject;
        
        objectPrefabs[22] = Resources.Load("PlayerProjectiles/Lasers/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_ChargeLaser", typeof(GameObject)) as GameObject;
        objectPrefabs[23] = Resources.Load("Explosion/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_LaserHitEffect", typeof(GameObject)) as GameObject;
    }
    void LoadWingmen()
    {
        // Wingman paths take no theme, so these slots are the same for every theme.
        objectPrefabs[24] = Resources.Load("Wingmen/Wingman_COMBAT", typeof(GameObject)) as GameObject;
        objectPrefabs[25] = Resources.Load("Wingmen/Wingman_ROGUE", typeof(GameObject)) as GameObject;
        objectPrefabs[26] = Resources.Load("Wingmen/Wingman_SHIELD", typeof(GameObject)) as GameObject;
        objectPrefabs[27] = Resources.Load("Wingmen/Wingman_SUPERCLONE", typeof(GameObject)) as GameObject;


    }
    void LoadEnemyBullets()
    {
        // Slots 28 to 31 load enemy projectiles from the theme folder, with no paired effect slot.
        objectPrefabs[28] = Resources.Load("EnemyProjectiles/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_Bullet_Enemy", typeof(GameObject)) as GameObject;
        objectPrefabs[29] = Resources.Load("EnemyProjectiles/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_LaserBeam_Enemy", typeof(GameObject)) as GameObject;
        objectPrefabs[30] = Resources.Load("EnemyProjectiles/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_MissilesDefault_Enemy", typeof(GameObject)) as GameObject;
        objectPrefabs[31] = Resources.Load("EnemyProjectiles/"+Global.theme.ToString()+"/"+Global.theme.ToString()+"_MissilesGuided_Enemy", typeof(GameObject)) as GameObject;


    }
}
