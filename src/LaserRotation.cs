/*
 * Spins the object about its up axis and returns it to the object pool once lifespan seconds have
 * passed.
 */
using UnityEngine;

public class LaserRotation : MonoBehaviour
{
    [HideInInspector]public float timeAlive;
    public float lifespan = 5.0f;
    public float degreesPerSecond = 30.0f;
    bool canfire = true;

    // Update is called once per frame
    void Update()
    {
        canfire = true;
        timeAlive += Time.deltaTime;
        if(timeAlive >= lifespan){
            // timeAlive is reset before pooling, so a reused laser gets a full lifespan again.
            timeAlive = 0;
            ObjectPool.instance.PoolObject(gameObject);
        }
        transform.Rotate (Vector3.up * degreesPerSecond * Time.deltaTime);
    }
}
