/*
 * Tracks named missions with progress toward a target and keeps reward point totals. A single
 * persistent MissionManager holds the missions set in the inspector. Callers look a mission up by
 * name to add or set progress, and when a mission becomes earned both point totals are recounted.
 * Start checks the list for negative rewards and duplicate names, logging errors without changing
 * anything.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class Mission
{
	public string Name;
	public string Description;
	public string UnlockedDescription;
	public int rewardValue;
	public float TargetProgress;
	public bool isSecret;
	[HideInInspector] public bool Earned = false;
	public float currentProgress = 0;

	/// <summary>
	/// Once a mission is earned, further calls do nothing and return false, so true comes back only
	/// on the call that reaches the target. With a target of 10 and progress 7, adding 3 returns
	/// true.
	/// </summary>
	public bool AddProgress(float progress)
	{
		if (Earned)
			return false;

		currentProgress += progress;
		if (currentProgress >= TargetProgress)
		{
			Earned = true;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Replaces the stored progress rather than adding to it, so progress can go down. An earned
	/// mission stays earned.
	/// </summary>
	public bool SetProgress(float progress)
	{
		if (Earned)
			return false;

		currentProgress = progress;
		if (progress >= TargetProgress)
		{
			Earned = true;
			return true;
		}

		return false;
	}
}

public class MissionManager : MonoBehaviour 
{
	public static MissionManager i;

	public Mission[] missions;

    private int currentRewardPoints;
    private int potentialRewardPoints;

	void Awake () 
	{
		if (!i)
		{
			i = this;
			// Kept across scene loads, and later copies destroy themselves, so mission progress
			// survives scene changes.
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void Start()
	{
		ValidateMissions();

        UpdateRewardPointTotals();
	}
	
	void ValidateMissions()
	{
		System.Collections.ArrayList names = new System.Collections.ArrayList();
        foreach (Mission cur in i.missions)
		{
			if (cur.rewardValue < 0)
			{
				Debug.LogError("MissionManager::ValidateMissions- Mission with negative Reward Value! " + cur.Name + " gives " + cur.rewardValue + " points!");
			}

			// A duplicate name is only logged. Name lookups return the first match, so a later
			// mission with the same name never receives progress.
			if (names.Contains(cur.Name))
			{
				Debug.LogError("MissionManager::ValidateMissions- Duplicate mission names! " + cur.Name + " found more than once!");
			}
			names.Add(cur.Name);
		}
	}

	Mission GetMissionByName(string missionName)
	{
		return missions.FirstOrDefault(mission => mission.Name == missionName); //Linq Expression
	}

    /// <summary>
    /// Recomputes both totals from scratch. The potential total counts every mission, earned or
    /// not.
    /// </summary>
    void UpdateRewardPointTotals()
    {
        currentRewardPoints = 0;
        potentialRewardPoints = 0;
        foreach (Mission cur in i.missions)
        {
			if (cur.Earned)
				currentRewardPoints += cur.rewardValue;
            
            potentialRewardPoints += cur.rewardValue;
        }
    }

    void MissionEarned()
    {
        UpdateRewardPointTotals();
    }

	public void AddProgressToMission(string missionName, float progressAmount )
	{
		Mission curMission = GetMissionByName(missionName);
		// An unknown name logs a warning and changes nothing.
		if (curMission == null)
		{
			Debug.LogWarning("MissionManager::AddProgressToMission() - Trying to add Progress to an achivement that doesn't even exist: " + missionName);
			return;
		}

		if (curMission.AddProgress(progressAmount))
			MissionEarned();
	}

	public void SetProgressToMission(string missionName, float newProgress)
	{
		Mission curMission = GetMissionByName(missionName);
		if (curMission == null)
		{
			Debug.LogWarning("MissionManager::SetProgressToMission() - Trying to Set Progress to an achivement that doesn't even exist: " + missionName);
			return;
		}

		if (curMission.SetProgress(newProgress))
			MissionEarned();
	}
}
