/*
 * Maps one upgrade value to its matching static flag on GameController and sets that flag to true.
 * Because the flags are static, every instance shares them and they outlive any one instance.
 * Nothing here ever sets a flag back to false. Calling it again with the same value changes
 * nothing.
 */
using UnityEngine;

[System.Serializable]
public class PermanentUpgrades
{
	/// <summary>
	/// Holds the last value passed to SetUpgradeActive, serialized with the object.
	/// </summary>
	public UpgradeType type;
	

	/// <summary>
	/// Sets only the one flag matched by upgType; an enum value with no case below is still stored
	/// in type but turns on no flag.
	/// </summary>
	public void SetUpgradeActive(UpgradeType upgType)
	{
		// Stored before the switch, so type records the request even when no case matches.
		type = upgType;

		switch (type)
		{
			// Detection upgrades: each case sets the GameController flag of the same name.
			case UpgradeType.EXTENDEDRADAR:
				GameController.extendedRadar = true;
				break;
			case UpgradeType.IFF:
				GameController.iff = true;
				break;
			case UpgradeType.SCANNER:
				GameController.scanner = true;
				break;
			case UpgradeType.ENERGYPLATING:
				GameController.energyPlating = true;
				break;
			// This case sets explosionPlating, not a flag named after the enum value.
			case UpgradeType.ANTIMISSILEBODY:
				GameController.explosionPlating = true;
				break;
			case UpgradeType.IMPACTPLATING:
				GameController.impactPlating = true;
				break;
			case UpgradeType.WEAPONOFCHOICE:
				GameController.weaponOfChoice = true;
				break;
			case UpgradeType.EXPANDEDLOAD:
				GameController.expandedLoad = true;
				break;
			case UpgradeType.MAGNETICFIELD:
				GameController.magneticField = true;
				break;
			// The three specialized upgrades each set their own flag and leave the other two
			// unchanged.
			case UpgradeType.SPECIALIZED_HUNTER:
				GameController.specialized_hunter = true;
				break;
			case UpgradeType.SPECIALIZED_ROGUE:
				GameController.specialized_rogue = true;
				break;
			case UpgradeType.SPECIALIZED_SHIELD:
				GameController.specialized_shield = true;
				break;
			case UpgradeType.STEALTHBODY:
				GameController.stealthBody = true;
				break;
			case UpgradeType.ADVANCEDTEAM:
				GameController.advancedTeam = true;
				break;
			case UpgradeType.ADVANCEDTACTICS:
				// The flag is advanedTactics, spelled differently from the enum value
				// ADVANCEDTACTICS.
				GameController.advanedTactics = true;
				break;
			// The MAX upgrades each turn on one separate flag, so several of them can be active
			// together.
			case UpgradeType.MAXWINGS:
				GameController.maxWings = true;
				break;
			case UpgradeType.MAXPOWER:
				GameController.maxPower = true;
				break;
			case UpgradeType.MAXARMOR:
				GameController.maxArmor = true;
				break;
			case UpgradeType.MAXTECH:
				GameController.maxTech = true;
				break;
			case UpgradeType.MAXSPEED:
				GameController.maxSpeed = true;
				break;
			case UpgradeType.MAXSPECIAL:
				GameController.maxSpecial = true;
				break;
            // Weapon and body upgrades each set a flag of the same name in camel case.
            case UpgradeType.AIRMINES:
                GameController.airMines = true;
                break;
            case UpgradeType.SMARTGUN:
                GameController.smartGun = true;
                break;
            case UpgradeType.MULTIDIRECTIONALGUN:
                GameController.multiDirectionalGun = true;
                break;
            case UpgradeType.REINFORCEDWING:
                GameController.reinforcedWing = true;
                break;
            case UpgradeType.GRAVITATIONALPIVOT:
                // GRAVITATIONALPIVOT sets the flag named gravitationalPilot.
                GameController.gravitationalPilot = true;
                break;
            case UpgradeType.DUALWEAPONRY:
                GameController.dualWeaponry = true;
                break;
            case UpgradeType.AFTERBURNERS:
                GameController.afterBurners = true;
                break;
            case UpgradeType.COUNTERMEASURES:
                GameController.counterMeasures = true;
                break;
            case UpgradeType.REFLECTIVEBODY:
                GameController.reflectiveBody = true;
                break;
            case UpgradeType.HOOK:
                GameController.hook = true;
                break;
            case UpgradeType.LASTSTANDSYSTEM:
                GameController.lastStandSystem = true;
                break;
            case UpgradeType.NEXTGENWINGMAN:
                // The flag is the plural nextGenWingmen.
                GameController.nextGenWingmen = true;
                break;
            case UpgradeType.ROGUEHACKER:
                GameController.rogueHacker = true;
                break;
            case UpgradeType.ROGUEMASTER:
                GameController.rogueMaster = true;
                break;
            case UpgradeType.ROGUECOINER:
                GameController.rogueCoiner = true;
                break;
            // The three wingman shield upgrades are independent flags, not one shared setting.
            case UpgradeType.BULLETSHIELDWINGMAN:
                GameController.bulletShieldWingman = true;
                break;
            case UpgradeType.MISSILESHIELDWINGMAN:
                GameController.missileShieldWingman = true;
                break;
            case UpgradeType.ENERGYSHIELDWINGMAN:
                GameController.energyShieldWingman = true;
                break;
            case UpgradeType.RESILLIENT:
                // RESILLIENT sets the flag spelled resilliant.
                GameController.resilliant = true;
                break;
            case UpgradeType.VETERAN:
                GameController.veteran = true;
                break;
            case UpgradeType.KNIGHT:
                GameController.knight = true;
                break;
            case UpgradeType.REVERSETURBINE:
                GameController.reverseTurbine = true;
                break;
        }
	}
}
