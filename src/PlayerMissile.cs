/*
 * Drives a pooled missile that inherits its shooter's velocity, flies one of several patterns
 * chosen by the upgrade level, and explodes on contact or when its lifetime runs out. Init works
 * out the inherited velocity and collision layer, then calls the base Init, which calls Launch.
 * Launch sets the first velocity and starts the coroutine for that pattern. OnTriggerEnter sends
 * enemy hits to DealDamage, or to DealPlayerDamage when an enemy fired the missile; both spawn an
 * explosion, clear per-flight state and return the object to the pool. Update steers toward a
 * target, which only the seeking pattern assigns.
 */
using UnityEngine;
using System.Collections;

public class PlayerMissile : Projectile {

	/// <summary>
	/// Set only by Seeking, so Update steers only missiles launched with upgrade 3. It is cleared
	/// on detonation so a reused pooled missile starts with no target.
	/// </summary>
	private GameObject target;
	/// <summary>
	/// Launch slot passed to Init; its sign and size set the sideways and forward launch offsets in
	/// Launch.
	/// </summary>
	private int missilePos;
	private Vector3 parentVelocity;
	/// <summary>
	/// True once Seeking has finished its launch delay; from then on Update re-aims the velocity
	/// along transform.forward every frame.
	/// </summary>
	private bool launched = false;
	private float missileDriftAngle = 50.0f;
	public float launchVelocityX = 0.08f;
	public float launchVelocityZ = 0.08f;
	public float launchTime = 2.0f;
	public float explodeRange = 0.5f;
	public float seekingFOV = 45.0f;
	private float rotationSpeed = 360.0f;
	/// <summary>
	/// True when an enemy fired the missile: it then sits on the Enemy layer and only Player-tagged
	/// colliders trigger damage.
	/// </summary>
	bool damagePlayer = false;


	public void Init (int pIndex, float damage, float critPct, int upgrade, WeaponType type, float speed, float areaDmg, float areaRng, float exploDuration, float lifespan,  int pos, Transform spawnTrans) {
		damagePlayer = false;
		playerIndex = pIndex;
		missilePos = pos;
		// Index ranges pick the shooter: 0 up to numPlayers-1 is a player, 20 to 99 an ally, -999
		// to -20 an enemy, and other values fall through to the last two branches. A player with
		// negative throttle passes on no velocity.
		if (playerIndex < PlayerManager.Instance.numPlayers && playerIndex >= 0) {
			if (PlayerManager.Instance.players [playerIndex].GetComponent<Plane> ().throttle >= 0) {
				parentVelocity = PlayerManager.Instance.players [playerIndex].GetComponent<Rigidbody> ().velocity;
			} else {
				parentVelocity = Vector3.zero;
			}
		} else if (playerIndex >= 20 && playerIndex < 100) {
			parentVelocity = PlayerManager.Instance.allies [0].GetComponent<WingmanAlly> ().velocity;
		} else if (playerIndex <= -20 && playerIndex > -1000) {
			parentVelocity = Global.FindClosestEnemy (gameObject).GetComponent<EnemyPilotClone>().velocity;
			damagePlayer = true;
		}else if (GameController.knight) {
			parentVelocity = PlayerManager.Instance.players [playerIndex - 1].GetComponent<Plane>().myWingmen [playerIndex-1].GetComponent<Rigidbody>().velocity;
		}else{
			parentVelocity = PlayerManager.Instance.players [0].GetComponent<Rigidbody> ().velocity;
		}
		// Missiles from any shooter other than index 0 lose GameController.screenVision seconds of
		// life.
		float _life = lifespan;
		if (pIndex != 0) {
			_life-=GameController.screenVision;
		}

		// Upgrade 1 replaces the shortened life with lifespan plus a random offset within
		// explodeRange; for example, lifespan 3 and explodeRange 0.5 give between 2.5 and 3.5
		// seconds.
		if (upgrade == 1) {
			_life = lifespan + Random.Range (-explodeRange, explodeRange);
		}

		if (damagePlayer) {
			gameObject.layer = LayerMask.NameToLayer ("Enemy");
		} else {
			gameObject.layer = LayerMask.NameToLayer ("PlayerBullets");
		}

		// Must come last: the base Init stores the fields and then calls Launch, which reads
		// parentVelocity, missilePos and the layer set above.
		base.Init (pIndex, damage, critPct, upgrade, type, speed, areaDmg, areaRng, exploDuration, _life, pos, spawnTrans);
	}

