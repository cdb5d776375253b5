/*
 * Places the four edge teleporters at distance Dist from the centre, using the global boundary
 * when one is set, and moves the group with the camera in x and z.
 */
using UnityEngine;

public class TeleporterControl : MonoBehaviour {
    public int Dist;
    public Transform top;
    public Transform bottom;
    public Transform left;
    public Transform right;

	// Use this for initialization
	void Start () {
        // A boundary of 0 keeps the inspector value of Dist.
        if (Global.GetBoundary() != 0) {
            Dist = Global.GetBoundary();
        }
        top.position = new Vector3(0, 50, Dist);
        // With Dist 100, the top edge sits at z 100 and is 200 wide.
        top.localScale = new Vector3(Dist * 2, 1, 1);

        bottom.position = new Vector3(0, 50, -Dist);
        bottom.localScale = new Vector3(Dist * 2, 1, 1);

        left.position = new Vector3(-Dist, 50, 0);
        left.localScale = new Vector3(Dist * 2, 1, 1);

        right.position = new Vector3(Dist, 50, 0);
        right.localScale = new Vector3(Dist * 2, 1, 1);
    }
	
	// Update is called once per frame
	void Update () {
		transform.position = new Vector3(Camera.main.transform.position.x, transform.position.y, Camera.main.transform.position.z);	


	}
}
