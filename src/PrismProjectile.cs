/*
 * Flies an energy shot that bursts into three prism laser beams on impact. Launch picks the
 * inherited velocity by shooter index and sets the layer, and Update then rewrites the velocity
 * every frame. A hit sends damage to the struck collider and spawns the beams, and the shot goes
 * straight back to the pool.
 */
using UnityEngine;

public class PrismProjectile : Projectile {

	Vector3 parentVelocity;
	public GameObject centerEffect;
	bool damagePlayer =false;


	public override void Launch () {
		damagePlayer = false;
		base.Launch ();
		gameObject.GetComponentInChildren<MeshRenderer>().enabled = true;
		if (playerIndex < PlayerManager.Instance.numPlayers && playerIndex >= 0) {
			if (PlayerManager.Instance.players [playerIndex].GetComponent<Plane> ().throttle >= 0) {
				parentVelocity = PlayerManager.Instance.players [playerIndex].GetComponent<Rigidbody> ().velocity;
			} else {
				parentVelocity = Vector3.zero;
			}
		} else if (playerIndex >= 20 && playerIndex < 100) {
			parentVelocity = PlayerManager.Instance.allies [0].GetComponent<Rigidbody> ().velocity;
		} else if (playerIndex <= -20 && playerIndex > -1000) {
			parentVelocity = Global.FindClosestEnemy (gameObject).GetComponent<EnemyPilotClone>().velocity;
			damagePlayer = true;
		}else if (GameController.knight) {
			parentVelocity = PlayerManager.Instance.players [playerIndex - 1].GetComponent<Plane>().myWingmen [playerIndex - 1].GetComponent<Rigidbody>().velocity;
		}else{
			parentVelocity = PlayerManager.Instance.players [0].GetComponent<Rigidbody> ().velocity;
		}
		if (GameController.multiDirectionalGun) {
			parentVelocity = transform.forward * parentVelocity.magnitude;
		}
		GetComponent<Rigidbody> ().velocity = parentVelocity + (transform.forward * _speed * GameController.bulletSpeedReductionPct / 100);
		if (damagePlayer) {
			gameObject.layer = LayerMask.NameToLayer ("Enemy");
		} else {
			gameObject.layer = LayerMask.NameToLayer ("Player");
		}
	}

	void Update () {
		// Holds the speed each frame. Unlike in Launch, the percentage here also scales the
		// inherited velocity; at 50, both parts are halved.
		GetComponent<Rigidbody> ().velocity = (parentVelocity + transform.forward * _speed) * GameController.bulletSpeedReductionPct / 100;
	}

	/// <summary>
	/// Player-side shots react to Enemy-tagged colliders, and enemy-fired ones to Player-tagged
	/// colliders.
	/// </summary>
	protected override void OnTriggerEnter (Collider c) {
		base.OnTriggerEnter (c);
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

	public override void DealDamage () {
		base.DealDamage ();
		// centerEffect is created with Instantiate, not taken from the pool.
		GameObject center = Instantiate (centerEffect, transform.position, Quaternion.identity);
		if (col != null) {
			float[] hitData = new float[3];
			hitData [0] = playerIndex;
			// Crit chance 0 is passed here rather than _critChance.
			hitData [1] = Global.CalculateDamage (_damage, col.transform, 0, true);
			hitData [2] = (int)WeaponType.ENERGY;
			col.gameObject.SendMessage ("TakeDamage", hitData, SendMessageOptions.DontRequireReceiver);
		}
		AudioManager.PlayClipByName ("Laser Explosion", SoundManager.GetVolumeSFX());
		// Takes three beams from the pool, keyed by theme plus explosion. Each gets half damage,
		// aims at a random point within 1 unit in x and z, starts at branch 1 and uses
		// equippedUpgrade as its weapon level, so higher upgrades let each beam branch further.
		for (int i = 0; i < 3; i++) {
			center = ObjectPool.instance.GetObjectForType (Global.theme.ToString () + explosion, false, transform.position, Quaternion.identity);
			center.GetComponent <PrismLaser> ().InitPrism (playerIndex, _damage/2, true, true, transform.position + new Vector3 (Random.Range (-1.0f, 1.0f),0,Random.Range(-1f,1f)), equippedUpgrade, 1, 4.0f);
		}
		col = null;
		// Returns to the pool at once, skipping the delayed PoolObj reset that the base class
		// uses.
		ObjectPool.instance.PoolObject (gameObject);
	}

	/// <summary>
	/// Mirrors DealDamage for enemy-fired shots: the struck player is sent ReceiveDamage.
	/// </summary>
	public void DealPlayerDamage(){
		damageDealt = true;
		GameObject center = Instantiate (centerEffect, transform.position, Quaternion.identity);
		if (col != null) {
			float[] hitData = new float[3];
			hitData [0] = playerIndex;
			hitData [1] = Global.CalculateDamage (_damage, col.transform, 0, true);
			hitData [2] = (int)WeaponType.ENERGY;
			col.gameObject.SendMessage ("ReceiveDamage", hitData, SendMessageOptions.DontRequireReceiver);
		}
		AudioManager.PlayClipByName ("Laser Explosion", SoundManager.GetVolumeSFX());
		for (int i = 0; i < 3; i++) {
			center = ObjectPool.instance.GetObjectForType (Global.theme.ToString () + explosion, false, transform.position, Quaternion.identity);
			center.GetComponent <PrismLaser> ().InitPrism (playerIndex, _damage / 2, true, true, transform.position + new Vector3 (Random.Range (-1.0f, 1.0f), 0, Random.Range (-1f, 1f)), equippedUpgrade, 1, 4.0f);
		}
		col = null;
		ObjectPool.instance.PoolObject (gameObject);
	}
}