	public override void Launch () {
		base.Launch ();
		// Keeps the inherited speed but turns it to the missile's own facing.
		if (GameController.multiDirectionalGun) {
			parentVelocity = transform.forward * parentVelocity.magnitude;
		}
		// equippedUpgrade picks the flight: 0 and 2 fly straight, 1 is a cluster shot with random
		// drift, and 3 seeks. Other values set no velocity and start no coroutine.
		switch (equippedUpgrade) {
			case 0:
			case 2:
				if (GameController.gravitationalPilot) {
					GetComponent<Rigidbody> ().velocity = parentVelocity;
					GetComponent<Rigidbody> ().AddRelativeForce (Vector3.forward * PlayerManager.Instance.players [0].GetComponent<Plane> ().forwardThrust * Time.deltaTime * _speed);
				} else {
					// The launch offset is in the spawn point's frame: x = launchVelocityX *
					// missilePos and z = 0.05 - 0.01 * abs(missilePos). With launchVelocityX 0.08,
					// slot 2 gives (0.16, 0, 0.03) and slot -1 gives (-0.08, 0, 0.04), so outer
					// slots spread wider and start slower; the result is scaled by _speed and the
					// speed percentage.
					GetComponent<Rigidbody> ().velocity = parentVelocity + (spawnTransform.rotation * new Vector3 (launchVelocityX * missilePos, 0, 0.05f + Mathf.Abs (missilePos) * (-0.01f)) * _speed * GameController.bulletSpeedReductionPct / 100);
				}
				StartCoroutine (StraightShoot ());
				break;
			case 1:
				// Yaws the missile by up to missileDriftAngle degrees either way before its
				// forward velocity is set, which fans out cluster shots.
				transform.RotateAround (transform.position, new Vector3 (0, 1, 0), Random.Range (-missileDriftAngle, missileDriftAngle));
				if (GameController.gravitationalPilot) {
					GetComponent<Rigidbody> ().velocity = parentVelocity;
					GetComponent<Rigidbody> ().AddRelativeForce (Vector3.forward * PlayerManager.Instance.players [0].GetComponent<Plane> ().forwardThrust * Time.deltaTime * _speed);
				} else {
					GetComponent<Rigidbody> ().velocity = parentVelocity + (transform.forward * _speed * GameController.bulletSpeedReductionPct / 100);
				}
				StartCoroutine (ClusterShot ());
				break;
			case 3:
				if (GameController.gravitationalPilot) {
					GetComponent<Rigidbody> ().velocity = parentVelocity;
					GetComponent<Rigidbody> ().AddRelativeForce (Vector3.forward * PlayerManager.Instance.players [0].GetComponent<Plane> ().forwardThrust * Time.deltaTime * _speed);
				} else {
					// The forward part is random between 0 and launchVelocityZ, so seeking
					// missiles leave the rack at different speeds before Seeking takes over.
					GetComponent<Rigidbody> ().velocity = parentVelocity + (spawnTransform.rotation * new Vector3 (launchVelocityX * missilePos, 0, Random.Range(0,launchVelocityZ)) * _speed * GameController.bulletSpeedReductionPct / 100);
				}
				StartCoroutine (Seeking ());
				break;
		}
	}

