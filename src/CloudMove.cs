/*
 * Slides a cloud along its local negative x axis by a random step each frame, and returns it to
 * the pool after 100 seconds alive.
 */
using UnityEngine;

public class CloudMove : MonoBehaviour
{
    public float driftSpeed = 0.1f;
    public float windspeed = 10f;
    float speed;

    float lifetime = 100; //time alive in seconds until pooled
    float alive;

    private void Start()
    {
        speed = Random.Range(driftSpeed, windspeed);
    }

    void Update()
    {
        alive += Time.deltaTime;

        if (alive >= lifetime)
        {
            // Cleared before pooling so a reused cloud starts a new lifetime.
            alive = 0;
            ObjectPool.instance.PoolObject(gameObject);
        }

        transform.Translate(-Vector3.right * speed);
    }
}
