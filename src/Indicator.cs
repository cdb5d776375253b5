/*
 * Marks this object's world position on a canvas. Start clones the optional on-screen image and
 * the off-screen image onto the canvas and parks both at offScreen. Each frame, Update projects
 * the position with Camera.main. A target in front and inside the screen gets the on-screen marker
 * at its projected point when displayOnScreen is set. Any other target gets an arrow pinned to the
 * screen edge by PlaceOffscreen when displayOffscreen is set. The clones belong to the canvas, not
 * to this object, so DeleteIndicator is the way to remove them.
 */
using UnityEngine;
using UnityEngine.UI;



public class Indicator : MonoBehaviour {
	public Canvas canvas;
	public Image OnScreenSprite;
	public Image OffScreenSprite;

	public bool displayOffscreen;
	public bool displayOnScreen;
	
	Vector3 screenCenter;
	/// <summary>
	/// A point outside the screen; moving a marker here hides it without disabling it.
	/// </summary>
	Vector3 offScreen = new Vector3(-100, -100, 0);
	
	Image onSprite;
	Image offSprite;
	
	Rect centerRect;

	public void Start () {
		screenCenter = new Vector3(Screen.width, Screen.height, 0) * .5f;
		if (OnScreenSprite != null) {
			onSprite = Instantiate (OnScreenSprite, offScreen, Quaternion.Euler (new Vector3 (0f, 0f, 0f)));
			onSprite.rectTransform.SetParent(canvas.transform);
		}
		offSprite = Instantiate (OffScreenSprite, offScreen, Quaternion.Euler (new Vector3 (0f, 0f, 0f)));
		offSprite.rectTransform.SetParent(canvas.transform);



		centerRect.width = Screen.width / 2;
		centerRect.height = Screen.height / 2;
		centerRect.position = new Vector2(screenCenter.x - centerRect.width / 2, screenCenter.y - centerRect.height / 2);
	}

	void Update () {

		PlaceIndicators();





	}
	
	public void DeleteIndicator() {

		if(onSprite != null) {
			Destroy(onSprite.gameObject);
		}
		if(offSprite != null) {
			Destroy(offSprite.gameObject);
		}

	}

	void PlaceIndicators() {
		
		Vector3 screenpos;
		//get the targets position in screen coordinates
		screenpos = Camera.main.WorldToScreenPoint(transform.position);

		//check if its behind us
		if (screenpos.z < -0.8 && onSprite != null) {
			onSprite.rectTransform.position = offScreen;
			return;
		}
		//if target is within viewport show the on screen marker
		if ((screenpos.z > 0) && //is in front
		    (screenpos.x < Screen.width) && (screenpos.x > 0) && //within x bounds
		    (screenpos.y < Screen.height) && (screenpos.y > 0)) { //within y bounds

			//hide the off screen marker and show
			//the on screen marker if set
			offSprite.rectTransform.position = offScreen;
			if (displayOnScreen) {
				if (onSprite != null) {
					onSprite.rectTransform.position = screenpos;
				}
			} else {
				if (onSprite != null) {
					onSprite.rectTransform.position = offScreen;
				}
			}
		} else {
			//if target isnt within the viewport display the offscreenmarker if
			//we want it
			if (displayOffscreen)
				PlaceOffscreen(screenpos);
			//hide onscreen sprite
			if(onSprite != null) {
				onSprite.rectTransform.position = offScreen;
			}
		}
	}

	void PlaceOffscreen(Vector3 screenpos) {
		float placedX = screenpos.x;
		float placedY = screenpos.y;
		float borderSize = 20;
		float arrowRotationZ = 0;

		Color color = Color.black;
		
		// Negating a point behind the camera flips it through the screen origin: (300, 200, -5)
		// becomes (-300, -200, 5), which pins the arrow to the bottom-left corner.
		if (screenpos.z < 0) {
			screenpos = -screenpos;
		}

		// The axes are handled on their own, so a point past a corner clamps both: on 1920x1080,
		// (2000, -50) is placed at (1900, 20) with a rotation of 90. A y above the height
		// overrides the rotation with 180.
		if (screenpos.x > Screen.width) {
			color = Color.black;
			arrowRotationZ = 90;
			placedX = Screen.width - borderSize;
		} 
		if (screenpos.x < 0) {
			color = Color.black;
			arrowRotationZ = -90;
			placedX = borderSize;
		}
		
		if (screenpos.y > Screen.height) {
			arrowRotationZ = 180;
			placedY = Screen.height - borderSize;
			
		}
		if (screenpos.y < 0) {
			placedY = borderSize;
			
		}



		offSprite.rectTransform.position = new Vector3(placedX, placedY, 0);
		offSprite.rectTransform.rotation = Quaternion.Euler (new Vector3 (0f, 0f, arrowRotationZ));
		offSprite.color = color;

		if (GameController.extendedRadar) {
			// The scale is 25 divided by the player's distance, capped at 0.5: a distance of 100
			// gives 0.25, and 50 or closer gives 0.5.
			float f = Vector3.Distance(PlayerManager.Instance.players[0].transform.position, gameObject.transform.position);
			f = 25 / f;
			f = Mathf.Clamp(f, 0f , .5f);
			offSprite.rectTransform.localScale = new Vector3(f,f,1);
		}
	}
}
