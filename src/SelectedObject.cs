/*
 * Receives selected indexes from graphics settings controls and logs each one. Refresh, quality
 * and resolution choices are passed to the linked GraphicsMenu, while ShowResult only logs.
 */
using UnityEngine;

public class SelectedObject: MonoBehaviour
{
	public GraphicsMenu menu;
    public void ShowResult(int result)
    {
        UnityEngine.Debug.Log("My Result is: " + result);
    }
	public void ShowRefreshResult(int result)
    {
        UnityEngine.Debug.Log("My Result is: " + result);
		menu.SetRefresh(result);
    }
	public void ShowQualityResult(int result)
    {
        UnityEngine.Debug.Log("My Result is: " + result);
		menu.SetQuality(result);
    }
	public void ShowResolutionResult(int result)
    {
        UnityEngine.Debug.Log("My Result is: " + result);
		menu.SetResolution(result);
    }
}
