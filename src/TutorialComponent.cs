/*
 * Holds a list of tutorial messages set in the inspector. Each message carries the speaker,
 * emotion, text, starting trigger, and timing and completion settings.
 */
using System;
using UnityEngine;

public class TutorialComponent : MonoBehaviour
{
    public TutorialMessage[] tutorial;
}

[Serializable]
public class TutorialMessage
{
    public TutorialStartTriggers startingTrigger;
    public Characters pilot;
    public Emotion emotion;
    public string message;
    public DisabledElements[] elementsToDisable;
    public bool shouldReturnToHudAfter;
    public float specialPercent;
    public string[] actionsToBeCompleted;
    public float timeforActionCompleted;
    public float timeforTimeout;
    [HideInInspector]
    public bool hasSpoken = false;
}
