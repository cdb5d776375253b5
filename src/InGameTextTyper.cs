/*
 * Shows one dialogue message in a Text component letter by letter and swaps the pilot portrait to
 * match the message's pilot and emotion. Type picks the portrait, clears the text and starts
 * TypeText. The typed flag is false while letters are still being added and true once the whole
 * message shows, either at the end of TypeText or after Skip. Callers such as InGameDialogue read
 * typed through the static Instance and call Type only when the previous message is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InGameTextTyper : MonoBehaviour
{
    /// <summary>
    /// Set by the latest Awake; other scripts reach the typer through Instance.
    /// </summary>
    private static InGameTextTyper instance;
    public static InGameTextTyper Instance { get { return instance; } }

    /// <summary>
    /// Seconds between letters; WaitForSeconds still waits at least one frame, so at this value
    /// typing runs about one letter per frame.
    /// </summary>
    public float letterPause = 0.001f;
    /// <summary>
    /// Full text of the current message, kept so Skip can show it at once.
    /// </summary>
    string message;
    Text textComp;
    public Menu parentMenu;
    public Image pilot;

    /// <summary>
    /// Starts true so the first message can be sent before anything has been typed.
    /// </summary>
    public bool typed = true;
    
    void Awake ()
    {
        instance = this;
    }

    void Start ()
    {
        // textComp is only set here, so Type must not be called before Start has run.
        textComp = GetComponent<Text>();
        textComp.text = string.Empty;
        typed = true;
    }

    public void Type(IGDialogueMessage newMessage)
    {
        message = newMessage.message;
        // Each emotion reads its own sprite array, indexed by the pilot's enum value. The sprite
        // and the enter animation change only when the portrait differs, so two NEUTRAL lines in a
        // row from the same pilot play the animation once.
        switch (newMessage.emotion)
        {
            case Emotion.HAPPY:
                {
                    if (pilot.sprite != SpriteManager.i.pilotHappyFull[(int)newMessage.pilot])
                    {
                        pilot.sprite = SpriteManager.i.pilotHappyFull[(int)newMessage.pilot];
                        parentMenu._animator.Play("UI_Dialog Pilot Enter");
                    }
                }
                break;
            case Emotion.NEUTRAL:
                {
                    if (pilot.sprite != SpriteManager.i.pilotNeutralFull[(int)newMessage.pilot])
                    {
                        pilot.sprite = SpriteManager.i.pilotNeutralFull[(int)newMessage.pilot];
                        parentMenu._animator.Play("UI_Dialog Pilot Enter");
                    }
                }
                break;
            case Emotion.ANGRY:
                {
                    if (pilot.sprite != SpriteManager.i.pilotAngryFull[(int)newMessage.pilot])
                    {
                        pilot.sprite = SpriteManager.i.pilotAngryFull[(int)newMessage.pilot];
                        parentMenu._animator.Play("UI_Dialog Pilot Enter");
                    }
                }
                break;
            case Emotion.HAPPY2:
                {
                    if (pilot.sprite != SpriteManager.i.pilotHappy2Full[(int)newMessage.pilot])
                    {
                        pilot.sprite = SpriteManager.i.pilotHappy2Full[(int)newMessage.pilot];
                        parentMenu._animator.Play("UI_Dialog Pilot Enter");
                    }
                }
                break;
            case Emotion.SAD:
                {
                    if (pilot.sprite != SpriteManager.i.pilotSadFull[(int)newMessage.pilot])
                    {
                        pilot.sprite = SpriteManager.i.pilotSadFull[(int)newMessage.pilot];
                        parentMenu._animator.Play("UI_Dialog Pilot Enter");
                    }
                }
                break;
            case Emotion.ANGRY2:
                {
                    if (pilot.sprite != SpriteManager.i.pilotAngry2Full[(int)newMessage.pilot])
                    {
                        pilot.sprite = SpriteManager.i.pilotAngry2Full[(int)newMessage.pilot];
                        parentMenu._animator.Play("UI_Dialog Pilot Enter");
                    }
                }
                break;
            case Emotion.SURPRISED:
                {
                    if (pilot.sprite != SpriteManager.i.pilotSurprisedFull[(int)newMessage.pilot])
                    {
                        pilot.sprite = SpriteManager.i.pilotSurprisedFull[(int)newMessage.pilot];
                        parentMenu._animator.Play("UI_Dialog Pilot Enter");
                    }
                }
                break;
            case Emotion.CONFUSED:
                {
                    if (pilot.sprite != SpriteManager.i.pilotConfusedFull[(int)newMessage.pilot])
                    {
                        pilot.sprite = SpriteManager.i.pilotConfusedFull[(int)newMessage.pilot];
                        parentMenu._animator.Play("UI_Dialog Pilot Enter");
                    }
                }
                break;
            case Emotion.NEUTRAL2:
                {
                    if (pilot.sprite != SpriteManager.i.pilotNeutral2Full[(int)newMessage.pilot])
                    {
                        pilot.sprite = SpriteManager.i.pilotNeutral2Full[(int)newMessage.pilot];
                        parentMenu._animator.Play("UI_Dialog Pilot Enter");
                    }
                }
                break;
            case Emotion.CONFUSED2:
                {
                    if (pilot.sprite != SpriteManager.i.pilotConfused2Full[(int)newMessage.pilot])
                    {
                        pilot.sprite = SpriteManager.i.pilotConfused2Full[(int)newMessage.pilot];
                        parentMenu._animator.Play("UI_Dialog Pilot Enter");
                    }
                }
                break;
            case Emotion.SAD2:
                {
                    if (pilot.sprite != SpriteManager.i.pilotSad2Full[(int)newMessage.pilot])
                    {
                        pilot.sprite = SpriteManager.i.pilotSad2Full[(int)newMessage.pilot];
                        parentMenu._animator.Play("UI_Dialog Pilot Enter");
                    }
                }
                break;
            case Emotion.SURPRISED2:
                {
                    if (pilot.sprite != SpriteManager.i.pilotSurprised2Full[(int)newMessage.pilot])
                    {
                        pilot.sprite = SpriteManager.i.pilotSurprised2Full[(int)newMessage.pilot];
                        parentMenu._animator.Play("UI_Dialog Pilot Enter");
                    }
                }
                break;
        }

        // Cleared so the new message does not follow on from the old one.
        textComp.text = string.Empty;
        StartCoroutine(TypeText());
    }

    public void Update()
    {
    }

    public void Skip()
    {
        // Stops TypeText and any other coroutine on this behaviour, then shows the whole message
        // so the dialogue can move on.
        StopAllCoroutines();
        textComp.text = message;
        typed = true;
    }

    public IEnumerator TypeText()
    {
        // Set before the first letter, so a caller that has just started this coroutine already
        // sees typed as false.
        typed = false;

        // An empty message adds nothing and sets typed back to true without yielding.
        foreach (char letter in message.ToCharArray())
        {
            textComp.text += letter;
            yield return new WaitForSeconds(letterPause);
        }
        typed = true;
    }
}
