/*
 * Retriever wingman that fetches pickups and coins. FixedUpdate moves through three states set by
 * currentTarget and hasReturned. It idles in formation while searching, flies out to a found
 * object while pulling it in magnetically, and returns to its slot after touching it. Reaching
 * within bufferDistance of targetPos makes it idle and search again.
 */
using UnityEngine;

public class WingmanRogue : Wingman {
    public Plane playerPlane;
    public float magnetForce = 1f;
    public float magnetDistance = 2f;

    public void Initialize(int pIndex, WingmanType type, float speed, float dmg) {
        base.Initialize(pIndex, type, speed, dmg);
        playerPlane = PlayerManager.Instance.players[0].GetComponent<Plane>();
    }

    public override void OnTriggerEnter(Collider col) {
        // Only a touch on the current target counts. The target switches to the formation slot and
        // hasReturned clears, which starts the return leg.
        if (col.gameObject == currentTarget) {
            currentTarget = null;
            hasReturned = false;
            currentTarget = targetPos.gameObject;
            // randy > 50 on a 0–99 roll passes 49 times in 100, so rogueCoiner pays the coin's
            // value again about half the time.
            int randy = Random.Range(0, 100);

            if (col.GetComponent<DroppedCoin>() && GameController.rogueCoiner && randy > 50) {
                PlayerManager.Instance.AddCoins(col.GetComponent<DroppedCoin>().value, true);
            }
        }

        base.OnTriggerEnter(col);
    }

    public void Magnetic() {
        Vector3 pos = transform.position;
        Collider[] hitColliders = Physics.OverlapSphere(pos, magnetDistance);

        foreach (var hit in hitColliders) {
            if (hit.gameObject == currentTarget) {
                Vector3 c_pos = hit.transform.position;

                float distance = Vector3.Distance(pos, c_pos);
                if (distance < magnetDistance) {
                    // The pull grows as the object nears: with magnetDistance 2 and a distance of
                    // 0.5, it moves 4 times magnetForce units per second.
                    hit.transform.position = Vector3.MoveTowards(c_pos, pos, Time.deltaTime * magnetForce * (magnetDistance / distance));
                }
            }
        }
    }

    protected void FindPickup() {
        currentTarget = Global.FindClosestPickup(this.gameObject);
    }

    protected void FindAnyObject() {
        currentTarget = Global.FindClosestPickupOrOtherThings(this.gameObject);
    }

    public void ClearObject() {
        currentTarget = targetPos.gameObject;
        hasReturned = false;
    }





    protected void FixedUpdate() {
        // Searches for the closest pickup, or for anything collectable in rogueMaster mode, while
        // still holding formation this step.
        if (currentTarget == null && hasReturned) {
            if (GameController.rogueMaster) {
                FindAnyObject();
            }
            else {
                FindPickup();
            }
            base.FixedUpdate();
        }
        else if (!hasReturned) {
            base.FixedUpdate();
        }
        else {
            RetriveMovement();
            Magnetic();
        }

        if (currentTarget == targetPos.gameObject) {
            throttle = 1f;
            distanceToTarget = Vector3.Distance(transform.position, currentTarget.transform.position);
            if (distanceToTarget < bufferDistance) {
                currentTarget = null;
                hasReturned = true;
            }
        }

        // rogueHacker awards one coin each time the player's combatTime reaches 10, then resets
        // that counter.
        if (GameController.rogueHacker) {
            Debug.Log(playerPlane.combatTime.ToString());
            if (playerPlane.combatTime >= 10) {
                PlayerManager.Instance.AddCoins(1, true);
                playerPlane.combatTime = 0;
                Debug.Log("added Coin");
            }
        }
    }


    /// <summary>
    /// Like UpdateMovement, but the strafe comes from the target's sideways offset, the model uses
    /// a different base rotation, and enemySpeedReductionPct is not applied.
    /// </summary>
    protected void RetriveMovement() {
        GetComponent<Rigidbody>().isKinematic = false;
        velocity = transform.forward * speed;
        GetComponent<Rigidbody>().velocity = velocity;

        Vector3 v = Vector3.zero;
        Vector3 h = Vector3.zero;
        float bank = 0;
        var diff = Vector3.zero;
        diff = currentTarget.transform.position - transform.position;
        diff.y = 0;

        throttle = 1f;

        var localPos = transform.InverseTransformPoint(transform.position + new Vector3(diff.x, 0, diff.z));

        strafeVal = (-localPos.x * throttle);

        v = throttle * transform.forward;
        strafeVal = Mathf.Clamp(strafeVal, -1f, 1f);
        h = strafeVal * -transform.right;

        var speedDifference = 1.1f - throttle;

        Vector3 direction = transform.forward + diff;
        float step = (Wing) * Mathf.Clamp(speedDifference, 0, rotationMaxRate) * (1.1f + Mathf.Abs(strafeVal)) *
                     Time.deltaTime * multi;
        Vector3 newDirection = Vector3.RotateTowards(transform.forward, direction, step, 0.0f);

        transform.rotation = Quaternion.LookRotation(newDirection);
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);

        bank = transform.InverseTransformPoint(transform.position + diff).x;
        bank = Mathf.Clamp(bank, -1, 1);

        Quaternion rot = Quaternion.Euler(new Vector3(180, -180, (bank + -strafeVal) * tilt));

        model.transform.localRotation = Quaternion.Lerp(model.transform.localRotation, rot, Time.deltaTime * 5);

        GetComponent<Rigidbody>().velocity = ((((v) * speed) + (h * (speed / 4))));
    }



    public override void TakeDamage(float[] hitData) {
        // Takes no damage whenever it has a target, which includes the return leg, because the
        // slot's object is then the target.
        if (currentTarget != null) { // no damage when moving to pickup
            return;
        }
        base.TakeDamage(hitData);
    }
}
