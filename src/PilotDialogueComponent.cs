/*
 * Loads a level's dialogue from an XML text asset and exposes it as separate message lists.
 * Speeches gives the XML shape: a LevelMessages root with PreGame, GameSuccess, GameFailure,
 * EnterGame, PlayerInGameHealth and EnemyInGameHealth arrays. Load deserializes this with
 * XmlSerializer. PilotDialogueComponent.Start loads the file named by path and copies each list,
 * and InGameDialogue reads the in-game lists from the active objective.
 */
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

[XmlRoot("LevelMessages")]
public class Speeches
{
    [XmlArray("PreGame")]
    [XmlArrayItem("Speech")]
    public List<DialogueMessage> messages = new List<DialogueMessage>();

    [XmlArray("GameSuccess")]
    [XmlArrayItem("Success")]
    public List<DialogueMessage> successMessages = new List<DialogueMessage>();

    [XmlArray("GameFailure")]
    [XmlArrayItem("Failure")]
    public List<DialogueMessage> failureMessages = new List<DialogueMessage>();

    [XmlArray("EnterGame")]
    [XmlArrayItem("EnterGameTrigger")]
    public List<IGDialogueMessage> enterGameMessages = new List<IGDialogueMessage>();

    [XmlArray("PlayerInGameHealth")]
    [XmlArrayItem("PlayerHealthTrigger")]
    public List<IGDialogueMessage> playerHealthPercentMessages = new List<IGDialogueMessage>();

    [XmlArray("EnemyInGameHealth")]
    [XmlArrayItem("EnemyHealthTrigger")]
    public List<IGDialogueMessage> enemyHealthPercentMessages = new List<IGDialogueMessage>();

    public static Speeches Load(string path)
    {
        // path is relative to a Resources/Levels folder and must name a TextAsset there;
        // Resources.Load returns null otherwise.
        var _xml = Resources.Load<TextAsset>("Levels/" + path);
        var serializer = new XmlSerializer(typeof(Speeches));
        var reader = new StringReader(_xml.text);
        var messageImport = serializer.Deserialize(reader) as Speeches;
        reader.Close();
        return messageImport;
    }
}

public class PilotDialogueComponent : MonoBehaviour
{
    public Speeches sp;
    public List<DialogueMessage> messages;
    public List<DialogueMessage> successMessages;
    public List<DialogueMessage> failureMessages;
    public List<IGDialogueMessage> enterGameMessages;
    public List<IGDialogueMessage> playerHealthPercentMessages;
    public List<IGDialogueMessage> enemyHealthPercentMessages;

    /// <summary>
    /// When true, InGameDialogue stops enemy spawning while its dialogue plays.
    /// </summary>
    public bool shouldStopSpawner;

    public string path = string.Empty;

    public void Start()
    {
        // An empty path keeps the lists set in the inspector.
        if (path != string.Empty)
        {
            sp = Speeches.Load(path);
            // Each list is copied, so later changes to these lists leave sp unchanged.
            messages = new List<DialogueMessage>(sp.messages);
            successMessages = new List<DialogueMessage>(sp.successMessages);
            failureMessages = new List<DialogueMessage>(sp.failureMessages);
            enterGameMessages = new List<IGDialogueMessage>(sp.enterGameMessages);
            playerHealthPercentMessages = new List<IGDialogueMessage>(sp.playerHealthPercentMessages);
            enemyHealthPercentMessages = new List<IGDialogueMessage>(sp.enemyHealthPercentMessages);
        }
    }
}
