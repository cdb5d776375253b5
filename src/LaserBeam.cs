/*
 * Draws a noisy beam along this object's forward axis, one vertex per unit of length. A box
 * trigger collider, created in Init, is stretched to match the beam. Each frame, the LaserCollider
 * on that box calls Render with the tagged collider it touches. Render calls Hit, which sets the
 * vertex count and throttles DealDamage by damageTime. Init must run before Render, because Render
 * sizes the box.
 */
using UnityEngine;

// this class is the base script for the laser.
[RequireComponent(typeof(LineRenderer))]
public class LaserBeam : MonoBehaviour {
    public float laserWidth = 0.25f;
    public float noise = 0.3f;
    public float maxLength = 50f;
    public Color color = Color.red;
    public float xEndEffect;
    public string colTag;
    public BaseAI theParent;
    protected LineRenderer lineRenderer;
    protected int length;
    protected Vector3[] position;
    protected float damage = 5;
    protected Transform myTransform;
    protected Transform endEffectTransform;
    public ParticleSystem endEffect;
    protected Vector3 offset;
    public float damageTime = 0.5f;

    protected int _weaponLevel;
    protected bool isLead;
    protected bool shouldJoin;
    protected GameObject laserBeam;
    [HideInInspector]
    public GameObject target;
    protected float nextDamage;
    public int playerIndex;
    public bool endEffectOn;
    public GameObject colliderPrefab;
    protected CapsuleCollider capsule;
    protected BoxCollider box;
    protected float lineLength;

    // create initial variables and position
    public void Start() {
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.SetWidth(laserWidth, laserWidth);
        lineRenderer.useWorldSpace = true;
        lineRenderer.enabled = false;
        myTransform = this.transform;
        offset = new Vector3(0, GameController.yValue, 0);
        if (endEffect) {
            endEffectTransform = endEffect.transform;
        }
        // maxLength is truncated to whole vertices, so 50 gives 50 points one unit apart.
        length = (int)maxLength;
        position = new Vector3[length];
        lineRenderer.SetVertexCount(length);
    }

    //This method will create the collider connected to the laser 
    public virtual void Init(int pIndex, float dam, bool shouldLead, bool canJoin, int weaponLevel, float len, Transform tgt = null) {
        // Start runs again so a pooled beam resets its renderer and arrays. It still uses the old
        // maxLength, since len is assigned only afterwards.
        Start();
        maxLength = len;
        // The collider is created once per instance and reused on later Inits, with LaserCollider
        // given a link back to this beam.
        if (box == null) {
            GameObject col = Instantiate(colliderPrefab, transform.position, transform.rotation);
            box = col.GetComponent<BoxCollider>();
            box.GetComponent<LaserCollider>().laser = this;
        }

        box.isTrigger = true;
        box.transform.parent = lineRenderer.transform;



        lineLength = 0;
        // The box has zero length until the first Render sizes it.
        box.size = new Vector3(0.25f, 5, lineLength);
        
        playerIndex = pIndex;
        isLead = shouldLead;
        shouldJoin = canJoin;
        _weaponLevel = weaponLevel;
        damage = dam;

        // colTag decides what both Hit and LaserCollider respond to: enemies for player-owned
        // beams, players otherwise.
        if (playerIndex >= 0)
            colTag = "Enemy";
        else
            colTag = "Player";

        if (endEffect) {
            endEffectTransform.position = this.transform.position;
        }

        if (tgt != null) {
            target = tgt.gameObject;
        }
    }

    // applies damage on collider hit and updates the position of the saved array
    public virtual void Hit(Collider c) {
        // Without contact the beam returns to its full length.
        if (c == null) {
            length = (int)maxLength;
            position = new Vector3[length];
            lineRenderer.SetVertexCount(length);
        } else if (c.CompareTag(colTag)) {
            // The beam is cut at the hit: a distance of 7.4 rounds to 7, plus 1 gives 8 vertices,
            // clamped to maxLength.
            length = (int)Mathf.Round(Vector3.Distance(this.transform.position, c.transform.position)) + 1;
            length = (int)Mathf.Clamp(length, 0, maxLength);
            position = new Vector3[length];
            lineRenderer.SetVertexCount(length);

            // Damage is limited to one tick per damageTime and skipped for objects tagged
            // PlayerBullets.
            if (Time.time > nextDamage && this.gameObject.tag != "PlayerBullets") {
                DealDamage(c.gameObject);
                nextDamage = Time.time + damageTime;
            }
        }
    }

