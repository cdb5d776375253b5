/*
 * Turns a turret toward the first player about the vertical axis and fires its EnemyWeapon every
 * frame while BarrageManager keeps canFire set.
 */
using UnityEngine;

public class BarrageTurret : MonoBehaviour {

	public EnemyWeapon weapon;

	[HideInInspector]
	public Transform target;

	public float turretSpeed = 10;

	public float fieldOfViewRange = 15f;

	public bool canFire;

	private void Start() {
		weapon.Init(Vector3.zero, 0);
	}

	protected void FindPlayer() {
		GameObject target = PlayerManager.Instance.players[0];

		if (target != null) {
			this.target = target.transform;
		}
	}

	private void Update() {
		if (canFire) {
			FireWeapon();
		}

		// Without a target the turret does not turn; bullet turrets retry FindPlayer on each frame
		// until a player exists.
		if (target == null) {
			if (weapon.type == WeaponType.BULLET) {
				FindPlayer();
			}
			return;
		}

		Vector3 direction = target.position - transform.position;

		Quaternion lookRotation = Quaternion.LookRotation(direction);
		// Zeroing x and z keeps only the yaw part; the turn rate is scaled by
		// enemySpeedReductionPct, so a value of 50 turns the turret at half speed.
		lookRotation.x = 0;
		lookRotation.z = 0;
		transform.rotation =  Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * turretSpeed * (GameController.enemySpeedReductionPct / 100f));
	}

	private void FireWeapon() {
		if (weapon.type != WeaponType.ENERGY) {
			weapon.FireWeapon();
		}
	}
}
