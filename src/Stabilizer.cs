/*
 * After each frame's movement, keeps only the object's yaw and zeroes its pitch and roll.
 */
using UnityEngine;

public class Stabilizer : MonoBehaviour {

    public Vector3 angles;

    void Start ()
    {
    }
	
	void LateUpdate ()
    {
        transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y, 0));
    }
}
