/*
 * Holds per-plane stats and a persistent PlaneCollection singleton that derives each plane's
 * speed, armor, damage, tech, special and wings from its PlaneDefaults entry, scaled by the
 * blueprint percent for its level. Start picks a random plane and stores it as the save's selected
 * plane and preset. It then waits 0.2 seconds, creates the stats if none exist and rescales them
 * with UpdateStats. Upgrades, decals and skins then change single entries, and stats, PlaneType
 * values and PlaneDefaults slots are all indexed by the same number.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class PlanePart
{
    public Parts part;
    public float statValue;
}

[System.Serializable]
public class PlaneStats
{
    public PlaneType type;
    /// <summary>
    /// Index into PlaneCollection.blueprintPercents. UpgradePlane keeps it within 0 to 7, and level
    /// 0 maps to 0 percent.
    /// </summary>
    public int level;

    public float speed;
    public float armor;
    public float damage;
    public float tech;
    public float special;
    public float wings;

    public List<Skin> skins;
    public List<DecalType> decals;
    public Skin selectedTheme;
    public DecalType selectedDecal;
    public int selectedColor;
    public int selectedWeapon;
    public int secondaryWeapon;

    public int upgradeSlot1;
    public int upgradeSlot2;

    public int hunterUpgrade1;
    public int hunterUpgrade2;
    public int shieldUpgrade1;
    public int shieldUpgrade2;
}

public class PlaneCollection : MonoBehaviour
{
    public static PlaneCollection i;

    /// <summary>
    /// Percent of the default stats applied at each level, indexed by PlaneStats.level. Example:
    /// level 1 gives 60, so a default speed of 10 becomes 6.
    /// </summary>
    public float[] blueprintPercents = new float[8] { 0, 60, 65, 70, 75, 80, 90, 100 };

    public float defaultSpeed;
    public float defaultArmor;
    public float defaultTech;
    public float defaultSpecial;
    public float defaultWings;

    public float enemyDefaultSpeed;
    public float enemyDefaultArmor;
    public float enemyDefaultWings;

    public List<PlaneStats> stats;
    [HideInInspector]
    public int planeIndex;
    public List<PlanePart> parts;

    public List<Skin> unusedSkins;
    /// <summary>
    /// Decals not yet given to a plane: ApplyDecal removes from this list and AddDecal appends to
    /// it.
    /// </summary>
    public List<DecalType> unusedDecals;

    private void Awake()
    {
        if (!i)
        {
            i = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    System.Collections.IEnumerator Start()
    {
        // Range with int arguments excludes the upper bound, so rand is 0 to 18. It sets the
        // selected plane, the preset and, on first creation, the plane that gets upgraded once.
        var rand = UnityEngine.Random.Range(0, 19);
        SaveDataManager.i.save.selectedPreset = rand;
        SaveDataManager.i.save.selectedPlane = rand;
        planeIndex = SaveDataManager.i.save.selectedPlane;

        yield return new WaitForSeconds(0.2f);

        // Stats are created only when the list is empty. Otherwise existing entries keep their
        // levels and no upgrade is applied.
        if(stats.Count <= 0)
        {
            CreatePlane(rand);
        }
        UpdateStats();
    }

    public void SetPlane(int index)
    {
        planeIndex = index;
    }

    /// <summary>
    /// Builds every entry at level 0, where blueprintPercents[0] is 0, so all stats start at 0.
    /// Plane rand is then upgraded to level 1 at 60 percent.
    /// </summary>
    public void CreatePlane(int rand)
    {
        Debug.Log("Creating Planes Now");
        // Covers every PlaneType name except the last. Entry t takes type t and reads
        // PlaneDefaults slot t, so the stats indices line up with both.
        for (int t = 0; t < Enum.GetNames(typeof(PlaneType)).Length - 1; t++)
        {
            PlaneStats planeDefaultStats = new PlaneStats();
            // The placeholder instance is discarded, and this refers to the shared defaults entry,
            // which is only read here.
            planeDefaultStats = PlaneDefaults.i.defaultPlaneStats[t];

            PlaneStats planeStats = new PlaneStats();
            planeStats.type = (PlaneType)t;
            planeStats.speed = planeDefaultStats.speed * (blueprintPercents[planeStats.level] / 100f);
            planeStats.armor = planeDefaultStats.armor * (blueprintPercents[planeStats.level] / 100f);
            planeStats.damage = planeDefaultStats.damage * (blueprintPercents[planeStats.level] / 100f);
            planeStats.tech = planeDefaultStats.tech * (blueprintPercents[planeStats.level] / 100f);
            planeStats.special = planeDefaultStats.special * (blueprintPercents[planeStats.level] / 100f);
            planeStats.wings = planeDefaultStats.wings * (blueprintPercents[planeStats.level] / 100f);
            planeStats.selectedTheme = planeDefaultStats.selectedTheme;
            planeStats.skins = new List<Skin>();
            planeStats.decals = new List<DecalType>();
            stats.Add(planeStats);
        }
        UpgradePlane(rand);
        SaveDataManager.i.save.selectedPlane = rand;

    }

    /// <summary>
    /// Recomputes each entry's stats from its defaults and current level. It also appends
    /// Skin.PAPER on every call, and List.Add keeps duplicates.
    /// </summary>
    public void UpdateStats()
    {
        for (int t = 0; t < Enum.GetNames(typeof(PlaneType)).Length - 1; t++)
        {
            PlaneStats planeDefaultStats = new PlaneStats();
            planeDefaultStats = PlaneDefaults.i.defaultPlaneStats[t];

            stats[t].speed = planeDefaultStats.speed * (blueprintPercents[stats[t].level] / 100f);
            stats[t].armor = planeDefaultStats.armor * (blueprintPercents[stats[t].level] / 100f);
            stats[t].damage = planeDefaultStats.damage * (blueprintPercents[stats[t].level] / 100f);
            stats[t].tech = planeDefaultStats.tech * (blueprintPercents[stats[t].level] / 100f);
            stats[t].special = planeDefaultStats.special * (blueprintPercents[stats[t].level] / 100f);
            stats[t].wings = planeDefaultStats.wings * (blueprintPercents[stats[t].level] / 100f);

            stats[t].skins.Add(Skin.PAPER);
        }
    }

    /// <summary>
    /// Raises one plane by a level, capped at 7 to stay inside blueprintPercents, and rescales its
    /// six stats. Example: at level 7 the increment gives 8, the clamp returns 7, and the stats
    /// stay at 100 percent.
    /// </summary>
    public void UpgradePlane(int index)
    {
        PlaneStats planeDefaultStats = new PlaneStats();
        planeDefaultStats = PlaneDefaults.i.defaultPlaneStats[index];
        
        stats[index].level++;
        
        stats[index].level = Mathf.Clamp(stats[index].level, 0, 7);
        stats[index].speed = planeDefaultStats.speed * (blueprintPercents[stats[index].level] / 100f);
        stats[index].armor = planeDefaultStats.armor * (blueprintPercents[stats[index].level] / 100f);
        stats[index].damage = planeDefaultStats.damage * (blueprintPercents[stats[index].level] / 100f);
        stats[index].tech = planeDefaultStats.tech * (blueprintPercents[stats[index].level] / 100f);
        stats[index].special = planeDefaultStats.special * (blueprintPercents[stats[index].level] /100f);
        stats[index].wings = planeDefaultStats.wings * (blueprintPercents[stats[index].level] / 100f);
    }

    /// <summary>
    /// decalIndex indexes unusedDecals. The decal moves to the plane only if the plane lacks it;
    /// otherwise it stays in unusedDecals.
    /// </summary>
    public void ApplyDecal(int index, int decalIndex)
    {
        DecalType decal = unusedDecals[decalIndex];
        if (!stats[index].decals.Contains(decal))
        {
            stats[index].decals.Add(decal);
            unusedDecals.RemoveAt(decalIndex);
        }
    }

    /// <summary>
    /// Adds one of the first four Skin values to one plane. It starts at a random plane and skin
    /// and walks all planes with wrap-around, first those above level 0 and then those at level 0,
    /// trying up to four skins on each in a cycle. Example: starting at skin 2 on a plane that owns
    /// 2 and 3, it tries 2, then 3, then adds 0. The skin counter carries over between planes.
    /// </summary>
    public void ApplySkin()
    {
        var skin = UnityEngine.Random.Range(0, 4);
        var index = UnityEngine.Random.Range(0, stats.Count);

        for(int i = 0; i < stats.Count; i++)
        {
            if (stats[index].level > 0)
            {
                for (int n = 0; n < 4; n++)
                {
                    if (!stats[index].skins.Contains((Skin)skin))
                    {
                        stats[index].skins.Add((Skin)skin);
                        Debug.Log("Adding Skin");
                        return;
                    }
                    else
                    {
                        skin++;
                        if (skin >= 4) skin = 0;
                    }
                }
            }

            index++;
            if (index >= stats.Count) index = 0;
        }

        for (int i = 0; i < stats.Count; i++)
        {
            if (stats[index].level == 0)
            {
                for (int n = 0; n < 4; n++)
                {
                    if (!stats[index].skins.Contains((Skin)skin))
                    {
                        stats[index].skins.Add((Skin)skin);
                        Debug.Log("Adding Skin");
                        return;
                    }
                    else
                    {
                        skin++;
                        if (skin >= 4) skin = 0;
                    }
                }
            }

            index++;
            if (index >= stats.Count) index = 0;
        }

        // Reached only when neither pass found a plane missing one of the first four skins.
        Debug.Log("All skins should be unlocked for all planes");
    }

    public void AddDecal(DecalType decal)
    {
        unusedDecals.Add(decal);
    }



}
