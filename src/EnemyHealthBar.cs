/*
 * Keeps a fill-image health indicator on a canvas over this object's screen position. Start makes
 * a copy of OnScreenSprite under the canvas, parked at (-100,-100). Each frame the copy is moved
 * to the object's screen point and filled to fillPercent, or parked off screen again when the
 * object is not visible or displayOnScreen is false.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHealthBar : MonoBehaviour
{
	public Canvas canvas;

	public Image OnScreenSprite;

	public bool displayOnScreen;

	private Image onSprite;

	public float fillPercent;

	private Rect centerRect;

	private Vector3 screenCenter;

	private Vector3 offScreen = new Vector3(-100f, -100f, 0f);

	public void Start()
	{
		screenCenter = new Vector3(Screen.width, Screen.height, 0f) * 0.5f;
		if (OnScreenSprite != null)
		{
			onSprite = Object.Instantiate(OnScreenSprite, offScreen, Quaternion.Euler(new Vector3(0f, 0f, 0f)));
			onSprite.rectTransform.SetParent(canvas.transform);
		}
		// The central half of the screen. For example, 1920x1080 gives a 960x540 rectangle
		// starting at (480,270).
		centerRect.width = Screen.width / 2;
		centerRect.height = Screen.height / 2;
		centerRect.position = new Vector2(screenCenter.x - centerRect.width / 2f, screenCenter.y - centerRect.height / 2f);
	}

	private void Update()
	{
		if (onSprite != null)
		{
			PlaceIndicator();
			onSprite.fillAmount = fillPercent;
		}
	}

	public void DeleteIndicator()
	{
		if (onSprite != null)
		{
			// The copy lives under the canvas rather than under this object, so it has to be
			// destroyed separately.
			Object.Destroy(onSprite.gameObject);
		}
	}

	private void PlaceIndicator()
	{
		Vector3 screenPos = Camera.main.WorldToScreenPoint(base.transform.position);
		// Depths below -0.8 count as behind the camera. Points strictly inside the screen with
		// positive depth count as visible, and everything else, including depths from -0.8 to 0,
		// is parked off screen.
		if (screenPos.z < -0.8f && onSprite != null)
		{
			onSprite.rectTransform.position = offScreen;
		}
		else if (screenPos.z > 0f && screenPos.x < (float)Screen.width && screenPos.x > 0f && screenPos.y < (float)Screen.height && screenPos.y > 0f)
		{
			if (displayOnScreen)
			{
				if (onSprite != null)
				{
					onSprite.rectTransform.position = screenPos;
				}
			}
			else if (onSprite != null)
			{
				onSprite.rectTransform.position = offScreen;
			}
		}
		else if (onSprite != null)
		{
			onSprite.rectTransform.position = offScreen;
		}
	}
}
