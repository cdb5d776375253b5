/*
 * Runs the pilot dialogue shown before a level and after it ends. Awake takes the intro, success
 * and failure lists from the PilotDialogueComponent on the active objective, sharing those same
 * list objects. Start then either types the intro through TextTyper or, for objective indices 0
 * and 63, goes straight to the objective screen's StartGame. The button handlers use
 * PlayerManager.Instance.gameStarted to choose between stepping through the intro with
 * messageIndex and the end messages with endMessageIndex, and every step waits until TextTyper
 * reports the current message fully typed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Xml.Serialization;

/// <summary>
/// Maps one XML dialogue entry: the speaking pilot comes from the name attribute, the other fields
/// from child elements.
/// </summary>
[System.Serializable]
public class DialogueMessage
{
    [XmlAttribute("name")]
    public Characters pilot;
    [XmlElement("Emote")]
    public Emotion emotion;
    [XmlElement("Background")]
    public int background;
    [XmlElement("Message")]
    public string message;
}
/// <summary>
/// Same XML shape as DialogueMessage, but with a numeric Value element in place of the background
/// index.
/// </summary>
[System.Serializable]
public class IGDialogueMessage
{
    [XmlAttribute("name")]
    public Characters pilot;
    [XmlElement("Emote")]
    public Emotion emotion;
    [XmlElement("Value")]
    public float value;
    [XmlElement("Message")]
    public string message;
}

public class DialogueController : Menu
{
    public int messageIndex, endMessageIndex;
    public List<DialogueMessage> messages, sucessMessages, failureMessages;
    public MenuManager menuManager;
    public ObjectivePreGame objectiveScreen, betaScreen;
    public GameOverMenu gameOverMenu;
    public bool succeeded;
    public GameObject nextButton, startBtn;
    public Animator camAnimator;

    public override void Awake()
    {
        base.Awake();
        // Without a PilotDialogueComponent on the active objective, the three lists keep whatever
        // was serialized on this menu.
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<PilotDialogueComponent>())
        {
            messages = new List<DialogueMessage>();
            messages = ObjectiveManager.i.GetActiveObjective().GetComponent<PilotDialogueComponent>().messages;

            sucessMessages = new List<DialogueMessage>();
            sucessMessages = ObjectiveManager.i.GetActiveObjective().GetComponent<PilotDialogueComponent>().successMessages;

            failureMessages = new List<DialogueMessage>();
            failureMessages = ObjectiveManager.i.GetActiveObjective().GetComponent<PilotDialogueComponent>().failureMessages;
        }

        // Objectives 0 and 63 get no dialogue camera; Start repeats this check to decide whether
        // to play dialogue at all.
        if (ObjectiveManager.i.activeObjectiveIndex != 0 && ObjectiveManager.i.activeObjectiveIndex != 63)
        {
            EventSystem.current.SetSelectedGameObject(nextButton);
            camAnimator.SetBool("isDialogue", true);
        }
        else
        {
            camAnimator.SetBool("isDialogue", false);
        }
    }
    public void Start()
    {
        if (ObjectiveManager.i.activeObjectiveIndex != 0 && ObjectiveManager.i.activeObjectiveIndex != 63)
        {
            // LoadMessages runs 0.01 seconds later rather than at once.
            Invoke("LoadMessages", 0.01f);
            EventSystem.current.SetSelectedGameObject(nextButton);
            camAnimator.SetBool("isDialogue", true);
        }
        else
        {
            objectiveScreen.StartGame();
            camAnimator.SetBool("isDialogue", false);
        }
    }
    public void LoadMessages()
    {
        // An empty intro list goes straight to the objective screen.
        if (messages.Count == 0)
        {
            FinishedDialogue();
        }
        else
        {
            EventSystem.current.SetSelectedGameObject(nextButton);
            SetCurrent();
            // While TextTyper is still typing, nothing new is typed here.
            if (TextTyper.Instance.typed == true)
            {
                TextTyper.Instance.Type(messages[messageIndex]);
            }
        }
    }
    //if iterating through game over messages, call iterate game end message
    public void NextMessageButton()
    {
        if (!PlayerManager.Instance.gameStarted)
        {
            NextMessage();
        }
        else
        {
            NextEndMessage();
        }
    }
    //if iterating through game over messages, call previous game end message
    public void PrevMessageButton()
    {
        if (!PlayerManager.Instance.gameStarted)
        {
            PreviousMessage();
        }
        else
        {
            PrevEndMessage();
        }
    }
    public void SkipMessages()
    {
        TextTyper.Instance.Skip();
        //if not game ending, call finished dialogue
        if (!PlayerManager.Instance.gameStarted)
        {
            FinishedDialogue();
        }
        else
        {
            FinishTheGame(succeeded);
        }
    }
    public void NextMessage()
    {
        if (TextTyper.Instance.typed == true)
        {
            messageIndex++;
            // Passing the last message ends the intro: with three messages, index 2 becomes 3 and
            // FinishedDialogue runs.
            if (messageIndex >= messages.Count)
            {
                FinishedDialogue();
            }
            else
            {
                TextTyper.Instance.Type(messages[messageIndex]);
            }
        }
    }
    public void PreviousMessage()
    {
        if (TextTyper.Instance.typed == true)
        {
            messageIndex--;
            // Clamps at the first message: from index 0 the decrement gives -1, which is reset to
            // 0, so message 0 is typed again.
            if (messageIndex <= 0)
            {
                messageIndex = 0;
            }
            TextTyper.Instance.Type(messages[messageIndex]);
        }
    }
    public void SelectMessage(int index)
    {
        // index is not range-checked; it must be a valid position in messages.
        if (TextTyper.Instance.typed == true)
        {
            TextTyper.Instance.Type(messages[index]);
        }
    }
    public void FinishedDialogue()
    {
        camAnimator.SetBool("isDialogue", false);
        objectiveScreen.Load();
        menuManager.ShowMenu(objectiveScreen);
        EventSystem.current.SetSelectedGameObject(startBtn);
    }
    //Start the end message dialogue and game over screen
    public void StartEndGame(bool success)
    {
        camAnimator.SetBool("isDialogue", true);
        succeeded = success;
        //if there are no messages
        if ((success && sucessMessages.Count == 0) || (!success && failureMessages.Count == 0))
        {
            FinishTheGame(success);
        }
        else
        {
            EventSystem.current.SetSelectedGameObject(nextButton);
            if (TextTyper.Instance.typed == true)
            {
                if(succeeded == true)
                    TextTyper.Instance.Type(sucessMessages[endMessageIndex]);
                else
                    TextTyper.Instance.Type(failureMessages[endMessageIndex]);
            }
        }
    }
    public void NextEndMessage()
    {
        if (TextTyper.Instance.typed == true)
        {
            endMessageIndex++;
            // succeeded, stored by StartEndGame, decides which end list is stepped through.
            if (succeeded == true)
            {
                if (endMessageIndex >= sucessMessages.Count)
                {
                    FinishTheGame(true);
                }
                else
                {
                    TextTyper.Instance.Type(sucessMessages[endMessageIndex]);
                }
            }
            else
            {
                if (endMessageIndex >= failureMessages.Count)
                {
                    FinishTheGame(false);
                }
                else
                {
                    TextTyper.Instance.Type(failureMessages[endMessageIndex]);
                }
            }
        }
    }
    public void PrevEndMessage()
    {
        if (TextTyper.Instance.typed == true)
        {
            endMessageIndex--;
            if (endMessageIndex <= 0)
            {
                endMessageIndex = 0;
            }
            if (succeeded == true)
            {
                TextTyper.Instance.Type(sucessMessages[endMessageIndex]);
            }
            else
            {
                TextTyper.Instance.Type(failureMessages[endMessageIndex]);
            }
        }
    }


    //Ends the dialogue and finalizes the game over screen
    public void FinishTheGame(bool success)
    {
        camAnimator.SetBool("isDialogue", false);
        // The game-over menu is shown first, then Load receives the outcome.
        menuManager.ShowMenu(gameOverMenu);
        gameOverMenu.Load(success);
    }
}