	protected override void OnTriggerEnter (Collider c) {
		base.OnTriggerEnter (c);
		// Enemy-tagged colliders count only for player-side missiles, and Player-tagged colliders
		// only for enemy-fired ones.
		if (allowDamage) {
			if (c.CompareTag ("Enemy")) {
				if (col == null && !damagePlayer) {
					count++;
					col = c;
					DealDamage ();
				}
			}
			if (c.CompareTag ("Player")) {
				if (col == null && damagePlayer) {
					count++;
					col = c;
					DealPlayerDamage ();
				}
			}
		}

		if (count >= 2) {
			allowDamage = false;
		}
	}
	/// <summary>
	/// Same teardown as DealDamage, but for enemy-fired missiles: the struck player is sent
	/// ReceiveDamage instead of TakeDamage, and damageDealt is set here directly.
	/// </summary>
	public void DealPlayerDamage(){
		damageDealt = true;

		foreach (GameObject particleObj in particlesToDisable) {
			particleObj.GetComponent<ParticleSystem> ().enableEmission = false;
		}

		foreach (MeshRenderer meshObj in meshComponent) {
			meshObj.enabled = false;
		}

		colliderComponent.enabled = false;

		// Stops StraightShoot or Seeking so no late velocity change or target search runs on a
		// detonated missile.
		StopAllCoroutines ();
		GameObject obj = ObjectPool.instance.GetObjectForType (Global.theme.ToString () + explosion, false, transform.position, Quaternion.Euler (0, transform.rotation.y, 0));
		switch (equippedUpgrade) {
		case 0:
			AudioManager.PlayClipByName ("Missile Explosion", SoundManager.GetVolumeSFX());
			if (col != null) {
				// hitData holds the shooter index, the damage from Global.CalculateDamage and the
				// weapon type as a number, in that order.
				float[] hitData = new float[3];
				hitData [0] = playerIndex;
				hitData [1] = Global.CalculateDamage (_damage, col.transform, _critChance,true);
				hitData [2] = (int)WeaponType.MISSILE;
				col.SendMessage ("ReceiveDamage", hitData, SendMessageOptions.DontRequireReceiver);
			}
			obj.GetComponent <Explosion> ().Init (playerIndex, areaRange, areaDamage, WeaponType.MISSILE, true, ExplosionDuration, null);
			break;
		case 1:
			AudioManager.PlayClipByName ("Weak Explosion", SoundManager.GetVolumeSFX());
			if (col != null) {
				float[] hitData = new float[3];
				hitData [0] = playerIndex;
				hitData [1] = Global.CalculateDamage (_damage, col.transform, _critChance,true);
				hitData [2] = (int)WeaponType.MISSILE;
				col.SendMessage ("ReceiveDamage", hitData, SendMessageOptions.DontRequireReceiver);
			}
			obj.GetComponent <Explosion> ().Init (playerIndex, areaRange, areaDamage, WeaponType.MISSILE, true, ExplosionDuration, null);
			break;
		case 2:
			AudioManager.PlayClipByName ("Fire Explosion", SoundManager.GetVolumeSFX());
			if (col != null) {
				float[] hitData = new float[3];
				hitData [0] = playerIndex;
				hitData [1] = Global.CalculateDamage (_damage, col.transform, _critChance,true);
				hitData [2] = (int)WeaponType.MISSILE;
				col.SendMessage ("ReceiveDamage", hitData, SendMessageOptions.DontRequireReceiver);
			}
			obj.GetComponent <Explosion> ().Init (playerIndex, areaRange, areaDamage, WeaponType.MISSILE, false, ExplosionDuration, null);
			obj.transform.rotation = Quaternion.Euler (new Vector3(obj.transform.rotation.x,transform.rotation.y,obj.transform.rotation.z));
			break;
		case 3:
			AudioManager.PlayClipByName ("Missile Explosion", SoundManager.GetVolumeSFX());
			if (col != null) {
				float[] hitData = new float[3];
				hitData [0] = playerIndex;
				hitData [1] = Global.CalculateDamage (_damage, col.transform, _critChance,true);
				hitData [2] = (int)WeaponType.MISSILE;
				col.SendMessage ("ReceiveDamage", hitData, SendMessageOptions.DontRequireReceiver);
			}
			obj.GetComponent <Explosion> ().Init (playerIndex, areaRange, areaDamage, WeaponType.MISSILE, true, ExplosionDuration, null);
			break;
		}

		// Per-flight state is reset before PoolObj returns the object, because the pool hands out
		// the same instance again.
		target = null;
		col = null;
		count = 0;
		launched = false;
		StartCoroutine (PoolObj ());
	}
	/// <summary>
	/// Player-side detonation, reached from OnTriggerEnter or from the base FixedUpdate when the
	/// lifetime expires. The base call sets damageDealt so FixedUpdate does not call this again.
	/// </summary>
	public override void DealDamage () {
		base.DealDamage ();

		foreach (GameObject particleObj in particlesToDisable) {
			particleObj.GetComponent<ParticleSystem> ().enableEmission = false;
		}

		foreach (MeshRenderer meshObj in meshComponent) {
			meshObj.enabled = false;
		}

		colliderComponent.enabled = false;

		StopAllCoroutines ();
		GameObject obj = ObjectPool.instance.GetObjectForType (Global.theme.ToString() + explosion, false, transform.position, Quaternion.Euler (0, transform.rotation.y, 0));
		switch (equippedUpgrade) {
			case 0:
				AudioManager.PlayClipByName ("Missile Explosion", SoundManager.GetVolumeSFX());
			
				if (col != null) {
					float[] hitData = new float[3];
					hitData [0] = playerIndex;
					hitData [1] = Global.CalculateDamage (_damage, col.transform, _critChance,true);
					hitData [2] = (int)WeaponType.MISSILE;
					// Direct damage goes out only on a hit; when the lifetime expires, col is null
					// and only the area explosion is spawned.
					col.SendMessage ("TakeDamage", hitData, SendMessageOptions.DontRequireReceiver);
				}
				obj.GetComponent <Explosion> ().Init (playerIndex, areaRange, areaDamage, WeaponType.MISSILE, true, ExplosionDuration, null);
				break;
			case 1:
				AudioManager.PlayClipByName ("Weak Explosion", SoundManager.GetVolumeSFX());
				
				if (col != null) {
					float[] hitData = new float[3];
					hitData [0] = playerIndex;
					hitData [1] = Global.CalculateDamage (_damage, col.transform, _critChance,true);
					hitData [2] = (int)WeaponType.MISSILE;
					col.SendMessage ("TakeDamage", hitData, SendMessageOptions.DontRequireReceiver);
				}
				obj.GetComponent <Explosion> ().Init (playerIndex, areaRange, areaDamage , WeaponType.MISSILE, true, ExplosionDuration, null);
				break;
			case 2:
				AudioManager.PlayClipByName ("Fire Explosion", SoundManager.GetVolumeSFX());
				
				if (col != null) {
					float[] hitData = new float[3];
					hitData [0] = playerIndex;
					hitData [1] = Global.CalculateDamage (_damage, col.transform, _critChance,true);
					hitData [2] = (int)WeaponType.MISSILE;
					col.SendMessage ("TakeDamage", hitData, SendMessageOptions.DontRequireReceiver);
				}
				obj.GetComponent <Explosion> ().Init (playerIndex, areaRange, areaDamage, WeaponType.MISSILE, false, ExplosionDuration, null);
				// Upgrade 2 turns its explosion to match the missile's yaw.
				obj.transform.rotation = Quaternion.Euler (new Vector3(0,transform.rotation.eulerAngles.y,0));
				break;
			case 3:
				AudioManager.PlayClipByName ("Missile Explosion", SoundManager.GetVolumeSFX());
				
				if (col != null) {
					float[] hitData = new float[3];
					hitData [0] = playerIndex;
					hitData [1] = Global.CalculateDamage (_damage, col.transform, _critChance,true);
					hitData [2] = (int)WeaponType.MISSILE;
					col.SendMessage ("TakeDamage", hitData, SendMessageOptions.DontRequireReceiver);
				}
				obj.GetComponent <Explosion> ().Init (playerIndex, areaRange, areaDamage, WeaponType.MISSILE, true, ExplosionDuration, null);
				break;
		}

		target = null;
		col = null;
		count = 0;
		launched = false;
		StartCoroutine (PoolObj ());
	}

