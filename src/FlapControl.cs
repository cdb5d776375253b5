/*
 * Animates control-surface flaps on a plane from the horizontal aim axis of Rewired player 0.
 * Start records each flap's local Euler angles as its rest pose; every frame Update refreshes the
 * rest values on the axes that are not animated, then either deflects each flap at a rate
 * proportional to the input or, when the input is exactly zero, turns it back toward rest. Wing
 * flaps move about local x, with the right wing driven opposite to the left, and tail flaps move
 * about local z. Deflection is pinned about 45 degrees either side of rest, and ClampAngle handles
 * the wrap of Unity's 0 to 360 Euler readings.
 */
using UnityEngine;
using Rewired;

public class FlapControl : MonoBehaviour
{
    private Player p;
    public GameObject[] leftWingFlaps;
    /// <summary>
    /// Rest Euler angles for each left wing flap, index-matched to leftWingFlaps; x stays as
    /// captured in Start while y and z are refreshed every frame.
    /// </summary>
    private Vector3[] leftWingPos;
    public GameObject[] rightWingFlaps;
    private Vector3[] rightWingPos;
    public GameObject[] tailFlaps;
    /// <summary>
    /// Rest Euler angles for each tail flap; here z is the animated axis, so only x and y are
    /// refreshed.
    /// </summary>
    private Vector3[] tailPos;
    float horizontalInput;
    /// <summary>
    /// Turn rate in degrees per second at full stick; an input of 0.5 gives 30 degrees per second,
    /// and the return to rest always uses the full 60.
    /// </summary>
    float angle = 60f;

    // Use this for initialization
    void Start()
    {
        p = ReInput.players.GetPlayer(0);
        // The pose arrays are sized from the flap arrays so index i in Update addresses the same
        // flap in both.
        leftWingPos = new Vector3[leftWingFlaps.Length];
        rightWingPos = new Vector3[rightWingFlaps.Length];
        tailPos = new Vector3[tailFlaps.Length];

        for (int i = 0; i < leftWingPos.Length; i++)
        {
            leftWingPos[i] = leftWingFlaps[i].transform.localEulerAngles;
        }
        for (int i = 0; i < rightWingPos.Length; i++)
        {
            rightWingPos[i] = rightWingFlaps[i].transform.localEulerAngles;
        }
        for (int i = 0; i < tailPos.Length; i++)
        {
            tailPos[i] = tailFlaps[i].transform.localEulerAngles;
        }
    }

    /// <summary>
    /// Copies the current non-animated axes into the stored rest pose so that the pinning and
    /// resetting below, which write whole Euler vectors, keep whatever y/z (or x/y for the tail)
    /// the flap has now rather than the values from Start.
    /// </summary>
    void UpdateYandZRot() {
        for (int i = 0; i < leftWingPos.Length; i++)
        {
            leftWingPos[i].y = leftWingFlaps[i].transform.localEulerAngles.y;
            leftWingPos[i].z = leftWingFlaps[i].transform.localEulerAngles.z;
        }
        for (int i = 0; i < rightWingPos.Length; i++)
        {
            rightWingPos[i].y = rightWingFlaps[i].transform.localEulerAngles.y;
            rightWingPos[i].z = rightWingFlaps[i].transform.localEulerAngles.z;
        }
        for (int i = 0; i < tailPos.Length; i++)
        {
            tailPos[i].x = tailFlaps[i].transform.localEulerAngles.x;
            tailPos[i].y = tailFlaps[i].transform.localEulerAngles.y;
        }
    }
    // Update is called once per frame
    void Update()
    {
        UpdateYandZRot();
        // Any non-zero reading deflects the flaps; only an exact zero triggers the return to rest.
        horizontalInput = p.GetAxis("AimHorizontal");
                
        int i = 0;
        foreach (GameObject flap in leftWingFlaps)
        {
            if (horizontalInput != 0)
            {
                ChangeXAngle(flap, angle * horizontalInput, leftWingPos[i]);
            }
            else
            {
                ResetXAngle(flap, angle, leftWingPos[i]);
            }
            i++;
        }

        int j = 0;
        foreach (GameObject flap in rightWingFlaps)
        {
            if (horizontalInput != 0)
            {
                // Negated so the right wing deflects opposite to the left for the same input.
                ChangeXAngle(flap, -angle * horizontalInput, rightWingPos[j]);
            }
            else
            {
                ResetXAngle(flap, angle, rightWingPos[j]);
            }
            j++;
        }

        i = 0;
        foreach (GameObject flap in tailFlaps)
        {
            if (horizontalInput != 0)
            {
                // Tail flaps use the z-axis variants, ChangeYAngle and ResetYAngle.
                ChangeYAngle(flap, angle * horizontalInput, tailPos[i]);
            }
            else
            {
                ResetYAngle(flap, angle, tailPos[i]);
            }
            i++;
        }
    }

