/*
 * A decal pickup that lasts 5 seconds; a Player or Wingman touching it adds its decal to
 * PlaneCollection, spawns the pickup effect, plays the pickup sound and removes itself.
 */
using UnityEngine;

public class DroppedDecal : MonoBehaviour
{
    public DecalType decal;
    public GameObject pickupPrefab;
    
	void Awake(){
        Destroy(gameObject, 5.0f );
	}

	void OnTriggerEnter(Collider col){
		if(col.CompareTag("Player") || col.CompareTag("Wingman")){ 
            PlaneCollection.i.AddDecal(decal);
            Instantiate(pickupPrefab, transform.position, transform.rotation);
            AudioManager.PlayClipByName("InGamePickup", SoundManager.GetVolumeSFX());
            Destroy(gameObject);
		} 
	}
}
