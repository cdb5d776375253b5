/*
 * Sits on the box created by LaserBeam.Init, tracks the tagged collider inside the box and drives
 * laser.Render every frame.
 */
using UnityEngine;

public class LaserCollider : MonoBehaviour {

    public LaserBeam laser;
    public Collider col;
    private int collisionCount;
    public string colTag;

    public void Update() {
        transform.localRotation = Quaternion.identity;

        // With nothing counted inside, the collider is cleared so Render draws the full length.
        if (collisionCount == 0) {
            col = null;
        }
        laser.Render(col);
        transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
    }

    public void OnTriggerEnter(Collider c) {

        // Matching uses the laser's colTag, not this component's field.
        if (c.CompareTag(laser.colTag)) {
            collisionCount++;
            col = c;
        }
    }
    public void OnTriggerStay(Collider c) {
        if (c.CompareTag(laser.colTag)) {
            col = c;
        }
    }

    public void OnTriggerExit(Collider c) {

        if (c.CompareTag(laser.colTag)) {
            collisionCount--;

            // Clears col only if the departing collider is the one currently held.
            if (c == col) {
                col = null;
            }
        }
    }
}
