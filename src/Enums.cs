using System.Collections.Generic;
using UnityEngine;

//BPQuality is an enumeration of color codes used for text in the battle prep screen,
//to give feedback on how well equipped the player is.
public enum BPQuality {
  FADED = 0,
  MFADED = 1,
  AFADED = 2,
  INCOMPLETE = 3,
  ACOMPLETE = 4,
  COMPLETE = 5,
  PERFECT = 6
}

//Characters are the 5 playable characters of StarTropics.
//Extras include: Various NPCs, professor, prologue MTI, sebastian
public enum Characters {
  ROB = 0,
  SIL = 1,
  EVA = 2,
  ANDREA = 3,
  HINA = 4,
  HAYDE = 5,
  SEBASTIAN = 6,
  PROFESSOR = 7,
  NONE = 8
};

//This enumeration is used analong with the Decal script. 
//Varios are hot glued together. Feel free to add to these and edit Decal.cs and SkinType.cs
public enum DecalType {
  Decal_Circles = 0,
  Decal_Circles2 = 1,
  Decal_Circles3 = 2,
  Decal_Circles4 = 3,
  Decal_Squares = 4,
  Decal_Squares2 = 5,
  Decal_Stripes = 6,
  Decal_Stripes2 = 7,
  Decal_Stripes3 = 8,
  Decal_Stripes4 = 9,
  Decal_Tribal = 10,
  Decal_Tribal2 = 11,
  Decal_Tribal3 = 12,
  Decal_Tribal4 = 13,
  Decal_Tribal5 = 14,
  Decal_Tribal6 = 15,
  NONE = 16
};

//used in Map.cs and MapGenerator.cs, these enums help control difficulty in
//multiple locations. 
//DifficultyWaves are used for single waves of enemies.
//DifficultyWavesCampaign are used for the progressing campaign mode.
[System.Serializable]
public struct DifficultyWave {
  public int numEnemies, timesToExecute;
  public bool waitUntilEmptyToProceed;
  public float spawnDelay;
  public EnemyPrefab[] enemyPrefabs;
}

[System.Serializable]
public struct DifficultyWaveCampaign {
  public string name;
  public bool shouldLoopForever;
  public int numTimesToRepeatWave;
  public bool keepFull;
  public int numEnemies, killsToProgress;
  public float spawnDelay;
  public GameObject[] prefabs;
  [Range(0, 100)]
  public float[] probabilities;
  public int[] maxAllowedAtATime;
}

//Used in DifficultyWave, this is an enemy prefab with how many to spawn
//and how many may be around at once.
[System.Serializable]
public struct EnemyPrefab {
  public GameObject prefab;
  [Range(0, 100)]
  public int numberToSpawn;
  public int maxAllowedAtATime;
}


//Strings used to disable elements in NTutorial.
public enum DisabledElements {
  TURNING = 0,
  THROTTLE = 1,
  WEAPONS = 2,
  SPECIAL = 3,
  BARRELROLL = 4,
  SHARPTURNS = 5,
  ENEMYSPAWNER = 6,
}

//Used in Enemy to enable the correct reward drop.
public enum DroppedType {
  WEAPON_UPG = 0,
  BOMB_EXTRA = 1,
  SHIELD_EXTRA = 2,
  WINGMAN_EXTRA = 3,
  NONE = 4
}

//TextBox.cs uses this enumeration to control what emotion a sprite is showing.
public enum Emotion {
  HAPPY = 0, HAPPY2 = 1,
  NEUTRAL = 2,
  ANGRY = 3, ANGRY2 = 4,
  SAD = 5,
  SURPRISED = 6,
  CONFUSED = 7,
  NEUTRAL2 = 8,
  CONFUSED2 = 9,
  SAD2 = 10,
  SURPRISED2 = 11
};

/**
 * Used in Conditions.cs to store information about a difficulty modifier the player 
 * can select before they start.
 */
[System.Serializable]
public struct Modifier {
  public string name;
  public string description;
  public Sprite img;
  public int percent;
  public bool isOn;
  public Conditions.GameplayModifiers mod;
}

