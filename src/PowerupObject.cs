using UnityEngine;

public class PowerupObject : MonoBehaviour
{
	public DroppedType type;
    public GameObject pickupPrefab;
    
	void Awake(){
		Destroy( gameObject, 5.0f );
	}

	void OnTriggerEnter(Collider col){
		if(col.CompareTag("Player") || col.CompareTag("Wingman")){
            // Hands type to any RecievePowerUp method on the touching object; DontRequireReceiver
            // means no error if none exists.
            col.SendMessage("RecievePowerUp", type, SendMessageOptions.DontRequireReceiver);
            Instantiate(pickupPrefab, transform.position, transform.rotation);
            AudioManager.PlayClipByName("InGamePickup", SoundManager.GetVolumeSFX());
            Destroy(gameObject);
		} 
	}
}
