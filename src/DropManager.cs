/*
 * Chooses the prefab that a minion or a boss carries as its drop, using two levels of percentages:
 * category shares in dropPercentages or bossDropPercentages, then per-prefab shares inside the
 * matching DropItem. The component also runs in edit mode, where Update keeps every percentage
 * array at a total of 100 or less while values are edited. In play mode, Start loads overrides
 * from the active objective. Categories are indexed by casting DropTypes values, so the arrays
 * must follow that enum's order. A blueprint drop for a minion blocks further blueprint drops for
 * 600 seconds through canSpawnBlueprint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[ExecuteInEditMode]
public class DropManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake with no check, so when several DropManagers exist the one that awoke last
    /// is returned.
    /// </summary>
    static DropManager instance;

    public static DropManager Instance
    {
        get { return instance; }
    }


    public DropItem blueprints;
    public DropItem currency;
    public DropItem skins;
    public DropItem decals;
    public DropItem useableItems;

    /// <summary>
    /// One share per DropTypes value; minion drops roll against this array and boss drops against
    /// bossDropPercentages.
    /// </summary>
    [Range(0f, 100f)]
    public float[] dropPercentages;

    [Range(0f, 100f)]
    public float[] bossDropPercentages;

    /// <summary>
    /// Snapshots of the two share arrays as last balanced, used to spot the entry the inspector
    /// changed.
    /// </summary>
    float[] oldDropPercentages;

    float[] oldBossPercentages;

    /// <summary>
    /// Percent chance that a minion carries any drop at all, tested before a category is rolled.
    /// </summary>
    [Range(0f, 100f)]
    public float minionDropChance;

    /// <summary>
    /// False during the 600 seconds after a blueprint minion drop, and blueprint rolls are skipped
    /// while it is false.
    /// </summary>
    bool canSpawnBlueprint = true;

    public void Awake()
    {
        instance = this;
    }
    public void Start()
    {
        canSpawnBlueprint = true;
        // SetBars has to run before the first Update, since BalanceBars indexes the snapshot
        // arrays it creates.
        SetBars();
        // Objective data is read only in play mode, so edit-mode balancing works on the values set
        // in the inspector.
        if(Application.isPlaying)
        {
            LoadStats();
        }
    }
    /// <summary>
    /// For each player, adds a hundredth of its Plane's Special to the currency share and a
    /// hundredth of its Tech to the useable item share; e.g. Special 50 raises the currency share
    /// by 0.5. Balancing skips these arrays in play mode, so this increase is not clamped against
    /// the other shares.
    /// </summary>
    public void UpdateStats()
    {
        foreach (GameObject i in PlayerManager.Instance.players)
        {
            dropPercentages[(int)DropTypes.CURRENCY] += i.GetComponent<Plane>().Special / 100f;
            dropPercentages[(int)DropTypes.USEABLEITEM] += i.GetComponent<Plane>().Tech / 100f;
        }
        
    }

    /// <summary>
    /// Takes fresh snapshots of both share arrays and has each DropItem snapshot its own. After
    /// this call, BalanceBars treats every current value as already balanced.
    /// </summary>
    public void SetBars()
    {
        oldDropPercentages = new float[dropPercentages.Length];
        oldBossPercentages = new float[bossDropPercentages.Length];

        for (int i = 0; i < dropPercentages.Length; i++)
        {
            oldDropPercentages[i] = dropPercentages[i];
        }
        for (int i = 0; i < bossDropPercentages.Length; i++)
        {
            oldBossPercentages[i] = bossDropPercentages[i];
        }

        blueprints.Init();
        currency.Init();
        skins.Init();
        decals.Init();
        useableItems.Init();
    }

    /// <summary>
    /// Each override is optional: a negative value in the objective's DropComponent keeps the
    /// inspector value, and zero or more replaces it. Only the minion category shares and
    /// minionDropChance can be overridden, and the boss shares stay as set.
    /// </summary>
    public void LoadStats()
    {
        if (ObjectiveManager.i.GetActiveObjective().GetComponent<DropComponent>())
        {
            DropComponent components = ObjectiveManager.i.GetActiveObjective().GetComponent<DropComponent>();
            if (components.blueprintPct >= 0)
                dropPercentages[(int)DropTypes.BLUEPRINT] = components.blueprintPct;
            if (components.currencyPct >= 0)
                dropPercentages[(int)DropTypes.CURRENCY] = components.currencyPct;
            if (components.skinsPct >= 0)
                dropPercentages[(int)DropTypes.SKINS] = components.skinsPct;
            if (components.decalsPct >= 0)
                dropPercentages[(int)DropTypes.DECAL] = components.decalsPct;
            if (components.useableItemsPct >= 0)
                dropPercentages[(int)DropTypes.USEABLEITEM] = components.useableItemsPct;
            if (components.MinionGeneralDropPct >= 0)
                minionDropChance = components.MinionGeneralDropPct;
        }
    }

    public void Update()
    {
        BalanceBars();
    }

    /// <summary>
    /// Category clamping happens only outside play mode; the DropItem calls always run, but each
    /// DropItem checks the mode for itself.
    /// </summary>
    public void BalanceBars()
    {
        if (!Application.isPlaying)
        {
            for (int i = 0; i < dropPercentages.Length; i++)
            {
                if (oldDropPercentages[i] != dropPercentages[i])
                {
                    float sum = 0.0f;
                    for (int j = 0; j < dropPercentages.Length; j++)
                    {
                        if (i != j)
                            sum += dropPercentages[j];
                    }
                    // Only an entry that differs from its snapshot is clamped, to 100 minus the
                    // total of the others; e.g. with the others at 70, an entry set to 45 becomes
                    // 30.
                    dropPercentages[i] = Mathf.Clamp(dropPercentages[i], 0.0f, 100.0f - sum);
                    oldDropPercentages[i] = dropPercentages[i];
                }
            }

            for (int i = 0; i < bossDropPercentages.Length; i++)
            {
                if (oldBossPercentages[i] != bossDropPercentages[i])
                {
                    float sum = 0.0f;
                    for (int j = 0; j < bossDropPercentages.Length; j++)
                    {
                        if (i != j)
                            sum += bossDropPercentages[j];
                    }
                    bossDropPercentages[i] = Mathf.Clamp(bossDropPercentages[i], 0.0f, 100.0f - sum);
                    oldBossPercentages[i] = bossDropPercentages[i];
                }
            }
        }

        blueprints.BalanceBars();
        currency.BalanceBars();
        skins.BalanceBars();
        decals.BalanceBars();
        useableItems.BalanceBars();
    }

    /// <summary>
    /// Started each time a blueprint prefab is returned for a minion. While the flag is false the
    /// blueprint branch is never reached, so this path cannot start a second timer.
    /// </summary>
    public IEnumerator BlueprintCooldown()
    {
        canSpawnBlueprint = false;
        yield return new WaitForSeconds(600f);
        canSpawnBlueprint = true;
    }


    /// <summary>
    /// Makes up to three rolls with Random.Range(0, 100), which gives integers from 0 to 99. The
    /// first roll is checked against minionDropChance, the second picks a category by walking the
    /// cumulative shares, and the third picks a prefab inside that category by walking its
    /// minionProbabilities. Gives null when the first roll fails or no interval matches. E.g. with
    /// shares 10 and 20 and a second roll of 15, the first check fails (15 &lt; 10), pct becomes
    /// 10, and 15 &lt; 30 with 15 &gt; 10 selects the second category.
    /// </summary>
    public GameObject AddItemToMinon()
    {

        int firstRand = Random.Range(0, 100);
        float pct = 0;
        if (firstRand < minionDropChance)
        {
            firstRand = Random.Range(0, 100);
            for(int i = 0; i < dropPercentages.Length; i++)
            {
                // pct holds the total of the earlier shares, so each category covers the rolls
                // above pct and below pct plus its own share.
                if(firstRand < dropPercentages[i] + pct && firstRand > pct)
                {
                    if (i == (int)DropTypes.BLUEPRINT && !canSpawnBlueprint)
                        continue;
                    float itemPct = 0;
                    switch (i)
                    {
                        case (int)DropTypes.BLUEPRINT:
                            int randBlueprint = Random.Range(0, 100);
                            for(int j = 0; j < blueprints.minionProbabilities.Length; j++)
                            {
                                if(randBlueprint < blueprints.minionProbabilities[j] + itemPct && randBlueprint >= itemPct)
                                {
                                    // The cooldown starts only when a blueprint prefab is actually
                                    // returned, not when the blueprint category is rolled.
                                    StartCoroutine(BlueprintCooldown());
                                    return blueprints.prefabs[j];
                                }
                                else
                                {
                                    itemPct += blueprints.minionProbabilities[j];
                                }
                            }
                            // If no prefab matched, break leaves the switch and the category loop
                            // goes on. Each later interval starts at or above this category's
                            // upper end, so the same roll cannot match again and the method gives
                            // null.
                            break;
                        case (int)DropTypes.CURRENCY:
                            int randCurrency = Random.Range(0, 100);
                            for (int j = 0; j < currency.minionProbabilities.Length; j++)
                            {
                                if (randCurrency < currency.minionProbabilities[j] + itemPct && randCurrency > itemPct)
                                {
                                    
                                    return currency.prefabs[j];
                                }
                                else
                                {
                                    itemPct += currency.minionProbabilities[j];
                                }
                            }
                            break;
                        case (int)DropTypes.SKINS:
                            int randSkin = Random.Range(0, 100);
                            for (int j = 0; j < skins.minionProbabilities.Length; j++)
                            {
                                if (randSkin < skins.minionProbabilities[j] + itemPct && randSkin > itemPct)
                                {
                                    return skins.prefabs[j];
                                }
                                else
                                {
                                    itemPct += skins.minionProbabilities[j];
                                }
                            }
                            break;
                        case (int)DropTypes.DECAL:
                            itemPct = 0;
                            int randDecal = Random.Range(0, 100);
                            for (int j = 0; j < decals.minionProbabilities.Length; j++)
                            {
                                if (randDecal < decals.minionProbabilities[j] + itemPct && randDecal > itemPct)
                                {
                                    return decals.prefabs[j];
                                }
                                else
                                {
                                    itemPct += decals.minionProbabilities[j];
                                }
                            }
                            break;
                        case (int)DropTypes.USEABLEITEM:
                            itemPct = 0;
                            int randItem = Random.Range(0, 100);
                            for (int j = 0; j < useableItems.minionProbabilities.Length; j++)
                            {
                                if (randItem < useableItems.minionProbabilities[j] + itemPct && randItem > itemPct)
                                {
                                    return useableItems.prefabs[j];
                                }
                                else
                                {
                                    itemPct += useableItems.minionProbabilities[j];
                                }
                            }
                            break;
                    }
                }
                // Grows by every share checked, whether it matched or not, so the next category's
                // interval starts where this one ends.
                pct += dropPercentages[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Follows the minion path without the overall drop-chance roll or the blueprint cooldown, so a
    /// boss always rolls a category. Category intervals include their top value; e.g. with a first
    /// share of 30, a roll of exactly 30 still selects the first category.
    /// </summary>
    public GameObject AddItemToBoss()
    {

        int firstRand = Random.Range(0, 100);
        float pct = 0;
        for (int i = 0; i < bossDropPercentages.Length; i++)
        {
            if (firstRand <= bossDropPercentages[i] + pct && firstRand > pct)
            {
                float itemPct = 0;
                switch (i)
                {
                    case (int)DropTypes.BLUEPRINT:
                        int randBlueprint = Random.Range(0, 100);
                        for (int j = 0; j < blueprints.bossProbabilities.Length; j++)
                        {
                            // Prefab intervals include both ends, so a roll that falls on a
                            // boundary goes to the earlier prefab, which is checked first.
                            if (randBlueprint <= blueprints.bossProbabilities[j] + itemPct && randBlueprint >= itemPct)
                            {
                                return blueprints.prefabs[j];
                            }
                            else
                            {
                                itemPct += blueprints.bossProbabilities[j];
                            }
                        }
                        break;
                    case (int)DropTypes.CURRENCY:
                        int randCurrency = Random.Range(0, 100);
                        for (int j = 0; j < currency.bossProbabilities.Length; j++)
                        {
                            if (randCurrency <= currency.bossProbabilities[j] + itemPct && randCurrency >= itemPct)
                            {

                                return currency.prefabs[j];
                            }
                            else
                            {
                                itemPct += currency.bossProbabilities[j];
                            }
                        }
                        break;
                    case (int)DropTypes.SKINS:
                        int randSkin = Random.Range(0, 100);
                        for (int j = 0; j < skins.bossProbabilities.Length; j++)
                        {
                            if (randSkin <= skins.bossProbabilities[j] + itemPct && randSkin >= itemPct)
                            {
                                return skins.prefabs[j];
                            }
                            else
                            {
                                itemPct += skins.bossProbabilities[j];
                            }
                        }
                        break;
                    case (int)DropTypes.DECAL:
                        int randDecal = Random.Range(0, 100);
                        for (int j = 0; j < decals.bossProbabilities.Length; j++)
                        {
                            if (randDecal <= decals.bossProbabilities[j] + itemPct && randDecal >= itemPct)
                            {
                                return decals.prefabs[j];
                            }
                            else
                            {
                                itemPct += decals.bossProbabilities[j];
                            }
                        }
                        break;
                    case (int)DropTypes.USEABLEITEM:
                        int randItem = Random.Range(0, 100);
                        for (int j = 0; j < useableItems.bossProbabilities.Length; j++)
                        {
                            if (randItem <= useableItems.bossProbabilities[j] + itemPct && randItem >= itemPct)
                            {
                                return useableItems.prefabs[j];
                            }
                            else
                            {
                                itemPct += useableItems.bossProbabilities[j];
                            }
                        }
                        break;
                }
            }
            pct += bossDropPercentages[i];
        }
    
        return null;
    }
}
