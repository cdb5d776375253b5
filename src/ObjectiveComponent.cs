/*
 * Holds one level objective's medal targets and tracks progress against them, both during a run
 * and across saves. AddProgress and SetProgress count up, while RemoveProgress and
 * SetDecreasingProgress count down from startingProgress. Each of these sets currentProgress and
 * recomputes the bronze, silver and gold flags in tempMedals for the current run. Earned then
 * merges tempMedals into the saved medals and gives any RewardsComponent reward, and Reset clears
 * the run state. All checks use >=, so the targets are expected in the order bronze <= silver <=
 * gold.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class ObjectiveComponent : MonoBehaviour
{
    public string Name;
    public string Description;
    public string UnlockedDescription;
    public float GoldTarget;
    public float SilverTarget;
    public float BronzeTarget;
    [Tooltip("Use this for setting a start timer or value when counting down")]
    public float startingProgress = 0.0f;
    public float currentProgress = 0.0f;
    public bool isSecret;

    public Medals medals; // medals that we save
    public Medals tempMedals; // medals we earned this cycle

    public Environments environment;
    public bool hasTutorial;

    public float size;

    public MusicTypes music;

    public void Update()
  {
        //should only update when in editor
        if (!Application.isPlaying)
        {
            // With ExecuteInEditMode this keeps the GameObject named after Name in the editor;
            // ObjectivePreGame shows that GameObject name as the mission name.
            if (Name != string.Empty)
                gameObject.name = Name;
        }
    }

    //reset medals
    public void Reset()
  {
        // Only tempMedals is cleared; the saved medals are kept.
        currentProgress = startingProgress;
    
        tempMedals.bronzeEarned = false;
        tempMedals.silverEarned = false;
        tempMedals.goldEarned = false;
        tempMedals.highScore = 0.0f;
        tempMedals.highestPrevMedal = 0;
    }

    public bool RemoveProgress(float progress)
    {
        currentProgress -= progress;

        bool medalAchieved = false;

        // Every flag is recomputed from the current value, so dropping below a target clears it,
        // and the method returns true when any target is met. Example with bronze 20, silver 30,
        // gold 40 and startingProgress 60: removing 15 leaves 45, which meets all three targets
        // and returns true.
        if (currentProgress >= GoldTarget)
        {
            tempMedals.goldEarned = true;
            medalAchieved = true;
        }
        else
        {
            tempMedals.goldEarned = false;
        }

        if (currentProgress >= SilverTarget)
        {
            tempMedals.silverEarned = true;
            medalAchieved = true;
        }
        else
        {
            tempMedals.silverEarned = false;
        }

        if (currentProgress >= BronzeTarget)
        {
            tempMedals.bronzeEarned = true;
            medalAchieved = true;
        }
        else
        {
            tempMedals.bronzeEarned = false;
        }

        // highScore keeps the largest currentProgress seen this run.
        if (currentProgress >= tempMedals.highScore)
        {
            tempMedals.highScore = currentProgress;
        }

        return medalAchieved;
    }

    public bool SetDecreasingProgress(float progress)
    {
        // Same checks as RemoveProgress, but the value is set outright instead of subtracted.
        currentProgress = progress;

        bool medalAchieved = false;

        if (currentProgress >= GoldTarget)
        {
            tempMedals.goldEarned = true;
            medalAchieved = true;
        }
        else
        {
            tempMedals.goldEarned = false;
        }

        if (currentProgress >= SilverTarget)
        {
            tempMedals.silverEarned = true;
            medalAchieved = true;
        }
        else
        {
            tempMedals.silverEarned = false;
        }

        if (currentProgress >= BronzeTarget)
        {
            tempMedals.bronzeEarned = true;
            medalAchieved = true;
        }
        else
        {
            tempMedals.bronzeEarned = false;
        }

        if (currentProgress >= tempMedals.highScore)
        {
            tempMedals.highScore = currentProgress;
        }

        return medalAchieved;
    }

    public bool AddProgress(float progress)
    {
        // Once gold is earned this run, further progress is ignored and false is returned.
        if (tempMedals.goldEarned)
        {
            return false;
        }
        
        currentProgress += progress;

        bool medalAchieved = false;

        if (currentProgress >= BronzeTarget)
        {
            tempMedals.bronzeEarned = true;
        }
        else
        {
            tempMedals.bronzeEarned = false;
        }

        if (currentProgress >= SilverTarget)
        {
            tempMedals.silverEarned = true;
        }
        else
        {
            tempMedals.silverEarned = false;
        }

        // Only reaching gold returns true. Example with bronze 10, silver 20, gold 30: adding 25
        // to 0 sets bronze and silver, leaves gold false, returns false and raises highScore to
        // 25.
        if (currentProgress >= GoldTarget)
        {
            tempMedals.goldEarned = true;
            medalAchieved = true;
        }
        else
        {
            tempMedals.goldEarned = false;
        }

        if (currentProgress >= tempMedals.highScore)
        {
            tempMedals.highScore = currentProgress;
        }

        return medalAchieved;
    }

    //set progress, which will give bronze if progress is greater than bronze, silver if progress is greater than silver etc.
    public bool SetProgress(float progress)
    {
        // Unlike AddProgress, this still runs after gold is earned, so a lower value can clear
        // earned flags.
        currentProgress = progress;
        bool medalAchieved = false;

        if (currentProgress >= BronzeTarget)
        {
            tempMedals.bronzeEarned = true;
        }
        else
        {
            tempMedals.bronzeEarned = false;
        }

        if (currentProgress >= SilverTarget)
        {
            tempMedals.silverEarned = true;
        }
        else
        {
            tempMedals.silverEarned = false;
        }

        if (currentProgress >= GoldTarget)
        {
            tempMedals.goldEarned = true;
            medalAchieved = true;
        }
        else
        {
            tempMedals.goldEarned = false;
        }

        if (currentProgress >= tempMedals.highScore)
        {
            tempMedals.highScore = currentProgress;
        }

        return medalAchieved;
    }

    //give medal 
    public void Earned()
    {
        // Saved flags are only ever raised here, never cleared, so a worse run does not remove an
        // earned medal.
        if (tempMedals.highScore >= medals.highScore)
        {
            medals.highScore = tempMedals.highScore;
        }

        if (tempMedals.bronzeEarned && !medals.bronzeEarned)
        {
            medals.bronzeEarned = tempMedals.bronzeEarned;
            // highestPrevMedal only moves up: 1 for bronze, 2 for silver, 3 for gold.
            if (medals.highestPrevMedal <= 0)
                medals.highestPrevMedal = 1;
        }

        if (tempMedals.silverEarned && !medals.silverEarned)
        {
            medals.silverEarned = tempMedals.silverEarned;
            if (medals.highestPrevMedal <= 1)
                medals.highestPrevMedal = 2;
        }

        if (tempMedals.goldEarned && !medals.goldEarned)
        {
            medals.goldEarned = tempMedals.goldEarned;
            if (medals.highestPrevMedal <= 2)
                medals.highestPrevMedal = 3;
        }

        // The reward is given on every call that gets here, whichever medals were earned.
        if (GetComponent<RewardsComponent>())
        {
            GetComponent<RewardsComponent>().GiveAward();
        }
    }
}

/// <summary>
/// Medal state for one objective, used both for the saved record and for the current run, and
/// collected by ObjectiveManager.SaveMedals.
/// </summary>
[System.Serializable]
public class Medals
{
    public float highScore;
    /// <summary>
    /// 0 when no medal has been saved; otherwise 1, 2 or 3 as set by Earned.
    /// </summary>
    public int highestPrevMedal;
    public bool goldEarned;
    public bool silverEarned;
    public bool bronzeEarned;
}
