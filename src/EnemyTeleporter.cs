/*
 * Wraps enemies across the arena. A non-player collider whose BaseAI allows teleporting is moved
 * to the exit along one axis, then told through Teleporting that it moved.
 */
using UnityEngine;

public class EnemyTeleporter : MonoBehaviour
{
    public dir direction;
    public Transform exit;
	private static Transform last;

    public void OnTriggerEnter(Collider other)
    {
		if(!other.CompareTag ("Player")) {
			TeleportObject (other);
		}
    }
	
	public void OnTriggerExit () {
	}
	
	public void TeleportObject (Collider other) {
		if(other.GetComponent<BaseAI>() && other.GetComponent<BaseAI>().canTeleport) {
            TeleportToExit(other);

			other.GetComponent <BaseAI>().Teleporting();
		}
    }

    public void TeleportToExit(Collider other)
    {
        if (direction == dir.Horizontal)
        {
            // Horizontal copies only the exit's z and keeps x and height; Vertical below copies
            // only x.
            Vector3 newPos = new Vector3(other.transform.position.x, other.transform.position.y, exit.transform.position.z);

			other.transform.position = newPos;
        }
        else if (direction == dir.Vertical)
        {
			Vector3 newPos = new Vector3(exit.transform.position.x, other.transform.position.y, other.transform.position.z);

			other.transform.position = newPos;
        }
    }
}
