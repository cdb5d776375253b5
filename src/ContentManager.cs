/*
 * Data for unlockable game content and the component that keeps it for the whole session. Content
 * pairs a name with an unlocked flag and a price. UnlockContent groups fixed-size arrays of
 * Content or flags for pilots, upgrades, weapons, wingman upgrades, modifiers and maps, together
 * with per-pilot bonus values. ContentManager holds one UnlockContent in loadedData and keeps the
 * first instance across scene loads.
 */
using UnityEngine;


[System.Serializable]
public class Content
{
    public string name;
    public bool isUnlocked;    
    public int price;
 
}

[System.Serializable]
public class UnlockContent
{
    public int scoreToUnlockUpgrade = 50000;

    //PILOT UPGRADES
    public Content[] isPilotUnlocked = new Content [6];
    public float robsRangeBonus;
    /// <summary>
    /// Multipliers start at 1.0 so they change nothing until upgraded; the additive bonuses start
    /// at zero.
    /// </summary>
    public float robsElectricalRangeMultiplier = 1.0f;
    public float silWeaponRevoltBonus;
    public float silQuickShot;
    public float evaSurvivalInstinctBonus;
    public float evaLastResortHealthPercent = 0.25f;
    public float evaLastResortShieldChance = 2.0f;
    public float andreaHacker;
    public float andreaSabotage;
    public float andreaVirus;
    public float haydeLightWeightBody;
    public float haydeTacRetreat;
    public float haydeSpecialSelfSpeedMod = 1.0f;
    public float haydeAdaptedWing = 1.0f;
    public float hinaWingmenLifespanMod;
    public float magneticFieldDodgeChance;

    //UPGRADE
    public Content [] isUpgradeUnlocked = new Content [20];
    public Content [] isWeaponUnlocked = new Content[12];
    public Content [] isWingmanUpgradeUnlocked = new Content [9];

    //MODIFIER    
    public bool [] isModifierUnlocked = new bool [15];

    //LEVELS       
    public bool [] isMapUnlocked = new bool[6];
}
 
public class ContentManager : MonoBehaviour
{
    public static ContentManager i;
    public UnlockContent loadedData;

    void Awake (){
        // Same pattern as BlueprintCollection: the first instance survives scene loads, and later
        // duplicates are destroyed so only one loadedData exists.
        if (!i){
            i = this;
            DontDestroyOnLoad(gameObject);
        }else{           
            Destroy(gameObject);
        }
    }
}
