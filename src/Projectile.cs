/*
 * Base for pooled shots. Init stores the weapon settings, resets per-shot state and then calls the
 * virtual Launch, so subclasses set their motion there. FixedUpdate keeps the shot on the play
 * plane and counts its life, calling DealDamage once it expires. PoolObj later restores particles,
 * meshes and the collider before returning the object to the pool.
 */
using UnityEngine;
using System.Collections;

public class Projectile : MonoBehaviour {
	protected float _speed;
	protected float _damage;
	protected float _critChance;
	protected int equippedUpgrade;
	protected WeaponType _weapType;
	protected Transform spawnTransform;
	protected float areaDamage;
	protected float areaRange;
	protected float ExplosionDuration;
	protected float lifeTime;
	protected Collider col;

	public GameObject[] particlesToDisable;
	public MeshRenderer[] meshComponent;
	public Collider colliderComponent;
	protected int playerIndex;
	[System.NonSerialized]
	public float destroyTime = 1.0f;
	protected int count;
	protected ParticleSystem[] particles = new ParticleSystem[3];
	protected bool allowDamage;
	protected float life;
	public string explosion;
	protected bool damageDealt;

	void Awake () {
		// Particles start stopped; Launch plays them.
		particles = GetComponentsInChildren<ParticleSystem> ();
		foreach (ParticleSystem p in particles) {
			p.Stop ();
			p.Clear ();
		}
	}

	public virtual void Init(int pIndex, float damage, float critPct, int upgrade, WeaponType type, float speed, float areaDmg, float areaRng, float exploDuration, float lifespan, int pos = 1, Transform spawnTrans = null) {
		playerIndex = pIndex;
		_speed = speed;
		_damage = damage;
		_critChance = critPct;
		equippedUpgrade = upgrade;
		_weapType = type;
		spawnTransform = spawnTrans;
		count = 0;
		allowDamage = true;
		areaDamage = areaDmg;
		areaRange = areaRng;
		ExplosionDuration = exploDuration;
		lifeTime = lifespan;
		damageDealt = false;
		life = 0;
		Launch ();
	}

	public void FixedUpdate() {
		if (GameController.isGameOver) {
			return;
		}
		// Pins every shot to GameController.yValue.
		transform.position = new Vector3 (transform.position.x, GameController.yValue, transform.position.z);
		if (playerIndex < PlayerManager.Instance.numPlayers && playerIndex >= 0)	{
			if (PlayerManager.Instance.players [playerIndex]) {
				// Life stops advancing while the owning player's pilot is HAYDE and that plane's
				// special is active; all other shots age normally.
				if (PlayerManager.Instance.players [playerIndex].GetComponent<Pilot> ().pilot == Characters.HAYDE && !PlayerManager.Instance.players[playerIndex].GetComponent<Plane>().isSpecialActive) {
					life += Time.fixedDeltaTime;
				}else if(PlayerManager.Instance.players [playerIndex].GetComponent<Pilot> ().pilot == Characters.HAYDE &&  PlayerManager.Instance.players[playerIndex].GetComponent<Plane>().isSpecialActive){
					life+=0;
				}else{
					life += Time.fixedDeltaTime;
				}
			} 
		} else {
			life += Time.fixedDeltaTime;
		}
		// damageDealt prevents a second expiry call once a subclass has detonated.
		if (life >= lifeTime && !damageDealt) {
			DealDamage ();
		}
	}

	public IEnumerator Explode (float time) {
		yield return new WaitForSeconds (time);
		DealDamage ();
	}

	public virtual IEnumerator PoolObj () {
		yield return new WaitForSeconds (destroyTime);
		foreach (ParticleSystem p in particles) {
			p.Stop ();
			p.Clear ();
		}



		foreach (GameObject particleObj in particlesToDisable) {
			particleObj.SetActive (true);
			particleObj.GetComponent<ParticleSystem> ().enableEmission = true;
		}

		// Meshes stay hidden while pooled; subclasses turn the child mesh back on when launched.
		foreach (MeshRenderer meshObj in meshComponent) {
			meshObj.enabled = false;
		}

		colliderComponent.enabled = true;
		ObjectPool.instance.PoolObject (gameObject);
	}

	protected virtual void OnTriggerEnter(Collider c) {
		// Returning here ends only this method; subclasses that call it still run their own hit
		// checks.
		if (c.tag == "Boundary")
			return;
		if (c.CompareTag("Bullet") && gameObject.CompareTag("Bullet"))
			return;
	}

	public virtual void Launch() {
		foreach (ParticleSystem p in particles) {
			p.Clear ();
			p.Play ();
		}
	}

	public virtual void DealDamage() {
		damageDealt = true;
	}
}
