/*
 * Holds tuning stats for each weapon and a singleton component exposing arrays of them for bullet,
 * missile and energy weapons. Awake keeps the first instance alive across scene loads and destroys
 * later duplicates, so the static i points at that first one.
 */
using UnityEngine;

[System.Serializable]
public class WeaponStats  {
	public float baseNumProjectiles;
	public float baseDamage;
	public float baseSecondaryDamage;
	public float baseRateOfFire;
	[HideInInspector]
	public float rateOfFirePctChange;
	public float critChance;
	public float bulletSpeed;
	public float areaOfEffectRadius;
	public float areaDuration;

	public float projectileLifespan;
	public float additionalDamage;
	public float additionalSecondaryDamage;
	public float additionalRateOfFire;
	public float additionalAreaDuration;

	public float numberOfStrings; //2 for electrical.
	public bool lockAccelerationWhileShooting;
	public float maxThrottleWhileShooting;
	public float handleModifier;
	public float overheatTime = 10;
	public float cooldownTime = 5;
	public float maxThrottleWhileOverheated = .5f;

	public int missileClipSizeIncrease = 5;

	// a weapon's own stats, so its level-ups leave the loaded ones as they are
	public WeaponStats Copy() {
		// Every field is a value type, so this shallow clone shares nothing with its source.
		return (WeaponStats)MemberwiseClone();
	}
}


[System.Serializable]
public class WeaponLoader {
	public WeaponStats[] bulletWeapons;
	public WeaponStats[] missileWeapons;
	public WeaponStats[] energyWeapons;
	public float dot_Time = 1f;
}

public class WeaponInitializer : MonoBehaviour {

	public static WeaponInitializer i;

	public WeaponLoader loadedData;

	void Awake () {
		// Unity's object truth test treats a destroyed earlier instance as absent, so a new one
		// takes over.
		if (!i) {
			i = this;
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy (gameObject);
		}
	}
}
