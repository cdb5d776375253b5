/*
 * Shows a smoothed frame time and frame rate in the top-left corner.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
	private float deltaTime;

	private void Update()
	{
		// Moving average where each frame contributes 10%. For example, an average of 0.02 s and a
		// 0.01 s frame give 0.019 s.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	private void OnGUI()
	{
		int width = Screen.width;
		int height = Screen.height;
		GUIStyle style = new GUIStyle();
		Rect position = new Rect(0f, 0f, width, height * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		// Text height is 2% of screen height with integer division, so 1080 gives 21.
		style.fontSize = height * 2 / 100;
		style.normal.textColor = new Color(0f, 0f, 0.5f, 1f);
		float msec = deltaTime * 1000f;
		float fps = 1f / deltaTime;
		string text = $"{msec:0.0} ms ({fps:0.} fps)";
		GUI.Label(position, text, style);
	}
}
