/*
 * Sweeps two laser objects back and forth across the view while the active objective has the
 * SCREEN_LASERS modifier, and deactivates itself otherwise. Start launches one endless ping-pong
 * coroutine per laser, each moving the laser's local position between two limits. Update keeps
 * this object's x and z on the camera so the sweeping lasers travel with the view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LaserCrossManager : MonoBehaviour
{
    public float speed;
    public GameObject horizontalLaser;
    public GameObject verticalLaser;

    public Vector3 topLimit;
    public Vector3 bottomLimit;
    public Vector3 leftLimit;
    public Vector3 rightLimit;

    private bool canfire = true;

    // Use this for initialization
    public void Awake()
    {
        if (!ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.SCREEN_LASERS))
        {
            // Deactivating in Awake stops Start and Update from running, so the sweep coroutines
            // are never started.
            canfire = false;
            // no point in this running, just turn him off
            gameObject.SetActive(false);
        }
    }

    // Use this for initialization
    void Start ()
    {        
        StartCoroutine(MoveLaser(horizontalLaser, leftLimit, rightLimit));
        StartCoroutine(MoveLaser(verticalLaser, topLimit, bottomLimit));
    }
	
	// Update is called once per frame
	void Update ()
    {
        //move the lasers so they follow the player
        transform.position = new Vector3(Camera.main.transform.position.x, transform.position.y, Camera.main.transform.position.z);
    }



    IEnumerator MoveLaser(GameObject laser, Vector3 limitA, Vector3 limitB)
    {
        while (true)
        {
            // Yielding on the nested coroutine waits for one full pass to finish before the return
            // pass begins.
            yield return StartCoroutine(MoveObject(laser.transform, limitA, limitB, speed));
            yield return StartCoroutine(MoveObject(laser.transform, limitB, limitA, speed));
        }
    }

    /// <summary>
    /// time is the duration of one pass in seconds, so a larger speed makes the sweep slower. A
    /// speed of 2 gives a rate of 0.5 and about two seconds per sweep. Lerp clamps i above 1, so
    /// the last frame lands exactly on endPos.
    /// </summary>
    IEnumerator MoveObject(Transform thisTransform, Vector3 startPos, Vector3 endPos, float time)
    {
        float i = 0.0f;
        float rate = 1.0f / time;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            thisTransform.localPosition = Vector3.Lerp(startPos, endPos, i);
            yield return null;
        }
    }
}
