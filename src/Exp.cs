using UnityEngine;

public class Exp {

    [HideInInspector]
    private int currentXp;

    public Exp()
    {
    }

    public Exp(int startingXp)
    {
        SetXp(startingXp);
    }

    public int GetCurrentXp()
    {
        return currentXp;
    }

    public int GetExpDifference(int exp)
    {
        return currentXp - exp;
    }

    // Returns the amount of Xp until the player levels up
    public int GetExpToNextLevel()
    {
        int startingLevel = GetCurrentLevel();
        if (startingLevel == SaveDataManager.i.save.xpTargets.Length - 1)
        {
            return 0;
        }
        return SaveDataManager.i.save.xpTargets[startingLevel + 1] - currentXp;
    }

    public int GetExpToNextLevel(int exp)
    {
        int startingLevel = GetCurrentLevel(exp);
        if (startingLevel == SaveDataManager.i.save.xpTargets.Length - 1)
        {
            return 0;
        }
        return SaveDataManager.i.save.xpTargets[startingLevel + 1] - exp;
    }

    // returns the current level of the player
    public int GetCurrentLevel()
    {
        for (int i = 0; i < SaveDataManager.i.save.xpTargets.Length - 1; i++)
        {
            if (currentXp == SaveDataManager.i.save.xpTargets[i] || (currentXp > SaveDataManager.i.save.xpTargets[i] && currentXp < SaveDataManager.i.save.xpTargets[i + 1]))
            {
                return i;
            }
        }

        return SaveDataManager.i.save.xpTargets.Length - 1;
    }

    public int GetCurrentLevel(int xp)
    {
        for (int i = 0; i < SaveDataManager.i.save.xpTargets.Length - 1; i++)
        {
            if (xp == SaveDataManager.i.save.xpTargets[i] || (xp > SaveDataManager.i.save.xpTargets[i] && xp < SaveDataManager.i.save.xpTargets[i + 1]))
            {
                return i;
            }
        }

        return SaveDataManager.i.save.xpTargets.Length - 1;
    }


    public float GetPercentInToLevel()
    {
        int level = GetCurrentLevel();

        if(level == SaveDataManager.i.save.xpTargets.Length -1)
        {
            return 1.0f;
        }

        // percent in is the (curr xp - level xp) / ( (level + 1 xp) - (level xp))
        decimal a = (decimal)currentXp - SaveDataManager.i.save.xpTargets[level];
        decimal b = (SaveDataManager.i.save.xpTargets[level + 1]) - (decimal)SaveDataManager.i.save.xpTargets[level];

        return (float)a / (float)b;
    }

    public float GetPercentInToLevel(int xp)
    {
        int level = GetCurrentLevel(xp);

        if (level == SaveDataManager.i.save.xpTargets.Length - 1)
        {
            return 1.0f;
        }

        // percent in is the (curr xp - level xp) / ( (level + 1 xp) - (level xp))
        decimal a = (decimal)xp - SaveDataManager.i.save.xpTargets[level];
        decimal b = (SaveDataManager.i.save.xpTargets[level + 1]) - (decimal)SaveDataManager.i.save.xpTargets[level];

        return (float)a / (float)b;
    }

    /// <summary>
    /// Sets the players experience without granting skill points
    /// 
    /// ONLY USE FOR LOADING
    /// </summary>
    /// <param name="newXp"></param>
    public void SetXp(int newXp)
    {
        currentXp = newXp;
        
    }

    /// <summary>
    /// Called when play wants to add or remove xp
    /// 
    /// Returns true for levelling up or false
    /// </summary>
    /// <param name="xp"></param>
    public bool AddXp(int xp)
    {
        // Add xp first
        int prevLevel = GetCurrentLevel();
        currentXp += xp;

        if (GetCurrentLevel() == prevLevel)
        {
            // player didnt level up
            return false;
        }

        // Player leveled up!!
        return true;
    }

}
