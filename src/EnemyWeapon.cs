/*
 * Holds one enemy weapon's settings and fires it when a turret or laser emitter asks. Init must
 * run first: it scales rate of fire and damage by the global difficulty mods and puts the theme in
 * front of the prefab name. FireWeapon dispatches by type. Bullets, missiles, mines and rank 1
 * lasers wait for nextFire, pull a themed projectile from the pool and set it up from stats.
 * Before a shot, a roll may jam it when the first player's pilot has the jamming ability; a jam
 * adds five seconds and shows virusParticles.
 */
using UnityEngine;

[System.Serializable]
public class EnemyWeapon {
    /// <summary>
    /// BaseAI that owns this weapon; it is passed to rank 0 beams, and turrets set it every frame.
    /// </summary>
    public BaseAI theParent;
    public WeaponType type;
    public WeaponStats stats;
    public Transform spawnPoint;
    public string projectilePrefab;
    public int level;
    public float levelMod;
    public int weaponRank;
    /// <summary>
    /// Time.time after which the next shot is allowed.
    /// </summary>
    private float nextFire;
    /// <summary>
    /// Seconds between shots after the difficulty mod.
    /// </summary>
    private float rof;
    public float Laserlength;
    [System.NonSerialized]
    public GameObject laserBeam;
    /// <summary>
    /// Owner velocity handed to bullets and missiles so they inherit it.
    /// </summary>
    public Vector3 velocity;
    private float _damage;
    public GameObject virusParticles;

    public void Init(Vector3 vel, int lvl) {
        velocity = vel;
        level = lvl;
        // With baseRateOfFire 2 and a mod of 25, a shot comes every 1.5 seconds; a mod of 100
        // gives no delay.
        rof = stats.baseRateOfFire * ((100f - GameController.enemyRateOfFireMod)/100f);
        // With baseDamage 10 and a mod of 20, a hit starts at 8 before Global.CalculateDamage.
        _damage = stats.baseDamage * ((100f - GameController.enemyDamageMod)/100f);
        LoadPrefab();
    }

    public void LoadPrefab() {
        // Adds the prefix on every call, so running Init twice doubles the theme prefix.
        projectilePrefab = Global.theme.ToString() + projectilePrefab;
    }

    public void FireWeapon() {
        switch (type) {
            case WeaponType.BULLET:
                FireBulletWeapon();
                break;
            case WeaponType.MISSILE:
                FireMissileWeapon();
                break;
            case WeaponType.ENERGY:
                FireEnergyWeapon();
                break;
            case WeaponType.MINE:
                DeployMine();
                break;
        }
    }

    private void DeployMine() {
        if (Time.time > nextFire) {
            nextFire = Time.time + rof;
            // Integer Random.Range yields 0 to 99, so enemyShotSkipMod works as a percent: 25
            // skips one shot in four, but only with the matching pilot.
            int roll = Random.Range(0, 100);
            if (roll < GameController.enemyShotSkipMod && PlayerManager.Instance.players[0].GetComponent<Pilot>().pilot == Characters.ANDREA) {
                // A skipped shot pushes the next attempt five seconds past the normal interval.
                nextFire += 5f;
                if (virusParticles != null) {
                    virusParticles.SetActive(true);
                }
                return;
            }
            else {
                if (virusParticles != null) {
                    virusParticles.GetComponent<ParticleSystem>().Clear();
                    virusParticles.SetActive(false);
                }
            }

            GameObject mine = ObjectPool.instance.GetObjectForType(projectilePrefab, false, spawnPoint.position, spawnPoint.rotation);
            mine.GetComponent<EnemyMine>().Init(0, _damage, stats.critChance, weaponRank, type, stats.bulletSpeed, stats.baseSecondaryDamage, stats.areaOfEffectRadius, stats.areaDuration, stats.projectileLifespan, 0, spawnPoint);
        }
    }
    
    private void FireBulletWeapon() {
        if (Time.time > nextFire) {
            nextFire = Time.time + rof;

            int roll = Random.Range(0, 100);
            // Without a first player, the jam check is passed over and the bullet fires.
            if (PlayerManager.Instance.players[0] != null) {
                if (roll < GameController.enemyShotSkipMod && PlayerManager.Instance.players[0].GetComponent<Pilot>().pilot == Characters.ANDREA) {
                    nextFire += 5f;
                    if (virusParticles != null) {
                        virusParticles.SetActive(true);
                    }
                    return;
                }
                else {
                    if (virusParticles != null) {
                        virusParticles.GetComponent<ParticleSystem>().Clear();
                        virusParticles.SetActive(false);
                    }
                }
            }
            

            GameObject bullet = ObjectPool.instance.GetObjectForType(projectilePrefab, false, spawnPoint.position, spawnPoint.rotation);
            // Slot 0 launches on the spawn point's own axis.
            bullet.GetComponent<EnemyBullet>().Init(_damage, stats.critChance, weaponRank, type, stats.bulletSpeed, stats.baseSecondaryDamage, stats.areaOfEffectRadius, stats.areaDuration, stats.projectileLifespan, velocity, 0, spawnPoint);
        }
    }
    
