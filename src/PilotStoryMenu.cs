/*
 * Menu subclass whose PlayVideo only logs the requested index.
 */
using UnityEngine;

public class PilotStoryMenu : Menu
{
    public void PlayVideo(int index)
    {
        Debug.Log("Playing video at index " + index);
    }
}
