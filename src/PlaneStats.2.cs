using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class PlaneStats
{
    public PlaneType type;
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
