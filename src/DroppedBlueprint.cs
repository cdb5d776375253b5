/*
 * A blueprint pickup that lasts 30 seconds; a Player or Wingman touching it spawns the pickup
 * effect, shows popup 8, counts one more collected blueprint and removes itself.
 */
using UnityEngine;

public class DroppedBlueprint : MonoBehaviour
{
	public BPQuality quality;
	public GameObject pickupPrefab;

    void Awake(){
        Destroy(gameObject, 30.0f);
    }

	void OnTriggerEnter(Collider col){
		if(col.CompareTag("Player") || col.CompareTag("Wingman")){
			Instantiate(pickupPrefab, transform.position, transform.rotation);
            PlayerManager.Instance.hud.EnableIngamePopup(8);
            PlayerManager.Instance.blueprintsCollected++;
			Destroy(gameObject);
		}
	}
}
