/*
 * Aims a turret at the player its BaseAI controller tracks and runs a fire cycle: fire for
 * fireTime seconds, rest fireCooldown seconds, repeat. Each frame Update copies the target,
 * velocity, parent and canFire from the controller into the weapon. Within a burst, the weapon's
 * own rate of fire limits shots.
 */
using UnityEngine;
using System.Collections;

public class EnemyTurret : MonoBehaviour {
	public float turretSpeed = 10f;
    public float fieldOfViewRange = 15f;
    public EnemyWeapon weapon;
    public BaseAI controller;
    protected bool canFire = false;
    public bool isBoss = false;
    public int timeBeforeCanShoot;
    public int fireTime;
    public int fireCooldown;
    private Transform target;

	private void Start () {
        weapon.Init(Vector3.zero, 0);

        // Only a boss with no delay fires at once; every other turret waits timeBeforeCanShoot
        // seconds first.
        if (isBoss && timeBeforeCanShoot == 0) {
            StartCoroutine(BossFireRoutine());
        }
        else {
            StartCoroutine(WaitBeforeShoot());
        }
    }

    public IEnumerator WaitBeforeShoot() {
        yield return new WaitForSeconds(timeBeforeCanShoot);
        StartCoroutine(BossFireRoutine());
    }

    private void Update() {
        if (weapon.laserBeam != null) {
            weapon.UpdateLaserBeam();
        }

        target = controller.playerTransform;
        // update weapon velocity
        weapon.velocity = controller.velocity;
        weapon.theParent = GetComponentInParent<BaseAI>();
        canFire = controller.canFire;

        if (target == null) {
            return;
        }
		Vector3 targetDir = target.position - transform.position;
        Quaternion fireRotation = Quaternion.LookRotation(targetDir);
        // Zeroing x and z leaves only the turn about the vertical axis, so the turret does not
        // tilt.
        fireRotation.x = fireRotation.z = 0;
		transform.rotation = Quaternion.Slerp (transform.rotation, fireRotation, Time.deltaTime * (turretSpeed * (GameController.enemySpeedReductionPct/100f)));
	}

    private void FireWeapon() {
        // Lasers fire only when no beam is out; when firing is forbidden, any active beam is
        // pooled.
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

	public IEnumerator BossFireRoutine() {
        float t = 0f;
        // Runs once per frame; jammed frames still count toward fireTime.
        while (t <= fireTime) {
            if (!controller.isJammed) {
                FireWeapon();
            }

            t += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(fireCooldown);
        // Restarts as a new coroutine, so the cycle repeats while the object stays active.
        StartCoroutine(BossFireRoutine());
    }
}