//Below is a list of the environments that a mission might take place in.
public enum Environments {
  CANYON = 0, 
  CANYON2 = 1,
  DESERT = 2,
  MOUNTAIN = 3,
  OCEAN = 4,
  OCEAN2 = 5,
  RANDOM = 6,
  DIGITAL = 7,
  NONE = 8
}

//Used in MapGenerator.cs, these control the type of terrain
//MapGenerator puts on the map.
[System.Serializable]
public struct TerrainType {
  public string name;
  public float height;
  public Color colour;
}

//Used in Loc.cs
public enum Localization {
  ENGLISH = 0,
  PORTUGES = 1,
  ESPANOL = 2,
  CHINESE = 3,
  KOREAN = 4,
  JAPANESE = 5,
  RUSSIAN = 6
}

//Used in HangarMap.cs, this controls the size of terrain in the map
//between 10 and 25 being the recommended and default sizes. Lower is
//smaller map.
public enum MapSize {
  SMALL = 0,
  MEDIUM = 1,
  LARGE = 2,
}

//The list of music tracks the player can select in CampaignManaager
//and with which ScenePlaysFromMain can control when they are played.
public enum MusicTypes {
  AVOIDINGLOCKON,
  BOGIENIGHTMARES,
  CIRCUTBENTDOGFIGHT,
  HAPPYAT3000ROUNDS,
  SOARTHROUGHROBSDREAMS,
  WARTHOGSOVERAFRICA,
  WESEETHEM,
  RANDOM,
  ORCHESTRAL,
  MUSICBOX1,
  MUSICBOX2

}

//Used in Loc.cs, this is a list of elements of the plane the player can upgrade.
//in Upgradeables.cs
public enum Parts {
  ARMOR = 0,
  SPEED = 1,
  TECH = 2,
  SPECIAL = 3,
  WINGS = 4,
  DAMAGE = 5
}

//PilotSkills is a list of all skills the player can learn in the skill tree
//Skills are located in SkillManager.cs.
public enum PilotSkills {
  WEAPONMASTERY = 0,
  QUICKSHOT = 1,
  WEAPONRYREVOLT = 2,
  AIRTACTICS = 3,
  AIRSUPREMACY = 4,
  AIRPLANNING = 5,
  HACKER = 6,
  INTERNALSABOTAGE = 7,
  VIRUS = 8,
  LIGHTWEIGHTBODY = 9,
  SPEEDMASTER = 10,
  TACTICALRETREAT = 11,
  WINGMANTRAINING = 12,
  TEAMSURVIVAL = 13,
  WINGMANLOYALTY = 14,
  LASTRESORT = 15,
  SURVIVALINSITNCT = 16,
  IRONSKIN = 17,
  NONE = 18
}

//PlaneType is the list of all planes the player can pilot with their
//customised skin. Feel free to add to this, but be sure to add some kind
//of ingame element to it, and change things in the PlaneChooser.
public enum PlaneType {
  AKULA = 0,
  APPLEFALL = 1,
  CYCLONE = 2,
  COMRAD = 3,
  COWBOYDANGER = 4,
  DYVER = 5,
  ELEGANCE = 6,
  EROSION = 7,
  FIREFLY = 8,
  INVERSIA = 9,
  IRONTAIL = 10,
  JAVALLI = 11,
  JIAHUA = 12,
  KATZEFUNF = 13,
  MAVERICK = 14,
  MIRROR = 15,
  NIGHTMANTA = 16,
  SKYEAGLE = 17,
  VELOK = 18,
  WASP = 19,
  NONE = 20
}

//Skin is a list of types of skins that the player can use on their plane.
// PAPER = Paper style skin with folds and drawing lines
// PAPERINV = Same, but seethrough instead of opaque
// BPRINT = Bluprint, white background with blue lines
// etc.
public enum Skin {
  PAPER = 0,
  PAPERINV = 1,
  BPRINT = 2,
  BPRINTINV = 3,
  HERO = 4,
  NONE = 5
}

