/*
 * Typewriter display for tutorial messages. Type picks the pilot portrait for the message's
 * emotion, empties the text box and starts TypeText, which adds the message one character at a
 * time with letterPause seconds between them. Skip stops the effect and shows the full message.
 * Unlike the dialogue typer it touches no background. Instance exposes the component from the
 * latest Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialTextTyper : MonoBehaviour {

    public Menu parentMenu;
    
    public Image pilot;
    string message;
    private Text textComp;
    public float letterPause = 0.001f;
    /// <summary>
    /// False from the moment TypeText starts until its last character is added or Skip runs.
    /// </summary>
    public bool typed = true;
    /// <summary>
    /// Reassigned in Awake, so the last TutorialTextTyper to wake up is the one Instance returns.
    /// </summary>
    private static TutorialTextTyper instance;

    public static TutorialTextTyper Instance
    {
        get { return instance; }
    }
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Requires a Text component beside this script; everything that writes the message goes
        // through it.
        textComp = GetComponent<Text>();
        textComp.text = string.Empty;
        typed = true;

    }

    public void Type(TutorialMessage newMessage)
    {
        // Kept whole so Skip can jump straight to the finished text.
        message = newMessage.message;


        // The portrait comes from the array matching the emotion, at the index of the pilot's enum
        // value. When that sprite is already showing nothing changes and the parent menu's enter
        // animation is not replayed. Emotions without a case keep the current portrait.
        switch (newMessage.emotion)
        {
            case Emotion.HAPPY:
                if (pilot.sprite != SpriteManager.i.pilotHappyFull[((int)newMessage.pilot)])
                {
                    pilot.sprite = SpriteManager.i.pilotHappyFull[((int)newMessage.pilot)];
                    parentMenu._animator.Play("UI_Dialog Pilot Enter");
                }

                break;
            case Emotion.NEUTRAL:
                if (pilot.sprite != SpriteManager.i.pilotNeutralFull[((int)newMessage.pilot)])
                {
                    pilot.sprite = SpriteManager.i.pilotNeutralFull[((int)newMessage.pilot)];
                    parentMenu._animator.Play("UI_Dialog Pilot Enter");
                }

                break;
            case Emotion.ANGRY:
                if (pilot.sprite != SpriteManager.i.pilotAngryFull[((int)newMessage.pilot)])
                {
                    pilot.sprite = SpriteManager.i.pilotAngryFull[((int)newMessage.pilot)];
                    parentMenu._animator.Play("UI_Dialog Pilot Enter");
                }

                break;
            case Emotion.HAPPY2:
                if (pilot.sprite != SpriteManager.i.pilotHappy2Full[((int)newMessage.pilot)])
                {
                    pilot.sprite = SpriteManager.i.pilotHappy2Full[((int)newMessage.pilot)];
                    parentMenu._animator.Play("UI_Dialog Pilot Enter");
                }

                break;
            case Emotion.SAD:
                if (pilot.sprite != SpriteManager.i.pilotSadFull[((int)newMessage.pilot)])
                {
                    pilot.sprite = SpriteManager.i.pilotSadFull[((int)newMessage.pilot)];
                    parentMenu._animator.Play("UI_Dialog Pilot Enter");
                }

                break;
            case Emotion.ANGRY2:
                if (pilot.sprite != SpriteManager.i.pilotAngry2Full[((int)newMessage.pilot)])
                {
                    pilot.sprite = SpriteManager.i.pilotAngry2Full[((int)newMessage.pilot)];
                    parentMenu._animator.Play("UI_Dialog Pilot Enter");
                }

                break;
            case Emotion.SURPRISED:
                if (pilot.sprite != SpriteManager.i.pilotSurprisedFull[((int)newMessage.pilot)])
                {
                    pilot.sprite = SpriteManager.i.pilotSurprisedFull[((int)newMessage.pilot)];
                    parentMenu._animator.Play("UI_Dialog Pilot Enter");
                }

                break;
            case Emotion.CONFUSED:
                if (pilot.sprite != SpriteManager.i.pilotConfusedFull[((int)newMessage.pilot)])
                {
                    pilot.sprite = SpriteManager.i.pilotConfusedFull[((int)newMessage.pilot)];
                    parentMenu._animator.Play("UI_Dialog Pilot Enter");
                }

                break;
            case Emotion.NEUTRAL2:
                if (pilot.sprite != SpriteManager.i.pilotNeutral2Full[((int)newMessage.pilot)])
                {
                    pilot.sprite = SpriteManager.i.pilotNeutral2Full[((int)newMessage.pilot)];
                    parentMenu._animator.Play("UI_Dialog Pilot Enter");
                }
                break;
            case Emotion.CONFUSED2:
                if (pilot.sprite != SpriteManager.i.pilotConfused2Full[((int)newMessage.pilot)])
                {
                    pilot.sprite = SpriteManager.i.pilotConfused2Full[((int)newMessage.pilot)];
                    parentMenu._animator.Play("UI_Dialog Pilot Enter");
                }
                break;
            case Emotion.SAD2:
                if (pilot.sprite != SpriteManager.i.pilotSad2Full[((int)newMessage.pilot)])
                {
                    pilot.sprite = SpriteManager.i.pilotSad2Full[((int)newMessage.pilot)];
                    parentMenu._animator.Play("UI_Dialog Pilot Enter");
                }
                break;
            case Emotion.SURPRISED2:
                if (pilot.sprite != SpriteManager.i.pilotSurprised2Full[((int)newMessage.pilot)])
                {
                    pilot.sprite = SpriteManager.i.pilotSurprised2Full[((int)newMessage.pilot)];
                    parentMenu._animator.Play("UI_Dialog Pilot Enter");
                }
                break;
        }

        // TypeText appends rather than replaces, so the box has to be emptied first.
        textComp.text = string.Empty;
        StartCoroutine(TypeText());
    }


    public void Update()
    {
    }

    public void Skip()
    {
        // Halts all coroutines on this component, which includes any TypeText still running.
        StopAllCoroutines();
        textComp.text = message;
        typed = true;
    }

    public IEnumerator TypeText()
    {
        typed = false;
        // WaitForSeconds waits at least until the next frame, so a pause as short as the 0.001
        // second default gives roughly one character per frame.
        foreach (char letter in message.ToCharArray())
        {
            textComp.text += letter;
            yield return new WaitForSeconds(letterPause);
        }

        // Skip sets this itself, since a stopped coroutine never reaches this line.
        typed = true;
    }
}
