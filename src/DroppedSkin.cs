/*
 * A skin pickup that lasts 5 seconds; a Player or Wingman touching it applies a skin through
 * PlaneCollection, shows popup 9, plays the pickup sound and removes itself.
 */
using UnityEngine;

public class DroppedSkin : MonoBehaviour
{
    void Awake(){
        Destroy(gameObject, 5.0f );
	}

	void OnTriggerEnter(Collider col){
		if(col.CompareTag("Player") || col.CompareTag("Wingman")){ 
			PlaneCollection.i.ApplySkin();
            PlayerManager.Instance.hud.EnableIngamePopup(9);
            AudioManager.PlayClipByName("InGamePickup", SoundManager.GetVolumeSFX());
            Destroy(gameObject);
		} 
	}
}