    // draws the beam and updates its collider
    public virtual void Render(Collider c) {
        // Only player-owned beams steer, aiming one unit ahead along the target's forward; without
        // a target they face their parent's direction.
        if (playerIndex >= 0) {
            if (target != null) {
                transform.LookAt(target.transform.position + target.transform.forward * 1);
            } else {
                transform.localRotation = Quaternion.identity;
            }
        }


        lineRenderer.enabled = true;
        Hit(c);
        lineRenderer.SetColors(color, color);
        lineRenderer.SetWidth(laserWidth, laserWidth);

        for (int i = 0; i < length; ++i) {
            offset.x = myTransform.position.x + (i * myTransform.forward.x) + UnityEngine.Random.Range(-noise, noise);
            // y stays at GameController.yValue from Start, so the beam lies flat while x and z
            // step i units forward with random jitter.
            offset.z = (i * myTransform.forward.z) + UnityEngine.Random.Range(-noise, noise) + myTransform.position.z;
            position[i] = offset;
            // The first vertex is pinned to the emitter, so noise never moves the beam's origin.
            position[0] = myTransform.position;
            lineRenderer.SetPosition(i, position[i]);
        }

        // The box spans from the emitter to the last vertex with 2 units of padding, centered
        // halfway along so it extends only forward.
        lineLength = Vector3.Distance(position[0], position[length - 1]);
        box.size = new Vector3(1f, 5, lineLength+2f);
        box.transform.position = new Vector3(myTransform.position.x, myTransform.position.y,  myTransform.position.z);
        box.center = new Vector3(0, 0, lineLength / 2);

        if (endEffect) {
            endEffectTransform.localPosition = new Vector3(xEndEffect, 0, lineLength);
        }
    }

    //Send damage over to the DealDamage function by figuring out what type of object we hit
    public virtual void DealDamage(GameObject colliderHit) {
        float[] hitData = new float[3];

        hitData[0] = playerIndex;
        hitData[1] = Global.CalculateDamage(damage, colliderHit.transform, 0, true);            
        hitData[2] = (int)WeaponType.ENERGY;

        if (colliderHit.CompareTag("Enemy")) {
            colliderHit.gameObject.SendMessage("TakeDamage", hitData, SendMessageOptions.DontRequireReceiver);
        } else {
            colliderHit.gameObject.SendMessage("ReceiveDamage", hitData, SendMessageOptions.DontRequireReceiver);
        }
        // A player hit with reflectiveBody set also sends the damage back to theParent.
        if (GameController.reflectiveBody == true && colliderHit.CompareTag("Player")) {

            float[] hitData2 = new float[3];
            hitData2[0] = playerIndex;
            hitData2[1] = Global.CalculateDamage(damage, colliderHit.transform, 0, true);
            hitData2[2] = (int)WeaponType.ENERGY;
            theParent.gameObject.SendMessage("TakeDamage", hitData2, SendMessageOptions.DontRequireReceiver);
        }
    }

    // puts the laser beam back in the object pool
    public virtual void PoolObj() {
        ObjectPool.instance.PoolObject(this.gameObject);
    }

    //Returns all beams to the object pool (used when the weapon gets upgraded and sorting logic for them needs to be updated)
    public virtual void DeleteLasers() {
        // All objects sharing this tag are checked, and every one that is not a lead beam is
        // pooled.
        GameObject[] beams = GameObject.FindGameObjectsWithTag(this.gameObject.tag);
        foreach (GameObject beam in beams) {
            if (!beam.GetComponent<LaserBeam>().isLead)
                beam.GetComponent<LaserBeam>().PoolObj();
        }
        shouldJoin = true;
        laserBeam = null;
    }
}
