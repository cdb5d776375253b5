/*
 * Keeps a copy of the reticle image on the canvas under the mouse. Start spawns and parents the
 * copy; Update places it every frame. It parks the copy at offScreen when the game is over or
 * paused, when the point fails the depth test, or when displayOnScreen is false.
 */
using UnityEngine;

using UnityEngine.UI;

public class ReticleFollow : MonoBehaviour
{
    public Canvas canvas;
	public Image OnScreenSprite;
    public bool displayOnScreen = false;

	private Image onSprite;

	private Rect centerRect;
	private Vector3 screenCenter = new Vector3(Screen.width, Screen.height, 0) * 0.5f;
	private Vector3 offScreen = new Vector3(-100,-100,0);

	public void Start()
    {
        if(OnScreenSprite != null){
		    onSprite = Instantiate(OnScreenSprite, offScreen, Quaternion.Euler( new Vector3( 0, 0, 0 ) ) );
            onSprite.rectTransform.SetParent(canvas.transform);
        }

        // Half-screen rectangle centred on screen. At 1920×1080 it is 960×540 at (480, 270).
        centerRect.width = Screen.width / 2;
		centerRect.height = Screen.height / 2;
		centerRect.position = new Vector2(screenCenter.x - centerRect.width / 2, screenCenter.y - centerRect.height / 2);
	}
    
    void Update () {
          PlaceIndicators();  
	}

    /// <summary>
    /// Destroys the spawned Image if Start created one.
    /// </summary>
    public void DeleteIndicator()
    {
        if(onSprite != null)
        {
            Destroy(onSprite);
        }
    }

	void PlaceIndicators()
    {
			Vector3 mousePos =  Input.mousePosition;
			// Uses the object's height as the depth for the unprojection. The round trip below
			// returns roughly the mouse x and y, with z equal to that depth.
			mousePos.z      =  transform.position.y;
			Vector3 worldPos = Camera.main.ScreenToWorldPoint(mousePos);
			Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);

            // Hidden when depth is below −0.8 or play has stopped. Depths between −0.8 and 0 fall
            // to the last branch and are hidden there.
            if (screenPos.z < -0.8f || GameController.isGameOver || GameController.isPaused)
            {
                if (onSprite != null)
                {
                    onSprite.rectTransform.position = offScreen;
                }
            }
            else if ( screenPos.z > 0 && screenPos.x < Screen.width && screenPos.x > 0 && screenPos.y < Screen.height && screenPos.y > 0)
            {
                if(displayOnScreen)
                {
                    if(onSprite != null)
				        onSprite.rectTransform.position = screenPos;
                }
                else
                {
                    if (onSprite != null)
                    {
                        onSprite.rectTransform.position = offScreen;
                    }
                }

			}
            else if ( onSprite != null)
            {
				onSprite.rectTransform.position = offScreen;
			}
	}
}
