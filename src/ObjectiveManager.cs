/*
 * Keeps the single persistent list of level objectives and routes the running level's progress,
 * rewards and saving to the active one. The objectives are the ObjectiveComponent children found
 * in Awake. activeObjectiveIndex, set through SetActiveIndex, picks the objective used by the
 * progress, reward and restart methods. ObjectiveEarned ends the game once, merges medals,
 * advances the highest reached level and saves. SaveMedals and LoadMedals move saved medals in and
 * out by list position.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ObjectiveManager : MonoBehaviour
{
	public static ObjectiveManager i;
    public GameObject objectivePrefab;
	public List<ObjectiveComponent> objectives;
    public int activeObjectiveIndex = 0;

	private void Awake()
	{
		// The first instance survives scene loads; later copies are destroyed.
		if (!i)
		{
			i = this;
            DontDestroyOnLoad(gameObject);
        }
		else
		{
			Destroy(gameObject);
		}

		ObjectiveComponent[] childObjectives = gameObject.GetComponentsInChildren<ObjectiveComponent>();

		foreach (ObjectiveComponent objective in childObjectives)
		{
			// Each objective starts with cleared run medals.
			objective.Reset();
			objectives.Add(objective);
		}
	}

    /// <summary>
    /// Save all the medals from the objectives
    /// </summary>
    /// <returns> Medals array to pass to data manager</returns>
	public Medals[] SaveMedals()
	{
		Medals[] medalArray = new Medals[objectives.Count];

		// The array holds the same Medals objects as the objectives, so it reflects later changes
		// to them.
		for (int i = 0; i < medalArray.Length; i++)
		{
			medalArray[i] = objectives[i].medals;
		}

		return medalArray;
	}

    /// <summary>
    /// convert from medals array to objective components
    /// </summary>
    /// <param name="m"></param>
	public void LoadMedals(Medals[] m)
	{
		// Entries match objectives by position; m must not be longer than objectives.
		for (int i = 0; i < m.Length; i++)
		{
			objectives[i].medals = m[i];
		}
	}

	public void AddObjective()
	{
        GameObject go = Instantiate(objectivePrefab, transform.position, transform.rotation);
        // objectives is only filled in Awake, so the new child is not added to it here.
        go.transform.SetParent(transform);
        go.name = "New Objective";
	}

    public void SetActiveIndex(int newIndex)
    {
        activeObjectiveIndex = newIndex;
    }

    private ObjectiveComponent GetObjectiveByName(string objectiveName)
	{
		// Returns null when no objective has that Name; with duplicate names the first match wins.
		return objectives.FirstOrDefault(objective => objective.Name == objectiveName);
    }

    private ObjectiveComponent GetObjectiveByIndex(int index)
    {
        return objectives[index];
    }

    public ObjectiveComponent GetActiveObjective()
    {
        return objectives[activeObjectiveIndex];
    }


    // only fire when one of the objective updaters has been notified that the level has been beaten..should only go once
    public void ObjectiveEarned()
    {
        // isGameOver makes the rest run once per game, even when this is called repeatedly.
        if (GameController.isGameOver)
        {
            return;
        }

        GameController.isGameOver = true;

        // Rewards go first, so the saved medals are already merged when SaveData runs below.
        GiveRewards();

        //only pass level if it is first time win
        if (GetActiveObjective().tempMedals.bronzeEarned)
        {
            // The reached level advances by one only when the active index is past it, and is kept
            // within 0..61. Example: index 5 with highestReachedLevel 4 gives 5.
            if (activeObjectiveIndex > SaveDataManager.i.save.highestReachedLevel)
            {
                SaveDataManager.i.save.highestReachedLevel++;
                SaveDataManager.i.save.highestReachedLevel = Mathf.Clamp(SaveDataManager.i.save.highestReachedLevel, 0, 61);
            }

            SaveDataManager.i.SaveData();
            PlayerManager.Instance.GameOver(true);
        }
        else
        {
            SaveDataManager.i.SaveData();
            PlayerManager.Instance.GameOver(false);
        }
    }

    /// <summary>
    /// Direction of the last change; GetProgress uses it to pick the gold formula and the sign of
    /// its result.
    /// </summary>
    private bool isProgressPositive = true;

    public void AddProgressToObjective(float progressAmount)
    {
        ObjectiveComponent currentObjective = GetActiveObjective();

        if (currentObjective == null)
            return;

        // Zero counts as positive.
        if (progressAmount >= 0)
        {
            currentObjective.AddProgress(progressAmount);
            isProgressPositive = true;
        }
        else
        {
            currentObjective.RemoveProgress(Mathf.Abs(progressAmount));
            isProgressPositive = false;
        }
    }

    public void SetProgressToObjective(float newProgress)
    {
        ObjectiveComponent currentObjective = GetActiveObjective();

        if (currentObjective == null)
            return;

        if (newProgress >= currentObjective.currentProgress)
        {
            currentObjective.SetProgress(newProgress);
            isProgressPositive = false;
        }
        else
        {
            currentObjective.SetDecreasingProgress(newProgress);
            isProgressPositive = false;
        }


    }

    public float GetProgress()
    {
        ObjectiveComponent currentObjective = GetActiveObjective();
        float progressToReturn;

        // Maps currentProgress onto a medal scale: 0 to 1 below bronze, 1 to 2 between bronze and
        // silver, and 2 to 3 between silver and gold. Example with bronze 10, silver 20, gold 30:
        // progress 15 gives 1 + 5/10 = 1.5, and progress 5 gives 0.5.
        if (currentObjective.currentProgress >= currentObjective.GoldTarget)
        {
            if (!isProgressPositive)
            {
                // When decreasing above gold, the value goes past 3 by the share of the span from
                // gold to startingProgress. Example: gold 40, start 60 and current 50 give 3.5,
                // returned as -3.5.
                progressToReturn = 3 + ((currentObjective.currentProgress - currentObjective.GoldTarget) / (currentObjective.startingProgress - currentObjective.GoldTarget));
            }
            else
            {
                progressToReturn = 3;
            }
        }
        else if (currentObjective.currentProgress >= currentObjective.SilverTarget && currentObjective.currentProgress <= currentObjective.GoldTarget)
        {
            progressToReturn = 2 + ((currentObjective.currentProgress - currentObjective.SilverTarget) / (currentObjective.GoldTarget - currentObjective.SilverTarget));
        }
        else if (currentObjective.currentProgress >= currentObjective.BronzeTarget && currentObjective.currentProgress <= currentObjective.SilverTarget)
        {
            progressToReturn = 1 + ((currentObjective.currentProgress - currentObjective.BronzeTarget) / (currentObjective.SilverTarget - currentObjective.BronzeTarget));
        }
        else
        {
            progressToReturn = currentObjective.currentProgress/currentObjective.BronzeTarget;
        }

        if (!isProgressPositive)
        {
            return -progressToReturn;
        }
        return progressToReturn;
    }

    public void GiveRewards()
    {
        ObjectiveComponent currentObjective = GetActiveObjective();

        if (currentObjective == null)
            return;

        currentObjective.Earned();
    }
    

    /// <summary>
    /// Called when restarting the level to reset medals and such
    /// </summary>
    public void Restart()
    {
        // Only the active objective is reset.
        ObjectiveComponent currentObjective = GetActiveObjective();
        currentObjective.Reset();
    }
}
