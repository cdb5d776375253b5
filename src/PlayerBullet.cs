using UnityEngine;

public class PlayerBullet : Projectile {
    /// <summary>
    /// Counts targets struck by one bullet with upgrade 3; it is set back to 0 after the third hit
    /// and before the bullet is pooled.
    /// </summary>
    private int enemiesHit = 0;

    /// <summary>
    /// Largest random yaw in degrees that Launch applies around the world up axis, picked in the
    /// range minus driftAngle to plus driftAngle.
    /// </summary>
    public float driftAngle;
	/// <summary>
	/// Passed to the shooter's Plane.ForceAtPos at this bullet's transform, and only when
	/// playerIndex is a valid player slot.
	/// </summary>
	public float planeRecoilForce;

    /// <summary>
    /// With upgrade 1, life becomes lifespan plus a random offset in this range, so lifespan 2 with
    /// range 0.5 gives between 1.5 and 2.5.
    /// </summary>
    public float explodeRange = 0.5f;

    /// <summary>
    /// Lets Update drive the velocity. Launch sets it last; Init and DealDamage clear it.
    /// </summary>
    bool launched = false;
    /// <summary>
    /// Set only for bullets fired from the enemy clone index range. It picks the layer and decides
    /// which tag OnTriggerEnter reacts to.
    /// </summary>
    bool damagePlayer = false;

    /// <summary>
    /// Shooter velocity captured once in Launch and added to the bullet's own speed every frame in
    /// Update.
    /// </summary>
    Vector3 parentVelocity = Vector3.zero;

    protected float gravitationalForce = 4000f;

    public override void Init(int pIndex, float damage, float critPct, int upgrade, WeaponType type, float speed, float areaDmg, float areaRng, float exploDuration, float lifespan, int pos = 1, Transform spawnTrans = null)
    {
        // Clears flags left from an earlier flight before the base class sets up the rest.
        damagePlayer = false;
        launched = false;
        float life = lifespan;
        // Indices other than 0 lose GameController.screenVision seconds of life, so lifespan 3
        // with screenVision 1 gives 2.
        if (pIndex != 0)
        {
            life -= GameController.screenVision;
        }
        // Starts again from the full lifespan, so with upgrade 1 the screenVision reduction above
        // is dropped.
        if (upgrade == 1)
        {
            life = lifespan + Random.Range(-(explodeRange), explodeRange);
        }

        // Removes any velocity left on the body before base.Init runs.
        GetComponent<Rigidbody>().velocity = Vector3.zero;

        base.Init(pIndex, damage, critPct, upgrade, type, speed, areaDmg, areaRng, exploDuration, life, pos, spawnTrans);
    }

