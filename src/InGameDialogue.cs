/*
 * Plays a list of in-level pilot messages one after another through InGameTextTyper, then hands
 * the screen back to the HUD. LoadMessages types the first message and starts NextMessage.
 * NextMessage checks every waitTime seconds and advances messageIndex only once the typer reports
 * typed. When the active objective's PilotDialogueComponent sets shouldStopSpawner, enemy spawning
 * is switched off while the dialogue plays and switched back on in FinishedDialogue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InGameDialogue : Menu
{
    private static InGameDialogue instance;
    public static InGameDialogue Instance { get { return instance; } }
    
    /// <summary>
    /// Position in the list being played; LoadMessages resets it to 0 and NextMessage advances it.
    /// </summary>
    public int messageIndex;

    public List<IGDialogueMessage> startMessages;
    public List<IGDialogueMessage> playerHealthMessages;
    public List<IGDialogueMessage> enemyHealthMessages;

    /// <summary>
    /// Seconds between checks of whether the typer has finished, so a message stays up until the
    /// first check after its typing ends.
    /// </summary>
    public float waitTime = 5.00f;

    public override void Awake()
    {
        instance = this;
        base.Awake();

        // Objectives without a PilotDialogueComponent keep the lists assigned in the inspector.
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<PilotDialogueComponent>())
        {
            startMessages = new List<IGDialogueMessage>();
            startMessages = ObjectiveManager.i.GetActiveObjective().GetComponent<PilotDialogueComponent>().enterGameMessages;
            playerHealthMessages = new List<IGDialogueMessage>();
            playerHealthMessages = ObjectiveManager.i.GetActiveObjective().GetComponent<PilotDialogueComponent>().playerHealthPercentMessages;
            enemyHealthMessages = new List<IGDialogueMessage>();
            enemyHealthMessages = ObjectiveManager.i.GetActiveObjective().GetComponent<PilotDialogueComponent>().enemyHealthPercentMessages;

        }
    }

    public void LoadMessages(List<IGDialogueMessage> messages)
    {
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<PilotDialogueComponent>() && ObjectiveManager.i.GetActiveObjective().GetComponent<PilotDialogueComponent>().shouldStopSpawner)
        {
            EnemyManager.Instance.canSpawn = false;
        }

        if (messages.Count == 0)
        {
            FinishedDialogue();
            return;
        }
            
        StopAllCoroutines();
        messageIndex = 0;

        if (InGameTextTyper.Instance.typed)
        {
            InGameTextTyper.Instance.Type(messages[messageIndex]);
        }
        // Type runs TypeText up to its first yield at once, so for a non-empty message typed is
        // already false here and the first NextMessage pass only waits.
        StartCoroutine(NextMessage(messages));
    }

    public IEnumerator NextMessage(List<IGDialogueMessage> messages)
    {
        if (InGameTextTyper.Instance.typed)
        {
            messageIndex++;
            if (messageIndex >= messages.Count)
            {
                FinishedDialogue();
                yield break;
            }
            else
            {
                InGameTextTyper.Instance.Type(messages[messageIndex]);
            }
        }

        yield return new WaitForSeconds(waitTime);
        StartCoroutine(NextMessage(messages));
    }

    public void FinishedDialogue()
    {
        menuManager.ShowMenu(hud);

        if (ObjectiveManager.i.GetActiveObjective().GetComponent<PilotDialogueComponent>() && ObjectiveManager.i.GetActiveObjective().GetComponent<PilotDialogueComponent>().shouldStopSpawner)
        {
            EnemyManager.Instance.canSpawn = true;
        }
    }

    public MenuManager menuManager;
    public Menu hud;
}
