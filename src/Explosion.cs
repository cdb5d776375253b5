using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Explosion : MonoBehaviour {
    public float damageTime = 1; //this is the time that adds to the DOT. Time in between each damage tick
    float areaOfEffect; //Radius of the AOE
    private float damage; //damage this deals
    public GameObject prefab; //the DOT object spawned on whatever the explosion touches
    private float lifetime; // How long the explosion lasts
    private WeaponType dmgType; //the type of weapon that made that explosion
    private bool isAOE; //if the explosion radius deals damage or just the first hit (like bombs)
    private float nextDamage; //the next time the object will recieve damage
    private int playerIndex; // this player's player index
    public string dotPrefab;
    public bool addDOT; // whether to add a duration to the AOE

    private float damageDelay; //this is used when the explosion is a secondary weapon effect, so it has a delay

    Collider col;

    //Component that is added to an explosion that makes it do damage
    //This script has the ability to be a damage over time or just destroy the thing using it
    public void Init(int pIndex, float radius, float dmg, WeaponType type, bool isArea, float life = 1, Collider c = null) {
        playerIndex = pIndex;
        areaOfEffect = radius;
        dmgType = type;

        if (GetComponent<SphereCollider>())
            GetComponent<SphereCollider>().radius = areaOfEffect;
        else if (GetComponent<CapsuleCollider>())
            GetComponent<CapsuleCollider>().height = areaOfEffect;

        damage = dmg;
        isAOE = isArea;
        lifetime = life;
        nextDamage = Time.time;
        col = c;
        StartCoroutine(Pool());
        Blast();
    }

    private IEnumerator Pool() {
        yield return new WaitForSeconds(lifetime);
        col = null;
        ObjectPool.instance.PoolObject(this.gameObject);
        col = null;
    }


    //Visuals on the radius of AOE just for Devs
    void OnDrawGizmos() {
        if (GetComponent<SphereCollider>()) {
            Gizmos.color = Color.yellow;
            Gizmos.DrawSphere(transform.position, areaOfEffect);
        }
    }

    //Used when the AOE is located at the spawn location (like bomb deploys at the launch point, not where the enemy is)
    void Blast() {
        if (isAOE) {
            Collider[] hitColliders = Physics.OverlapSphere(transform.position, areaOfEffect);
            foreach (Collider c in hitColliders) {
                // seding damage to the enemies within the radius! The radius or range of the explosion is set with explosionRadius
                if (c.CompareTag("Enemy") && playerIndex >= 0) {
                    StartCoroutine(SendDamage(c));
                } else if (c.CompareTag("Player") && playerIndex < 0) {
                    StartCoroutine(SendPlayerDamage(c));
                }
            }
        }
    }

    //Make a copy of the area to described in the prefab if it has a DOT
    private void OnTriggerEnter(Collider c) {
        if (c.CompareTag("Enemy") && addDOT && playerIndex >= 0) {
            if (prefab != null) {
                GameObject dotClone = Instantiate(prefab, c.transform.position, transform.rotation);
                dotClone.GetComponent<Explosion>().Init(playerIndex, 1, damage, WeaponType.DAMAGEOVERTIME, false, 5, c);
                dotClone.transform.SetParent(c.gameObject.GetComponent<BaseAI>().model.transform);
                
            }
        } else if (c.CompareTag("Player") && addDOT && playerIndex < 0) {
            if (prefab != null) {
                GameObject dotClone = Instantiate(prefab, c.transform.position, transform.rotation);
                dotClone.GetComponent<Explosion>().Init(playerIndex, 1, damage, WeaponType.DAMAGEOVERTIME, false, 5, c);
                dotClone.transform.SetParent(c.gameObject.transform);
            }
        }
    }

    // if this is not an AOE explosion, do AOE on that collider every damage tick by calling the AOE coroutines
    void Update() {
        if (Time.time > nextDamage && !isAOE && col != null) {
            if (playerIndex >= 0) {
                StartCoroutine(SendDamage(col));
                nextDamage = Time.time + damageTime;
            }
            if (playerIndex < 0) {
                StartCoroutine(SendPlayerDamage(col));
                nextDamage = Time.time + damageTime;
            }
        }
    }

    //Send damage coroutine to the enemy
    public IEnumerator SendDamage(Collider collision) {
        yield return new WaitForSeconds(damageDelay);

        if (collision != null) {
            float[] hitData = new float[3];

            hitData[0] = playerIndex;
            hitData[1] = Global.CalculateDamage(damage, collision.transform, 0, false);
            hitData[2] = (int)dmgType;

            collision.gameObject.SendMessage("TakeDamage", hitData, SendMessageOptions.DontRequireReceiver);
        }

        yield return 0;
    }

    //Apply the damage to the player
    public IEnumerator SendPlayerDamage(Collider collision) {
        if (collision != null) {


            float[] hitData = new float[3];

            hitData[0] = playerIndex;
            hitData[1] = Global.CalculateDamage(damage, collision.transform, 0, false);
            hitData[2] = (int)dmgType;

            collision.gameObject.SendMessage("ReceiveDamage", hitData, SendMessageOptions.DontRequireReceiver);
        }



        yield return 0;
    }


}
