/*
 * Blueprint record for one plane model at one quality tier. Create sets the model and tier, builds
 * the display name from both, and fills in the quality percentage range and build bonus for that
 * tier.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Blueprint
{
    public string name;
    public PlaneType model;
    public BPQuality quality;
    /// <summary>
    /// The Inspector shows these as 0 to 100 sliders. Create overwrites them for every listed tier.
    /// </summary>
    [Range(0f, 100f)]
    public int minQualityPct = 0;
    [Range(0f, 100f)]
    public int maxQualityPct = 0;
    public int buildBonus = 0;

    public void Create (BPQuality qType, PlaneType pType)
    {
        quality = qType;
        model = pType;
        // The name is the tier name, a space, then the model name, for example "PERFECT" followed
        // by the plane type.
        name = quality.ToString() + " " + model.ToString();
        // Each tier covers five percentage points, from FADED at 50 to 55 up to PERFECT at 80 to
        // 85. The three faded tiers give a bonus of 1, the complete tiers 2, and PERFECT 3. An
        // unlisted tier leaves the earlier values as they were.
        switch (quality)
        {
            case BPQuality.FADED:
                minQualityPct = 50;
                maxQualityPct = 55;
                buildBonus = 1;
                break;
            case BPQuality.MFADED:
                minQualityPct = 55;
                maxQualityPct = 60;
                buildBonus = 1;
                break;
            case BPQuality.AFADED:
                minQualityPct = 60;
                maxQualityPct = 65;
                buildBonus = 1;
                break;
            case BPQuality.INCOMPLETE:
                minQualityPct = 65;
                maxQualityPct = 70;
                buildBonus = 2;
                break;
            case BPQuality.ACOMPLETE:
                minQualityPct = 70;
                maxQualityPct = 75;
                buildBonus = 2;
                break;
            case BPQuality.COMPLETE:
                minQualityPct = 75;
                maxQualityPct = 80;
                buildBonus = 2;
                break;
            case BPQuality.PERFECT:
                minQualityPct = 80;
                maxQualityPct = 85;
                buildBonus = 3;
                break;
            default:
                break;
        }
    }
}
