/*
 * Rewrites the coin label every frame from the silver balance.
 */
using UnityEngine;
using UnityEngine.UI;

public class WalletView : MonoBehaviour {
	public Text currencyText; 

	public void Update(){
        currencyText.text = string.Concat("Coins: ", CurrencyManager.i.GetSilverBalance().ToString()); 
	}


}
