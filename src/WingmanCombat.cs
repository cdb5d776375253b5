/*
 * Combat wingman armed with a single-missile weapon. Outside knight mode it holds formation and
 * fires whenever the player fires. In knight mode it picks random targets, steers freely, stays
 * leashed near the player and fires only when lined up.
 */
using UnityEngine;

public class WingmanCombat : Wingman {
    public float knightMaxDistance = 10f;

    public override void Initialize(int pIndex, WingmanType type, float speed, float dmg) {
        base.Initialize(pIndex, type, speed, dmg);

        weapon.type = WeaponType.MISSILE;
        weapon.Init(this.playerIndex, 100, colDamage, 0, null);
        // All three missile spawn slots use the same child transform, so extra shots leave from
        // one point.
        weapon.shotSpawn[0] = this.transform.Find("Weapon/WingmanCenter");
        weapon.shotSpawn[1] = this.transform.Find("Weapon/WingmanMissile");
        weapon.shotSpawn[2] = this.transform.Find("Weapon/WingmanMissile");
        weapon.shotSpawn[3] = this.transform.Find("Weapon/WingmanMissile");
        weapon.numMissiles = 1f;

        if (GameController.knight) {
            FindPlayer();
            FindEnemy();
            targets = PlayerManager.Instance.GetTargets(10);
            GetNextTarget(); //set target to random
        }

        SetSkin();
    }

    public void SetSkin() {
        // Skin priority is knight, then resilliant, then veteran, then default. An empty decalMats
        // leaves the skin unchanged.
        if (decalMats.Length == 0)
            return;

        if (GameController.knight) {
            decal = decalMats[1];
        }
        else if (GameController.resilliant) {
            decal = decalMats[2];
        }
        else if (GameController.veteran) {
            decal = decalMats[3];
        }
        else {
            decal = decalMats[0];
        }

        SetMaterials();
    }

    protected override void UpdateMovement() {
        // Beyond knightMaxDistance the player becomes the target and pulls the wingman back.
        // Closer in, it chases the closest enemy.
        if (Vector3.Distance(transform.position, player.transform.position) > knightMaxDistance) {
            currentTarget = player;
            enemy = currentTarget;
            enemyTransform = enemy.transform;
        }
        else {
            FindEnemy();
        }
        base.UpdateMovement();
    }

    protected void FixedUpdate() {
        // A wingman with no target falls back to formation through the base FixedUpdate. In knight
        // mode it then adopts the player as its target.
        if (currentTarget == null && hasReturned) {
            base.FixedUpdate();
            if (currentTarget == null) {
                if (GameController.knight) {
                    currentTarget = player;
                }
                isFleeing = false;
            }
        }
        else if (GameController.knight) {
            UpdateMovement();
        }
        if (player != null) {
            if (player.GetComponent<Plane>().fire) {
                if (GameController.knight) {
                    if (canFire) {
                        ShootWeapon();
                    }
                }
                else {
                    ShootWeapon();
                }
            }
            else if (!player.GetComponent<Plane>().fire) {
                weapon.DeleteLasers();
            }
        }
    }

    protected override void GetNextTarget() {
        int attempts = 0;
        GameObject tempTarg = targets[Random.Range(0, targets.Count)];
        while ((tempTarg == currentTarget || !tempTarg.GetComponent<EnemyMarker>().IsInBounds())) {
            tempTarg = targets[Random.Range(0, targets.Count)];
            attempts++;
            // With 10 targets, the candidate becomes the player after 8 rejected draws, and the
            // player is taken as it is.
            if (attempts >= targets.Count - 2) {
                tempTarg = player;
                break;
            }
        }

        currentTarget = tempTarg;
    }
}
