/*
 * Types the message at index through TextTyper and drops the request while it is still typing.
 */
using UnityEngine;

public class PilotDialogue : MonoBehaviour
{
    public DialogueMessage[] messages;
    
    public void SelectMessage(int index)
    {
        if (TextTyper.Instance.typed)
        {
            TextTyper.Instance.Type(messages[index]);
        }
    }
}