//This enum is used in sound management, and controls the settings in NSoundPlayer
//It handles what sounds will duck (e.g. typewriter noises when the radio comes in)
//And controls how multiple different groups interact with one another.
public enum SoundDuckingSetting {
  DoNotDuck = 0,    //This sound plays as normal, has no effect on the volume of anything else.
  OnlyDuckSFX = 1,    //Duck all sound effects, but NOT music.
  OnlyDuckMusic = 2,    //Duck all music, but NOT sound effects.
  DuckAll = 3     //Unless set to DoNotDuck, the sound will duck all other tracks. This is generally a bad idea for both music and sound effects.
}

public enum SoundPocketType {
  Additive,//Additive is a pocket where, when multiple sounds are played in the same pocket, they add their volume to one another.
  Subtractive//Subtractie is a pocket where, when multiple sounds are played in the same pocket, they take the highest volume
}

//TutorialStartTriggers is an enumeration of possible reasons for a tutorial to pop up.
public enum TutorialStartTriggers {
  GAMESTART = 0,
  SPECIALCHARGE = 1,
  WEAPONOVERHEATED = 2,
  ENEMYDEFEATED = 3,
  BUTTONHELD = 4,
  TIMEOUT = 5,
}

//Used in campaign manager
public delegate void EnemiesCreated(List<GameObject> enemies);

//Used in Enemies, this is a list of possible upgrades a player can get. each of these has unique
//parent script named U_UPGRADE, where upgrade is the name of the upgrade. Upgrades use this script
//to control their behaviour once in-game.
public enum UpgradeType {
  NONE = 0,
  ADVANCEDTACTICS = 1,
  ADVANCEDTEAM = 2,
  AFTERBURNERS = 3,
  AIRMINES = 4,
  ANTIMISSILEBODY = 5,
  COUNTERMEASURES = 6,
  DUALWEAPONRY = 7,
  ENERGYPLATING = 8,
  EXPANDEDLOAD = 9,
  EXTENDEDRADAR = 10,
  GRAVITATIONALPIVOT = 11,
  HOOK = 12,
  IFF = 13,
  IMPACTPLATING = 14,
  LASTSTANDSYSTEM = 15,
  MAGNETICFIELD = 16,
  MAXARMOR = 17,
  MAXPOWER = 18,
  MAXSPECIAL = 19,
  MAXSPEED = 20,
  MAXTECH = 21,
  MAXWINGS = 22,
  MULTIDIRECTIONALGUN = 23,
  NEXTGENWINGMAN = 24,
  REFLECTIVEBODY = 25,
  REINFORCEDWING = 26,
  REVERSETURBINE = 27,
  SCANNER = 28,
  SMARTGUN = 29,
  SPECIALIZED_HUNTER = 30,
  SPECIALIZED_ROGUE = 31,
  SPECIALIZED_SHIELD = 32,
  STEALTHBODY = 33,
  WEAPONOFCHOICE = 34,
  ROGUEHACKER = 35,
  ROGUEMASTER = 36,
  ROGUECOINER = 37,
  BULLETSHIELDWINGMAN = 38,
  MISSILESHIELDWINGMAN = 39,
  ENERGYSHIELDWINGMAN = 40,
  RESILLIENT = 41,
  KNIGHT = 42,
  VETERAN = 43,
}

//WeaponTypes is an enumeration that PlayerWeapons uses to handle what the player is firing
//when they press the fire button.
public enum WeaponType {
  BOMB = 0,
  BULLET = 1,
  MISSILE = 2,
  ENERGY = 3,
  MINE = 4,
  DAMAGEOVERTIME = 5,
  NONE = 6
}

//WingmanTypes is a list of all the possible types of friendly units the player can
//find in the game.
public enum WingmanType {
  COMBAT = 0,
  ROGUE = 1,
  SHIELD = 2, 
  SUPERCLONE = 3,
  ALLY = 4,
  NONE = 5
}
//Direction used by Actorpath.
public enum dir {
  Horizontal, Vertical
}

//DropTypes indexes DropManager's drop percentages, in the order of its DropItem fields.
public enum DropTypes {
  BLUEPRINT = 0,
  CURRENCY = 1,
  SKINS = 2,
  DECAL = 3,
  USEABLEITEM = 4
}

//DamageType is the kind of hit carried in slot 2 of the hit data.
public enum DamageType {
  LASER = 3,
  DOT = 5,
  COLLISION = 6
}