    public override void Launch()
    {
        // Only indices from 0 to numPlayers minus 1 address a player plane, so only those shots
        // push back on their plane.
        if (playerIndex < PlayerManager.Instance.numPlayers && playerIndex >= 0)
        {
            PlayerManager.Instance.players[playerIndex].GetComponent<Plane>().ForceAtPos(planeRecoilForce, transform);
        }
		// Drift is applied before the velocity below reads transform.forward, so the random spread
		// changes the flight direction.
		transform.RotateAround (transform.position, new Vector3(0, 1, 0), Random.Range(-driftAngle, driftAngle));

		base.Launch ();

        // Brings back the mesh that the hit handling turns off.
        this.gameObject.GetComponentInChildren<MeshRenderer>().enabled = true;


        // The index range picks the shooter. Player slots read the plane body. 20 to 99 reads
        // allies[0]. -20 to -999 reads clones[|index+20|], so -23 gives clones[3], and those
        // bullets also hurt players. Any other index falls to the last branch.
        if (playerIndex < PlayerManager.Instance.numPlayers && playerIndex >= 0)
        {
            // A negative throttle means the bullet inherits no motion from the plane.
            if (PlayerManager.Instance.players[playerIndex].GetComponent<Plane>().throttle >= 0)
            {
                parentVelocity = PlayerManager.Instance.players[playerIndex].GetComponent<Rigidbody>().velocity;
            }
            else
            {
                parentVelocity = Vector3.zero;
            }
        }
        else if (playerIndex >= 20 && playerIndex < 100)
        {
            parentVelocity = PlayerManager.Instance.allies[0].GetComponent<WingmanAlly>().velocity;
        }
        else if (playerIndex <= -20 && playerIndex > -1000)
        {
            parentVelocity = EnemyManager.Instance.clones[Mathf.Abs(playerIndex + 20)].GetComponent<EnemyPilotClone>().velocity;
            damagePlayer = true;
        }
        else 
        {
            // In knight mode, index 2 reads players[1].myWingmen[1]. Otherwise the first player's
            // velocity is used.
            if (GameController.knight)
            {
                parentVelocity = PlayerManager.Instance.players[playerIndex - 1].GetComponent<Plane>().myWingmen[playerIndex - 1].GetComponent<Rigidbody>().velocity;
            }
            else
            {
                parentVelocity = PlayerManager.Instance.players[0].GetComponent<Rigidbody>().velocity;
            }
        }



        // Keeps the shooter's speed but points it along the bullet's own forward, so inherited
        // motion can't push the shot sideways.
        if (GameController.multiDirectionalGun)
        {
            parentVelocity = transform.forward * parentVelocity.magnitude;
        }
    

        // For player shots in gravitational mode, the inherited velocity is set once and a forward
        // force scaled by the plane's forwardThrust, deltaTime and _speed is added. Update then
        // leaves the body to physics.
        if (GameController.gravitationalPilot && playerIndex < PlayerManager.Instance.numPlayers && playerIndex >= 0)
        {
            GetComponent<Rigidbody>().velocity = parentVelocity;
            GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * PlayerManager.Instance.players[playerIndex].GetComponent<Plane>().forwardThrust * Time.deltaTime * _speed);
        }
        else
        {
            // For example, parentVelocity (0,0,10), forward times _speed (0,0,50) and a reduction
            // of 80 give (0,0,48).
            GetComponent<Rigidbody>().velocity = (parentVelocity + transform.forward * _speed) * (GameController.bulletSpeedReductionPct / 100f);
        }

        launched = true;

