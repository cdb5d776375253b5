/*
 * Describes one drop category as a set of prefabs with a minion and a boss percentage array, where
 * the entry at index j belongs to prefabs[j]. Init copies both arrays into snapshots. BalanceBars
 * runs only outside play mode and compares each entry with its snapshot, so it finds the value
 * just edited in the inspector and clamps it so the array's total stays at or below 100. Init must
 * run before BalanceBars, because the snapshot arrays are created there.
 */
using UnityEngine;

[System.Serializable]
public class DropItem
{
    public GameObject[] prefabs;

    [Range(0f, 100f)]
    public float[] minionProbabilities;

    [Range(0f, 100f)]
    public float[] bossProbabilities;

    float[] oldMinionProbabilities;

    float[] oldBossProbabilities;

    public void Init()
    {
        oldMinionProbabilities = new float[minionProbabilities.Length];
        oldBossProbabilities = new float[bossProbabilities.Length];

        for (int i = 0; i < minionProbabilities.Length; i++)
        {
            oldMinionProbabilities[i] = minionProbabilities[i];
        }
        for (int i = 0; i < bossProbabilities.Length; i++)
        {
            oldBossProbabilities[i] = bossProbabilities[i];
        }
    }

    public void BalanceBars()
    {
        if (!Application.isPlaying)
        {
            for (int i = 0; i < minionProbabilities.Length; i++)
            {
                if (oldMinionProbabilities[i] != minionProbabilities[i])
                {
                    float sum = 0.0f;
                    for (int j = 0; j < minionProbabilities.Length; j++)
                    {
                        if (i != j)
                            sum += minionProbabilities[j];
                    }
                    // The edited entry is limited to what the others leave free; e.g. with the
                    // others at 30 and 50, raising it to 40 gives 20. The snapshot then takes the
                    // clamped value, so the entry counts as unchanged on the next pass.
                    minionProbabilities[i] = Mathf.Clamp(minionProbabilities[i], 0.0f, 100.0f - sum);
                    oldMinionProbabilities[i] = minionProbabilities[i];
                }
            }

            for (int i = 0; i < bossProbabilities.Length; i++)
            {
                if (oldBossProbabilities[i] != bossProbabilities[i])
                {
                    float sum = 0.0f;
                    for (int j = 0; j < bossProbabilities.Length; j++)
                    {
                        if (i != j)
                            sum += bossProbabilities[j];
                    }
                    bossProbabilities[i] = Mathf.Clamp(bossProbabilities[i], 0.0f, 100.0f - sum);
                    oldBossProbabilities[i] = bossProbabilities[i];
                }
            }
        }
    }
}
