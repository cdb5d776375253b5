/*
 * Shows a message in displayText and blanks it displayTime seconds later. A new message first
 * stops the pending clear, so each message stays its full time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Shows a passing text message for displayTime seconds.
/// </summary>
public class DisplayManager : MonoBehaviour
{
    public Text displayText;
    public float displayTime = 2f;

    public void DisplayMessage(string message)
    {
        StopAllCoroutines();
        displayText.text = message;
        StartCoroutine(ClearMessage());
    }

    IEnumerator ClearMessage()
    {
        yield return new WaitForSeconds(displayTime);
        displayText.text = "";
    }
}
