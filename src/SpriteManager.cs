using UnityEngine;

public class SpriteManager : MonoBehaviour
{
    //Manages a list of Sprites
    public static SpriteManager i;
    public Sprite[] planeNames, planeIcons;//array of Sprites, planeNames and planeIcons
    public Sprite[] weaponIcons;//a list of Sprites, weaponIcons
    public Sprite[] upgradeIcons;//a list of Sprites, upgradeIcons
    public Sprite[] wingmanIcons;//a list of Sprites, wingmanIcons
    public Sprite[] pilotNames;//a list of Sprites, pilotNames
    public Sprite[] pilotSkillIcons;//a list of Sprites, pilotSkillIcons
    public Sprite[] pilotHappyFull, pilotHappy2Full; //a list of Sprites, pilotHappyFull and pilotHappy2Full
    public Sprite[] pilotNeutralFull;//a list of Sprites, pilotNeutralFull
    public Sprite[] pilotAngryFull, pilotAngry2Full;//a list of Sprites, pilotAngryFull and pilotAngry2Full
    public Sprite[] pilotSadFull;//a list of Sprites, pilotSadFull
    public Sprite[] pilotSurprisedFull;//a list of Sprites, pilotSurprisedFull
    public Sprite[] pilotConfusedFull;//a list of Sprites, pilotConfusedFull
    public Sprite[] pilotNeutral2Full, pilotConfused2Full, pilotSad2Full, pilotSurprised2Full;
    public Sprite[] pilotHappyHud, pilotNeutralHud, pilotAngryHud;
    public Sprite[] partsIcons, heldItemsIcons;
    public Sprite[] objectivePlanes;
    public Sprite[] backgrounds;
    public Sprite[] wingmanType;
    public Material[] decalList;//a list of materials, decalList
    public Color[] decalColors;

    void Awake()
    {
        //if there is no instance yet set i to this, otherwise destroy it
        if (!i)
        {
            i = this;
        }
        else
            Destroy(gameObject);
    }
}
