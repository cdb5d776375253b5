/*
 * Flaps the wing objects as the first player's throttle changes. Each physics step compares the
 * plane's throttle with the value cached on the step before. A rise swings the wings out, a fall
 * swings them back toward level, and no change leaves them still. The cache is refreshed after
 * every comparison, so the wings move only while the throttle is changing.
 */
using UnityEngine;

public class WingController : MonoBehaviour {
    public GameObject[] LeftWings, RightWings;
    private GameObject player;
    private float throttle;

    // Use this for initialization
    private void Start() {
        // On scenes with build index 2 or lower, player stays null, so FixedUpdate returns at once
        // and the wings never move.
        if (Application.loadedLevel <= 2) {
            return;
        }
        player = PlayerManager.Instance.players[0];
        throttle = player.GetComponent<Plane>().throttle;
    }

    private void FixedUpdate() {
        if (player == null) {
            return;
        }
        if (throttle != player.GetComponent<Plane>().throttle) {
            if (throttle > player.GetComponent<Plane>().throttle) {
                foreach (var wing in LeftWings) {
                    AdjustAngleBack(wing, 60);
                }
                foreach (var wing in RightWings) {
                    AdjustAngleBack(wing, -60);
                }
            }
            else {
                foreach (var wing in LeftWings) {
                    AdjustAngle(wing, -60);
                }
                foreach (var wing in RightWings) {
                    AdjustAngle(wing, 60);
                }
            }
        }
        throttle = player.GetComponent<Plane>().throttle;
    }

    /// <summary>
    /// Rotates at angle degrees per second, then keeps local z within 0–30 or 330–360: a z between
    /// 30 and 180 snaps to 30, and one between 180 and 330 snaps to 330. With a 0.02 s step, 60°/s
    /// turns 1.2° per step, so a wing reaches its limit after 25 steps.
    /// </summary>
    private void AdjustAngle(GameObject obj, float angle) {
        obj.transform.Rotate(0, 0, angle * Time.fixedDeltaTime, Space.Self);
        if (obj.transform.localRotation.eulerAngles.z > 30) {
            if (obj.transform.localRotation.eulerAngles.z < 180) {
                {
                    obj.transform.localRotation =
                        Quaternion.Euler(new Vector3(0, 0,
                            Mathf.Clamp(obj.transform.localRotation.eulerAngles.z, 0, 30)
                        ));
                }
            }
        }
        if (obj.transform.localRotation.eulerAngles.z > 180) {
            if (obj.transform.localRotation.eulerAngles.z < 330) {
                {
                    obj.transform.localRotation =
                        Quaternion.Euler(new Vector3(0, 0,
                            Mathf.Clamp(obj.transform.localRotation.eulerAngles.z, 330, 360)
                        ));
                }
            }
        }
    }

    /// <summary>
    /// Turns the wing back the other way and snaps it to exactly 0 once it is within 5 degrees of
    /// level on either side.
    /// </summary>
    private void AdjustAngleBack(GameObject obj, float angle) {
        obj.transform.Rotate(0, 0, angle * Time.fixedDeltaTime, Space.Self);
        if (obj.transform.localRotation.eulerAngles.z < 5 ||
            obj.transform.localRotation.eulerAngles.z > 355) {
            {
                obj.transform.localRotation =
                    Quaternion.Euler(new Vector3(0, 0,
                        Mathf.Clamp(obj.transform.localRotation.eulerAngles.z, 0, 0)
                    ));
            }
        }
    }
}
