/*
 * After a one second pause, creates the ReplayIntro preference if it is missing. After another
 * second, first-time players go to the intro video scene and everyone else goes to the main menu.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForSeconds(1.0f);
		if(!PlayerPrefs.HasKey("ReplayIntro"))
        {
            PlayerPrefs.SetInt("ReplayIntro", 0);
            SaveDataManager.i.SaveData(); 
        }
        yield return new WaitForSeconds(1.0f);

		if(!PlayerPrefs.HasKey("isPlayed"))
        {
			PlayerPrefs.SetInt("isPlayed", 1);
			LoadingScreen.show("IntroVideoScene");
		}
		else
        {
            LoadingScreen.show("MainMenu");
		}
        yield return null;
	}
}
