/*
 * Fires a fixed weapon every frame while outside code sets canFire. It keeps an active laser beam
 * at the spawn point and pools the beam when disabled.
 */
using UnityEngine;

public class RotatingLaserType : MonoBehaviour {
    public EnemyWeapon weapon;
    [HideInInspector] public Transform target;
    public bool canFire;

    private void Start() {
        weapon.Init(Vector3.zero, 0);
    }
    
    protected void FindPlayer() {
        GameObject player = PlayerManager.Instance.players[0];
        if (player != null) {
            target = player.transform;
        }
    }

    private void Update() {
        if (weapon.laserBeam != null) {
            weapon.UpdateLaserBeam();
        }

        if (canFire) {
            // The weapon's own timer and beam check limit the actual shots.
            FireWeapon();
        }

        if (target == null) {
            if (weapon.type == WeaponType.BULLET) {
                // Only bullet weapons look up the first player as target; aiming here does not use
                // it.
                FindPlayer();
            }
            return;
        }
    }

    public void OnDisable() {
        // Keeps a beam from staying in the scene after its emitter is disabled.
        weapon.LaserCooldown();
    }
    
    private void FireWeapon() {
        if (weapon.type != WeaponType.ENERGY && canFire) {
            weapon.FireWeapon();
        }
        else if (weapon.type == WeaponType.ENERGY && canFire) {
            if (weapon.laserBeam == null) {
                weapon.FireWeapon();
            }
        }
        else if (!canFire) {
            weapon.LaserCooldown();
        }
    }
}