    void ChangeXAngle(GameObject flap, float deg, Vector3 euler) {
        if (flap.transform.localEulerAngles.x < ClampAngle(euler.x + 50, 0, 360))
        {
            flap.transform.Rotate(deg * Time.deltaTime, 0, 0, Space.Self);
        }
        if (flap.transform.localEulerAngles.x > ClampAngle(euler.x - 50, 0, 360))
        {
            flap.transform.Rotate(deg * Time.deltaTime, 0, 0, Space.Self);
        }
        // Upper pin: once x passes rest+45 but is no further than rest+180, x is clamped into
        // [rest, rest+45], which yields rest+45, and y and z are forced to the stored rest values.
        if (flap.transform.localEulerAngles.x > ClampAngle(euler.x + 45, 0, 360))
        {            
            if (flap.transform.localEulerAngles.x <= ClampAngle(euler.x + 180, 0, 360))
            {
                flap.transform.localEulerAngles = new Vector3(ClampAngle(flap.transform.localEulerAngles.x, euler.x, ClampAngle(euler.x + 45, 0, 360)), euler.y, euler.z);
                return;
            }
        }
        // Lower pin on the wrapped side: with rest 0, rest-45 wraps to 315 and rest-180 to 180, so
        // an x of 300 is set back to 315.
        if (flap.transform.localEulerAngles.x < ClampAngle(euler.x - 45, 0, 360))
        {
            if (flap.transform.localEulerAngles.x >= ClampAngle(euler.x - 180, 0, 360))
            {
                flap.transform.localRotation = Quaternion.Euler(ClampAngle(flap.transform.localEulerAngles.x, ClampAngle(euler.x - 45, 0, 359), 360), euler.y, euler.z);   
            }
        }        
    }

    /// <summary>
    /// Moves x back toward rest at deg per second, turning negatively when x lies above rest on the
    /// short side and positively when it lies on the wrapped side below rest-5.
    /// </summary>
    void ResetXAngle(GameObject flap, float deg, Vector3 euler) {
        if (flap.transform.localEulerAngles.x >= ClampAngle(euler.x + 1, 0, 360))
        {
            if (flap.transform.localEulerAngles.x < ClampAngle(euler.x + 180, 0, 360))
            {
                flap.transform.Rotate(-deg * Time.deltaTime, 0, 0, Space.Self);                                
            }
        }
        if (flap.transform.localEulerAngles.x <= ClampAngle(euler.x - 5, 0, 360))
        {
            if (flap.transform.localEulerAngles.x > ClampAngle(euler.x + 180, 0, 360))
            {
                flap.transform.Rotate(deg * Time.deltaTime, 0, 0, Space.Self);                
            }
        }
        // With rest 0 the bounds are 1 and 359, so any x within one degree either way snaps
        // exactly to the stored rest pose.
        if (flap.transform.localEulerAngles.x <= ClampAngle(euler.x + 1, 0, 360) || flap.transform.localEulerAngles.x >= ClampAngle(euler.x - 1, 0, 360))
        {
            flap.transform.localEulerAngles = new Vector3(euler.x, euler.y, euler.z);            
        }
    }

    /// <summary>
    /// Same limits as ChangeXAngle, but applied to the local z angle with x and y restored from the
    /// stored pose.
    /// </summary>
    void ChangeYAngle(GameObject flap, float deg, Vector3 euler) {

        if (flap.transform.localEulerAngles.z < ClampAngle(euler.z + 50, 0, 360))
        {
            flap.transform.Rotate(0, 0, deg * Time.deltaTime, Space.Self);
        }
        if (flap.transform.localEulerAngles.z > ClampAngle(euler.z - 50, 0, 360))
        {
            flap.transform.Rotate(0, 0, deg * Time.deltaTime, Space.Self);
        }
        if (flap.transform.localEulerAngles.z > ClampAngle(euler.z + 45, 0, 360))
        {
            if (flap.transform.localEulerAngles.z <= ClampAngle(euler.z + 180, 0, 360))
            {
                flap.transform.localEulerAngles = new Vector3(euler.x, euler.y, ClampAngle(flap.transform.localEulerAngles.z, euler.z, ClampAngle(euler.z + 45, 0, 360)));
                return;
            }
        }
        if (flap.transform.localEulerAngles.z < ClampAngle(euler.z - 45, 0, 360))
        {
            if (flap.transform.localEulerAngles.z >= ClampAngle(euler.z - 180, 0, 360))
            {
                flap.transform.localRotation = Quaternion.Euler(euler.x, euler.y, ClampAngle(flap.transform.localEulerAngles.z, ClampAngle(euler.z - 45, 0, 359), 360));
            }
        }
    }

    /// <summary>
    /// Same return-to-rest logic as ResetXAngle, acting on local z.
    /// </summary>
    void ResetYAngle(GameObject flap, float deg, Vector3 euler) {
        if (flap.transform.localEulerAngles.z >= ClampAngle(euler.z + 1, 0, 360))
        {
            if (flap.transform.localEulerAngles.z < ClampAngle(euler.z + 180, 0, 360))
            {
                flap.transform.Rotate(0, 0, -deg * Time.deltaTime, Space.Self);
            }
        }
        if (flap.transform.localEulerAngles.z <= ClampAngle(euler.z - 5, 0, 360))
        {
            if (flap.transform.localEulerAngles.z > ClampAngle(euler.z + 180, 0, 360))
            {
                flap.transform.Rotate(0, 0, deg * Time.deltaTime, Space.Self);
            }
        }
        if (flap.transform.localEulerAngles.z <= ClampAngle(euler.z + 1, 0, 360) || flap.transform.localEulerAngles.z >= ClampAngle(euler.z - 1, 0, 360))
        {
            flap.transform.localEulerAngles = new Vector3(euler.x, euler.y, euler.z);
        }
    
    }
    /// <summary>
    /// Wraps a single turn into 0 to 360, then clamps to [min, max]: -30 becomes 330, 400 becomes
    /// 40, but -400 only reaches -40 and is clamped to min.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < 0f)
            angle = 360 + angle;
        if (angle > 360f)
            angle = angle - 360f;
        return Mathf.Clamp(angle, min, max);
    }
}