	IEnumerator StraightShoot () {
		gameObject.GetComponentInChildren<MeshRenderer>().enabled = true;
		// Waits one frame, then launchTime seconds, before straightening the flight.
		yield return 1;
        yield return new WaitForSeconds (launchTime);
		// Removes the sideways part of the velocity in the missile's own frame and adds forward
		// speed, so a missile launched with a slot offset becomes a straight shot.
		Vector3 localVel = transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity);
		localVel.x = 0;
		if (GameController.gravitationalPilot) {
			GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * PlayerManager.Instance.players[0].GetComponent<Plane>().forwardThrust * Time.deltaTime * _speed);
		} else {
			GetComponent<Rigidbody>().velocity = transform.TransformDirection(localVel) + (transform.forward * _speed * GameController.bulletSpeedReductionPct / 100);
		}
	}

	IEnumerator ClusterShot () {
		gameObject.GetComponentInChildren<MeshRenderer>().enabled = true;
		yield return 1;
	}

	IEnumerator Seeking () {
		gameObject.GetComponentInChildren<MeshRenderer>().enabled = true;
		// Seeking missiles coast on their launch velocity for launchTime seconds before locking
		// on.
		yield return new WaitForSeconds (launchTime);
		if (GameController.gravitationalPilot) {
			GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * PlayerManager.Instance.players[0].GetComponent<Plane>().forwardThrust * Time.deltaTime * _speed);
		} else {
			GetComponent<Rigidbody> ().velocity = transform.forward * _speed * GameController.bulletSpeedReductionPct / 100;
		}
		launched = true;
		while (true) {
			// Polls every half second while there is no target. Player-side missiles (index 0 or
			// more) take the closest enemy within seekingFOV, and others head for player 0. The
			// loop ends only when StopAllCoroutines runs on detonation.
			if (target == null) {
				if (playerIndex >= 0) {
					target = Global.FindClosestEnemyInView (gameObject, seekingFOV);
				} else {
					target = PlayerManager.Instance.players [0];
				}
			}
			yield return new WaitForSeconds (.5f);
		}
	}

	/// <summary>
	/// Turns toward the target by at most rotationSpeed degrees per second, for example 6 degrees
	/// in a 1/60 s frame. Because the velocity of a launched missile is reset along forward each
	/// frame, its path bends with the rotation.
	/// </summary>
	void Update () {
		if (target != null) {
			var targetRotation = Quaternion.LookRotation (target.transform.position - transform.position);
			transform.rotation = Quaternion.RotateTowards (transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
		}
		if (launched) {
			if (GameController.gravitationalPilot) {
				GetComponent<Rigidbody> ().AddRelativeForce (Vector3.forward * PlayerManager.Instance.players [0].GetComponent<Plane> ().forwardThrust * Time.deltaTime * _speed);
			} else {
				GetComponent<Rigidbody> ().velocity = transform.forward * _speed * GameController.bulletSpeedReductionPct / 100;
			}
		}
	}
}
