/*
 * Unlocks the pilot, modifier and map set on an objective when ObjectiveComponent.Earned calls
 * GiveAward.
 */
using UnityEngine;

public class RewardsComponent : MonoBehaviour
{
    public enum Reward
    {
        PILOT,
        MODIFIER,
        MAPS,
    }

    public Characters pilotUnlocked = Characters.NONE;
    public int modifierUnlocked = -1;
    public Environments mapUnlocked = Environments.NONE;

    public void GiveAward()
    {
        // Characters.NONE, Environments.NONE and a negative modifier mean no reward; any other
        // value indexes ContentManager's unlock arrays.
        if (pilotUnlocked != Characters.NONE)
        {
            ContentManager.i.loadedData.isPilotUnlocked[(int)pilotUnlocked].isUnlocked = true;
        }

        if (modifierUnlocked >= 0)
        {
            ContentManager.i.loadedData.isModifierUnlocked[modifierUnlocked] = true;
        }

        if (mapUnlocked != Environments.NONE)
        {
            ContentManager.i.loadedData.isMapUnlocked[(int)mapUnlocked] = true;
        }
    }
}
