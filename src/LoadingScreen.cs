/*
 * Keeps one persistent LoadingScreen that shows an image while a scene loads asynchronously, fills
 * the percentage image with the load progress and hides itself shortly after the load finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingScreen : MonoBehaviour {

	//Singleton
	private static LoadingScreen instance = null;
	public GameObject loadingScreenImage;

	public Image percentage;

	/// <summary>
	/// hide does nothing until a load has finished. This flag is set false on each frame of loading
	/// and true once the load is done.
	/// </summary>
	private static bool loaded;


	void Awake() {
		//If instance already exists and not this
		if (instance) {
			Destroy (gameObject);
			hide ();
		}
		else {
			instance = this;

			instance.loadingScreenImage.SetActive (false);
			DontDestroyOnLoad(this);
		}
	}

	public static void show( string level) {
		// Runs the coroutine on the instance, which DontDestroyOnLoad keeps alive across the scene
		// change.
		instance.StartCoroutine ( DisplayLoadingScreen (level) );
	}

	public static void hide() {
		if (!InstanceExists() || !loaded) { return; }

		instance.loadingScreenImage.SetActive(false);
		Resources.UnloadUnusedAssets ();
	}

	public void hideEvent() {
		hide();
	}


	static IEnumerator DisplayLoadingScreen (string level) {
		if (!InstanceExists()) { yield return null; }

		instance.loadingScreenImage.SetActive(true);
		AsyncOperation asynch = SceneManager.LoadSceneAsync(level);

		while( !asynch.isDone ) {
			loaded = false;
			// Load progress is a value from 0 to 1 and is used as the fill amount.
			instance.percentage.fillAmount = asynch.progress;
			yield return null;
		}
		loaded = true;
		// Waits briefly before hiding the image.
		yield return new WaitForSeconds (0.1f);
		hide();

	}

	static public bool isActive() { 
		return instance.loadingScreenImage.activeInHierarchy;
	}


	//Check if instance already exists
	static private bool InstanceExists() {
		if(!instance) {
			return false;
		}

		return true;
	}

}