    private void FireMissileWeapon() {
        if (Time.time > nextFire) {
            nextFire = Time.time + rof;

            int roll = Random.Range(0, 100);
            if (roll < GameController.enemyShotSkipMod && PlayerManager.Instance.players[0].GetComponent<Pilot>().pilot == Characters.ANDREA) {
                nextFire += 5f;
                if (virusParticles != null) {
                    virusParticles.SetActive(true);
                }
                return;
            }
            else {
                if (virusParticles != null) {
                    virusParticles.GetComponent<ParticleSystem>().Clear();
                    virusParticles.SetActive(false);
                }
            }
            
            GameObject missile = ObjectPool.instance.GetObjectForType(projectilePrefab, false, spawnPoint.position, spawnPoint.rotation);
            missile.GetComponent<EnemyMissile>().Init(_damage, stats.critChance, weaponRank, type, stats.bulletSpeed, stats.baseSecondaryDamage, stats.areaOfEffectRadius, stats.areaDuration, stats.projectileLifespan, velocity, 0, spawnPoint);
        }
    }
    
    private void FireEnergyWeapon() {
        if (laserBeam == null) {
            // Rank 0 keeps one beam out with no rate gate; rank 1 fires on the rof timer and hands
            // the beam to Global.LaserCooldown.
            switch (weaponRank) {
                case 0:
                    int roll = Random.Range(0, 100);
                    if (roll < GameController.enemyShotSkipMod && PlayerManager.Instance.players[0].GetComponent<Pilot>().pilot == Characters.ANDREA) {
                        // Rank 0 does not read nextFire, so after a skip the roll is made again on
                        // the next call while no beam exists.
                        nextFire += 5f;
                        if (virusParticles != null) {
                            virusParticles.SetActive(true);
                        }
                        return;
                    }
                    else {
                        if (virusParticles != null) {
                            virusParticles.GetComponent<ParticleSystem>().Clear();
                            virusParticles.SetActive(false);
                        }
                    }
                    
                    laserBeam = ObjectPool.instance.GetObjectForType(projectilePrefab, false, spawnPoint.position, spawnPoint.rotation);
                    laserBeam.GetComponent<LaserBeam>().Init(-1, _damage, true, false, 10, Laserlength, null);
                    // we need to update it now and forever until you reset it
                    laserBeam.GetComponent<LaserBeam>().theParent = theParent;
                    break;
                case 1:
                    if (Time.time > nextFire) {
                        nextFire = Time.time + rof;

                        roll = Random.Range(0, 100);
                        if (roll < GameController.enemyShotSkipMod && PlayerManager.Instance.players[0].GetComponent<Pilot>().pilot == Characters.ANDREA) {
                            nextFire += 5f;
                            if (virusParticles != null) {
                                virusParticles.SetActive(true);
                            }
                            return;
                        }
                        else {
                            if (virusParticles != null) {
                                virusParticles.SetActive(false);
                            }
                        }
                        
                        laserBeam = ObjectPool.instance.GetObjectForType(projectilePrefab, false, spawnPoint.position, spawnPoint.rotation);
                        laserBeam.GetComponent<LaserBeam>().Init(-1, _damage, true, false, 10, Laserlength, null);
                        // EnemyWeapon is not a MonoBehaviour, so the coroutine runs on Global.i.
                        Global.i.StartCoroutine(Global.LaserCooldown(this));
                    }
                    break;
                default:
                    break;
            }
        }
    }

    public void UpdateLaserBeam() {
        // Keeps the beam at the muzzle; callers check laserBeam for null first.
        laserBeam.transform.position = spawnPoint.position;
        laserBeam.transform.forward = spawnPoint.transform.forward;
    }

    public void LaserCooldown() {
        // With no beam out, this only clears the reference.
        if (laserBeam != null) {
            ObjectPool.instance.PoolObject(laserBeam);
        }
        laserBeam = null;
    }
}
