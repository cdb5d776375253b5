/*
 * A coin pickup that lasts 5 seconds. A Player or Wingman touching it adds its value as silver or
 * not, plays the pickup effect and sound, and removes it. On timeout it plays only the effect.
 */
using UnityEngine;
using System.Collections;

public class DroppedCoin : MonoBehaviour
{
	public int value;
    public GameObject pickupPrefab;
    public bool isSilver = true;

    
	void Awake(){
		StartCoroutine(Destroy( 5.0f ));
	}

	void OnTriggerEnter(Collider col){
		if(col.CompareTag("Player") || col.CompareTag("Wingman")){
            PlayerManager.Instance.AddCoins(value, isSilver);
            Instantiate(pickupPrefab, transform.position, transform.rotation);
            AudioManager.PlayClipByName("InGamePickup", SoundManager.GetVolumeSFX());
            Destroy(gameObject);
            // Destroy is deferred to the end of the frame, so this message still reaches the
            // coin's own components.
            gameObject.SendMessage("ClearObject", SendMessageOptions.DontRequireReceiver);
        }
	}

    /// <summary>
    /// Once the coin is destroyed, this coroutine stops with it, so a collected coin never spawns a
    /// second effect here.
    /// </summary>
    public IEnumerator Destroy( float time)
    {
        yield return new WaitForSeconds(time);
        Instantiate(pickupPrefab, transform.position, transform.rotation);
        Destroy(gameObject);
        gameObject.SendMessage("ClearObject", SendMessageOptions.DontRequireReceiver);
    }
}