        // Enemy-clone bullets go on the Enemy layer and every other bullet on Player, which sets
        // what physics lets them touch.
        if (damagePlayer)
        {
            gameObject.layer = LayerMask.NameToLayer("Enemy");
        }
        else
        {
            gameObject.layer = LayerMask.NameToLayer("Player");
        }


    }

    void Update()
    {

        // Writes the velocity again every frame, so forces and collisions can't change the
        // bullet's speed or heading until DealDamage clears launched.
        if (launched && !GameController.gravitationalPilot)
        {
            GetComponent<Rigidbody>().velocity = (parentVelocity + transform.forward * _speed) * (GameController.bulletSpeedReductionPct / 100f);
        }
    }

    protected override void OnTriggerEnter(Collider c)
    {
        base.OnTriggerEnter(c);
        if (allowDamage)
        {
            // col must be empty, so only one target is handled at a time. The damage methods clear
            // col when they finish with it.
            if (c.CompareTag("Enemy") && col == null && !damagePlayer)
            {
                count++;
                col = c;

                DealDamage();



            }


            // Bullets fired by enemy clones react only to objects tagged Player, and they go
            // through DealPlayerDamage instead.
            if (c.CompareTag("Player") && col == null && damagePlayer)
            {
                count++;
                col = c;

                DealPlayerDamage();
            }

        }
        // Stops further damage after 2 counted hits, or 3 with upgrade 3. For upgrade 3, count is
        // only carried across hits through the early returns, which leave it unchanged.
        if (count >= (equippedUpgrade == 3 ? 3 : 2))
        {
            allowDamage = false;
        }
    }

    /// <summary>
    /// Casts forward with no distance limit and returns the first hit point, or the bullet's own
    /// position when nothing is hit.
    /// </summary>
    public Vector3 GetPointOfContact()
    {
        RaycastHit hit;

        if (Physics.Raycast(transform.position, transform.forward, out hit))
        {
            return hit.point;
        }
        else
        {
            return gameObject.transform.position;
        }
    }

    public void DealPlayerDamage()
    {
        damageDealt = true;

        // Bullets without upgrade 3 are hidden and made non-colliding at once. An upgrade 3 bullet
        // stays active so it can hit again.
        if (equippedUpgrade != 3)
        {
            foreach (GameObject current in particlesToDisable)
            {
                current.GetComponent<ParticleSystem>().enableEmission = false;
            }
            foreach (MeshRenderer current in meshComponent)
            {
                current.enabled = false;
            }
            colliderComponent.enabled = false;

            StopAllCoroutines();
        }


        // The explosion is taken from the pool by the theme name joined with the explosion field.
        GameObject exploder = ObjectPool.instance.GetObjectForType(Global.theme.ToString() + explosion, false, transform.position, transform.rotation);
        switch (equippedUpgrade)
        {
            case 0:
            case 1:
            case 2:
                foreach (GameObject current in particlesToDisable)
                {
                    current.SetActive(false);
                }
                foreach (MeshRenderer current in meshComponent)
                {
                    current.enabled = false;
                }

                colliderComponent.enabled = false;
                if (col != null)
                {
                    // The payload holds the shooter index, the damage from Global.CalculateDamage
                    // and the weapon type as a float. Here it goes to "ReceiveDamage", while
                    // DealDamage sends "TakeDamage".
                    float[] hitData = new float[3];
                    hitData[0] = (float)playerIndex;
                    hitData[1] = Global.CalculateDamage(_damage, col.transform, _critChance, true);
                    hitData[2] = (int)WeaponType.BULLET;

                    col.SendMessage("ReceiveDamage", hitData, SendMessageOptions.DontRequireReceiver);
                }

                // Upgrade 2 with a target starts a damage-over-time explosion and parents it to
                // the target so it moves with it.
                if (equippedUpgrade == 2)
                {
                    if (col != null)
                    {
                        exploder.GetComponent<Explosion>().Init(playerIndex, areaRange, areaDamage, WeaponType.DAMAGEOVERTIME, false, ExplosionDuration, col);
                        exploder.transform.SetParent(col.gameObject.transform);
                    }
                    else
                    {
                        // With no target, upgrade 2 falls back to a short bullet explosion lasting
                        // 0.1.
                        exploder.GetComponent<Explosion>().Init(playerIndex, areaRange, areaDamage, WeaponType.BULLET, true, 0.1f, col);
                    }
                }
                else
                {
                    exploder.GetComponent<Explosion>().Init(playerIndex, areaRange, areaDamage, WeaponType.BULLET, true, ExplosionDuration, col);
                }


                if (equippedUpgrade == 1)
                {
                    AudioManager.PlayClipByName("Weak Explosion", SoundManager.GetVolumeSFX());
                }

                break;


            case 3:
                // The first and second hits return early. They clear col and damageDealt so the
                // next trigger can strike, and the bullet keeps flying.
                enemiesHit++;

                if (enemiesHit == 1)
                {
                    if (col != null)
                    {
                        float[] hitData = new float[3];
                        hitData[0] = (float)playerIndex;
                        hitData[1] = Global.CalculateDamage(_damage, col.transform, _critChance, true);
                        hitData[2] = (int)WeaponType.BULLET;

                        col.SendMessage("ReceiveDamage", hitData, SendMessageOptions.DontRequireReceiver);

                        col = null;

                        exploder.GetComponent<Explosion>().Init(playerIndex, areaRange, areaDamage, WeaponType.BULLET, true, ExplosionDuration, null);
                        damageDealt = false;
                        return;
                    }

                    

                    

                    
                }
                else if (enemiesHit == 2)
                {
                    if (col != null)
                    {
                        float[] hitData = new float[3];
                        hitData[0] = (float)playerIndex;
                        hitData[1] = Global.CalculateDamage(_damage, col.transform, _critChance, true);
                        hitData[2] = (int)WeaponType.BULLET;

                        col.SendMessage("ReceiveDamage", hitData, SendMessageOptions.DontRequireReceiver);

                        exploder.GetComponent<Explosion>().Init(playerIndex, areaRange, areaDamage, WeaponType.BULLET, true, ExplosionDuration, null);

                        col = null;
                        damageDealt = false;
                        return;
                    }
                    
                }
                else if (enemiesHit == 3)
                {
                    if (col != null)
                    {
                        float[] hitData = new float[3];
                        hitData[0] = (float)playerIndex;
                        hitData[1] = Global.CalculateDamage(_damage, col.transform, _critChance, true);
                        hitData[2] = (int)WeaponType.BULLET;

                        col.SendMessage("ReceiveDamage", hitData, SendMessageOptions.DontRequireReceiver);
                        exploder.GetComponent<Explosion>().Init(playerIndex, areaRange, areaDamage, WeaponType.BULLET, true, ExplosionDuration, null);
                    }

                    // The third hit hides the bullet, resets the counter and col, and sends it
                    // back through PoolObj.
                    foreach (GameObject current in particlesToDisable)
                    {
                        current.SetActive(false);
                    }
                    foreach (MeshRenderer current in meshComponent)
                    {
                        current.enabled = false;
                    }
                    colliderComponent.enabled = false;
                    enemiesHit = 0;
                    col = null;
                    

                    StartCoroutine(PoolObj());
                }
                break;


            default:
                break;
        }


        // This runs for upgrade 3 when col was empty on a first or second hit, so no early return
        // happened.
        if (enemiesHit >= 1)
        {
            foreach (GameObject current in particlesToDisable)
            {
                current.SetActive(false);
            }
            foreach (MeshRenderer current in meshComponent)
            {
                current.enabled = false;
            }
            colliderComponent.enabled = false;
            enemiesHit = 0;
            col = null;

            StartCoroutine(PoolObj());
        }

        // Resets per-flight counters before the object returns to the pool.
        enemiesHit = 0;
        count = 0;
        col = null;

        StartCoroutine(PoolObj());

    }

    /// <summary>
    /// Needs col set and holding a BaseAI component. It compares squared distances, so no square
    /// root is taken, and returns null when flameParticles is empty.
    /// </summary>
    public GameObject FindClosestBurn()
    {
        GameObject[] gos;
        gos = col.GetComponent<BaseAI>().flameParticles;
        GameObject closest = null;
        float distance = Mathf.Infinity;
        Vector3 position = transform.position;
        foreach (GameObject go in gos)
        {
            Vector3 diff = go.transform.position - position;
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance)
            {
                closest = go;
                distance = curDistance;
            }
        }
        return closest;
    }

    public override void DealDamage()
    {
        base.DealDamage();
        // Stops Update from driving the velocity once the bullet has hit.
        launched = false;

        GameObject exploder = null;
        // Upgrade 2 does not take a pooled explosion here. It uses the target's nearest flame
        // particle, or takes a pooled explosion later when no target is held.
        if (equippedUpgrade != 2)
        {
            exploder = ObjectPool.instance.GetObjectForType(Global.theme.ToString() + explosion, false, transform.position, transform.rotation);
        }
        switch (equippedUpgrade) {
			case 0:
			case 1:
            case 2:
                foreach (GameObject current in particlesToDisable)
                {
                    current.SetActive(false);
                }
                foreach (MeshRenderer current in meshComponent)
                {
                    current.enabled = false;
                }

                colliderComponent.enabled = false;
                if (col != null)
                {
                    float[] hitData = new float[3];
                    hitData[0] = (float)playerIndex;
                    hitData[1] = Global.CalculateDamage(_damage, col.transform, _critChance, true);
                    hitData[2] = (int)WeaponType.BULLET;

                    // Enemies get the same three-value payload through "TakeDamage".
                    col.SendMessage("TakeDamage", hitData, SendMessageOptions.DontRequireReceiver);
                }

                if (equippedUpgrade == 2)
                {
                    if (col != null)
                    {
                        // Activates the flame object nearest the bullet and starts it as a
                        // damage-over-time explosion. If the target has no flame particles, no
                        // explosion starts.
                        exploder = FindClosestBurn();

                        if (exploder != null)
                        {
                            exploder.SetActive(true);

                            exploder.GetComponent<Explosion>().Init(playerIndex, areaRange, areaDamage, WeaponType.DAMAGEOVERTIME, false, ExplosionDuration, col);
                        }
                    }
                    else
                    {
                        exploder = ObjectPool.instance.GetObjectForType(Global.theme.ToString() + explosion, false, transform.position, transform.rotation);
                        exploder.GetComponent<Explosion>().Init(playerIndex, areaRange, areaDamage, WeaponType.BULLET, true, 0.1f, col);
                    }
                }
                else
                {
                    exploder.GetComponent<Explosion>().Init(playerIndex, areaRange, areaDamage, WeaponType.BULLET, true, ExplosionDuration, col);
                }


                if (equippedUpgrade == 1)
                {
                    AudioManager.PlayClipByName("Weak Explosion", SoundManager.GetVolumeSFX());
                }

                break;
			

			case 3:
				// This follows the same counting as DealPlayerDamage. The first two hits damage
				// the target, explode, clear col and return, and the third hit also hides and
				// pools the bullet.
				enemiesHit++;

				if (enemiesHit == 1) {
					if (col != null) {
						float[] hitData = new float[3];
						hitData[0] = (float)playerIndex;
						hitData[1] = Global.CalculateDamage(_damage, col.transform, _critChance, true);
						hitData[2] = (int)WeaponType.BULLET;

						col.SendMessage("TakeDamage", hitData, SendMessageOptions.DontRequireReceiver);

						col = null;

                        exploder.GetComponent<Explosion>().Init(playerIndex, areaRange, areaDamage, WeaponType.BULLET, true, ExplosionDuration, null);
                        damageDealt = false;
                        return;
					}

					

					

					
				}
				else if (enemiesHit == 2) {
					if (col != null) {
						float[] hitData = new float[3];
						hitData[0] = (float)playerIndex;
						hitData[1] = Global.CalculateDamage(_damage, col.transform, _critChance, true);
						hitData[2] = (int)WeaponType.BULLET;

						col.SendMessage("TakeDamage", hitData, SendMessageOptions.DontRequireReceiver);

                        exploder.GetComponent<Explosion>().Init(playerIndex, areaRange, areaDamage, WeaponType.BULLET, true, ExplosionDuration, null);

                        col = null;
						damageDealt = false;
						return;
					}
					
				}
				else if (enemiesHit == 3) {
					if (col != null) {
						float[] hitData = new float[3];
						hitData[0] = (float)playerIndex;
						hitData[1] = Global.CalculateDamage(_damage, col.transform, _critChance, true);
						hitData[2] = (int)WeaponType.BULLET;

						col.SendMessage("TakeDamage", hitData, SendMessageOptions.DontRequireReceiver);
                        exploder.GetComponent<Explosion>().Init(playerIndex, areaRange, areaDamage, WeaponType.BULLET, true, ExplosionDuration, null);
                    }

					foreach (GameObject current in particlesToDisable) {
						current.SetActive (false);
					}
					foreach (MeshRenderer current in meshComponent) {
						current.enabled = false;
					}
					colliderComponent.enabled = false;
					enemiesHit = 0;
					col = null;
					

					StartCoroutine (PoolObj ());
				}
				break;


			default:
				break;
		}


		// This runs for upgrade 3 only when col was empty on a first or second hit.
		if (enemiesHit >= 1) {
			foreach (GameObject current in particlesToDisable) {
				current.SetActive (false);
			}
			foreach (MeshRenderer current in meshComponent) {
				current.enabled = false;
			}
			colliderComponent.enabled = false;
			enemiesHit = 0;
			col = null;

			StartCoroutine (PoolObj ());
		}

		// Clears the hit count and target so the next Init starts fresh.
		enemiesHit = 0;
        count = 0;
        col = null;

        StartCoroutine (PoolObj ());

	}
}
