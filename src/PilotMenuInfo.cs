/*
 * Serializable holder for one pilot's menu page: name, special and model sprites, per-skill
 * arrays, points, level and experience.
 */
using UnityEngine;

[System.Serializable]
public class PilotMenuInfo
{
    public Sprite name;
    public string[] skillNames;
    public string[] skillDescriptions;
    public Sprite[] skillImgs;
    public Sprite SpecialName;
    public Sprite SpecialIcon;
    public string specialDescription;
    public int[] skillPoints;
    public int extraPts;
    public Sprite pilotModel;

    public int level;
    public int exp;
}
