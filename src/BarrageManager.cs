/*
 * Runs the hazard waves of an objective: Start reads the active objective's Conditions and
 * launches one repeating coroutine for each gameplay modifier that is set. Each coroutine waits
 * timeBetweenVolleys and acts only while the game has started and is neither paused nor over. It
 * then starts a fresh copy of itself, so the cycle continues, with volleys skipped while paused,
 * for as long as this behaviour runs. Mines, ion lasers and rotating turrets are pooled objects
 * dropped at random spots on the field. Missile and bullet volleys instead switch canFire on
 * BarrageTurret arrays that are placed in the scene.
 */
using UnityEngine;
using System.Collections;

public class BarrageManager : MonoBehaviour {

	public BarrageTurret[] topMissileSpawns;
	public BarrageTurret[] bottomMissileSpawns;
	public BarrageTurret[] leftMissileSpawns;
	public BarrageTurret[] rightMissileSpawns;
	public BarrageTurret[] turretSpawns;

	/// <summary>
	/// The missile side whose turrets fire in the next missile volley; it begins as the left side
	/// and ShootMissiles picks a new one after each volley.
	/// </summary>
	private BarrageTurret[] current;

	/// <summary>
	/// Radius used to scatter pooled hazards: a random point inside a unit sphere is scaled by it,
	/// so x and z fall within 300 units of the world origin.
	/// </summary>
	private float fieldWidth = 300;

	public float mineDamage = 10;
	public float mineExplosionDamage = 10;
	public float mineAOE = 5;
	public float mineLife = 5;

	public float ionDamage = 10;
	public float ionLifeTime = 10;

	public void Start() {
		// Set before any coroutine starts, because ShootMissiles iterates current.
		current = leftMissileSpawns;

		// The modifiers are checked independently, so several of these coroutines can run side by
		// side.
		if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.MISSILE_VOLLEY)) {
			StartCoroutine(ShootMissiles());
		}

		if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.BULLET_VOLLEY)) {
			StartCoroutine(ShootBullets());
		}

		if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.MINES_BARRAGE)) {
			StartCoroutine(MineBarrage());
		}

		if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.ION_CANNON)) {
			StartCoroutine(IonLaser());
		}

		if (ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().hasGameplayModifier(Conditions.GameplayModifiers.LASER_BARRAGE)) {
			StartCoroutine(LaserBarrage());
		}
	}

	public IEnumerator MineBarrage() {
		yield return new WaitForSeconds(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().timeBetweenVolleys);

		if (PlayerManager.Instance.gameStarted) {
			if (!GameController.isPaused && !GameController.isGameOver) {
				// The volley size is read again from the active objective on every pass of the
				// loop, as are all Conditions values below, so each read follows whichever
				// objective is active at that moment.
				for (int i = 0; i < ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().projectilesInVolley; i++) {
					GameObject mine = ObjectPool.instance.GetObjectForType(Global.theme + "_Mine_Enemy", false, transform.position, transform.rotation);
					mine.name = "AirMine_" + i;
					// Example: an insideUnitSphere value of (0.5, -0.2, 0.1) becomes (150, -60,
					// 30); the next line keeps x and z and fixes the height, giving (150, 15, 30).
					mine.transform.position = Random.insideUnitSphere * fieldWidth;
					mine.transform.position = new Vector3(mine.transform.position.x, 15, mine.transform.position.z);
					mine.GetComponent<EnemyMine>().Init(0, mineDamage, 0, 0, WeaponType.MINE, 0, mineExplosionDamage, mineAOE, 1, mineLife, 0, null);
				}
			}
		}

		// Rescheduling sits outside the checks, so a skipped volley still queues the next wait.
		StartCoroutine(MineBarrage());
	}

	public IEnumerator IonLaser() {
		yield return new WaitForSeconds(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().timeBetweenVolleys);

		if (PlayerManager.Instance.gameStarted) {
			if (!GameController.isPaused && !GameController.isGameOver) {
				for (int i = 0; i < ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().projectilesInVolley; i++) {
					GameObject laser = ObjectPool.instance.GetObjectForType(Global.theme + "_Ion_Enemy", false, transform.position, transform.rotation);
					laser.name = "IonLaser_" + i;
					laser.transform.position = Random.insideUnitSphere * fieldWidth;
					laser.transform.position = new Vector3(laser.transform.position.x, 15, laser.transform.position.z);
					laser.GetComponent<LaserIon>().Init(0, ionDamage, 0, 0, WeaponType.ENERGY, 0, 0, 0, 1, ionLifeTime, 0, null);
				}
			}
		}

		StartCoroutine(IonLaser());
	}

	public IEnumerator LaserBarrage() {
		yield return new WaitForSeconds(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().timeBetweenVolleys);

		if (PlayerManager.Instance.gameStarted) {
			if (!GameController.isPaused && !GameController.isGameOver) {
				for (int i = 0; i < ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().projectilesInVolley; i++) {
					GameObject barrageTurret = ObjectPool.instance.GetObjectForType(Global.theme + "_RotatingTurret", false, transform.position, transform.rotation);
					barrageTurret.name = "RotatingTurret_" + i;
					barrageTurret.transform.position = Random.insideUnitSphere * fieldWidth;
					// Rotating turrets are placed higher, at 50, and get no Init call here, unlike
					// mines and ion lasers.
					barrageTurret.transform.position = new Vector3(barrageTurret.transform.position.x, 50, barrageTurret.transform.position.z);
				}
			}
		}

		StartCoroutine(LaserBarrage());
	}

	public IEnumerator ShootMissiles() {
		yield return new WaitForSeconds(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().timeBetweenVolleys);

		if (PlayerManager.Instance.gameStarted) {
			if (!GameController.isPaused && !GameController.isGameOver) {
				foreach (BarrageTurret go in current) {
					go.canFire = true;
				}
				// The chosen side fires for timeForVolleyActive seconds, and then the same array
				// is switched off, because current only changes after this point.
				yield return new WaitForSeconds(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().timeForVolleyActive);
				foreach (BarrageTurret go in current) {
					go.canFire = false;
				}
				// With int arguments Random.Range excludes the upper bound, so 0 to 3 map to the
				// four sides with equal odds; the same side can come up twice in a row, and
				// turretSpawns is never chosen here.
				int rand = Random.Range(0, 4);
				switch (rand) {
					case 0:
						current = topMissileSpawns;
						break;
					case 1:
						current = bottomMissileSpawns;
						break;
					case 2:
						current = rightMissileSpawns;
						break;
					case 3:
						current = leftMissileSpawns;
						break;
				}
			}
		}

		StartCoroutine(ShootMissiles());
	}

	public IEnumerator ShootBullets() {
		yield return new WaitForSeconds(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().timeBetweenVolleys);

		if (PlayerManager.Instance.gameStarted) {
			if (!GameController.isPaused && !GameController.isGameOver) {
				// Bullet volleys always use the whole turretSpawns set rather than a rotating
				// side.
				foreach (BarrageTurret go in turretSpawns) {
					go.canFire = true;
				}
				yield return new WaitForSeconds(ObjectiveManager.i.GetActiveObjective().GetComponent<Conditions>().timeForVolleyActive);
				foreach (BarrageTurret go in turretSpawns) {
					go.canFire = false;
				}
			}
		}

		StartCoroutine(ShootBullets());
	}
}
