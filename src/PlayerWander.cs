#pragma warning disable 0108

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime;

public class PlayerWander : MonoBehaviour
{
    [HideInInspector]
    public Vector3 velocity;
    protected bool isLocked;
    protected bool isFleeing;
    protected float distanceToTarget;
    protected float originalSensitivity;
    protected Vector3 relativePos;
    protected Quaternion rotationVector;
    protected Quaternion rotQ;
    protected float yRot;
    protected float lastYRot;
    protected Vector3 targetRotation;
    protected float enemyAngle;
    private int targetIndex;

    public float actaulSensitivity = 0.35f;
    public float sensitivityBonus = 0.5f;
    public float speed = 0.5f;
    public float bufferDistance = 10.0f;
    public float fireDistance = 10.0f;
    public float fleeDistance = 10.0f;
    public float peelDistance = 10.0f;
    [NonSerialized]
    public bool canFire;
    protected List<GameObject> targets;
    public GameObject currentTarget;

    public bool IsInBounds(){
        return true;
    }

    public virtual void Initialize()
    {
        // Random spread of ±0.2 around the Inspector value, then scaled. For example, 0.35 becomes
        // 0.15 to 0.55, times enemyMobility.
        actaulSensitivity = UnityEngine.Random.Range(actaulSensitivity - 0.2f, actaulSensitivity + 0.2f) * GameController.enemyMobility;
        originalSensitivity = actaulSensitivity;
        // Must run before the coroutine below, which indexes this list.
        targets = EnemyManager.Instance.GetTargets(10);
        StartCoroutine(GetTargets());
    }

    /// <summary>
    /// Restarts itself after each pick, so it loops once a second until the object is disabled or
    /// destroyed.
    /// </summary>
    public IEnumerator GetTargets()
    {
        yield return new WaitForSeconds(1.0f);
        GetNextTarget();
        StartCoroutine(GetTargets());
    }

    protected virtual void UpdateRotationVector()
    {
        // With no target, rotationVector keeps its last value and the body keeps turning toward
        // the old heading.
        if (!currentTarget){ return; }
        relativePos = currentTarget.transform.position - transform.position;
        rotationVector = Quaternion.LookRotation(relativePos);
    }

    protected void UpdateRotation()
    {
        // Lerp factor per step is deltaTime × sensitivity × pct/100. With a 0.02 s step,
        // sensitivity 0.35 and pct 100, it closes 0.7% of the gap each step.
        rotQ = Quaternion.Lerp(transform.rotation, rotationVector, Time.deltaTime * actaulSensitivity * (GameController.enemySpeedReductionPct / 100));
        transform.rotation = rotQ;
    }

    protected void UpdateBankingRotation()
    {
        // Heading change since the last step, clamped to ±3 degrees, is rolled in as bank; the
        // next line then zeroes pitch but keeps yaw and roll.
        yRot = lastYRot - transform.localEulerAngles.y;
        yRot = Mathf.Clamp(yRot, -3, 3);

        transform.Rotate(0, 0, yRot, Space.Self);
        transform.rotation = Quaternion.Euler(new Vector3(0f, transform.eulerAngles.y, transform.eulerAngles.z));
        lastYRot = transform.localEulerAngles.y;
    }

    protected virtual void UpdateMovement()
    {
        // The Rigidbody receives the velocity computed on the previous step. The first step uses
        // the initial zero.
        GetComponent<Rigidbody>().velocity = velocity;
        velocity = transform.forward * speed * (GameController.enemySpeedReductionPct / 100);
        
        UpdateRotationVector();
        UpdateRotation();
        UpdateBankingRotation();
    }

    protected virtual void GetNextTarget()
    {
        // Retries until the pick differs from the current target and is in bounds. It gives up
        // after targets.Count − 2 retries (8 for 10 targets) and leaves currentTarget null.
        int safeI = 0;
        GameObject tempTarget = targets[UnityEngine.Random.Range(0, targets.Count)];
        while(tempTarget == currentTarget || !tempTarget.GetComponent<EnemyMarker>().IsInBounds())
        {
            tempTarget = targets[UnityEngine.Random.Range(0, targets.Count)];
            safeI++;
            if(safeI >= targets.Count - 2)
            {
                tempTarget = null;
                break;
            }
        }
        currentTarget = tempTarget;
    }

    protected virtual void GetNextCheckpoint()
    {
        // Cycles through targets in list order, wrapping back to the first.
        if (targetIndex >= targets.Count)
        {
            targetIndex = 0;
        }
        currentTarget = targets[targetIndex];
        targetIndex++;
    }

    public void FixedUpdate()
    {
        UpdateMovement();
    }

}
