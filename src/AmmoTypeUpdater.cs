using UnityEngine;

/// <summary>
/// Holds which weapon a HUD overheat or ammo display stands for (0-3 bullets, 4-7 missiles, 8-11 energy).
/// </summary>
public class AmmoTypeUpdater : MonoBehaviour {

	public int selectedWeapon;

}
