/*
 * Temporary clone of the player's plane that fires with the player, takes no damage and destroys
 * itself when its lifespan runs out. Both its armor and its lifespan scale with the plane's
 * Special value.
 */
using UnityEngine;
using System.Collections;

public class WingmanSuperClone : Wingman {
    public GameObject spawnParticles;
    private float lifespan;
    public float particleTimer = 1f;

    public override void Start() {
    }

    public void Initialize(int pIndex, WingmanType type, float speed, float dmg) {
        base.Initialize(pIndex, type, speed, dmg);

        // Armor grows by Special as a percentage: Special 50 gives 1.5 times Armor.
        Armor = Armor * ((PlayerManager.Instance.players[0].GetComponent<Plane>().Special + 100) / 100f);

        spawnParticles.SetActive(true);
        StartCoroutine(DisableParticles());


        model = transform.FindChild("Plane").gameObject;

        FindPlayer();
    }

    public IEnumerator DisableParticles() {
        yield return new WaitForSeconds(particleTimer);
        spawnParticles.SetActive(false);
    }

    protected void FixedUpdate() {
        base.FixedUpdate();
    }

    public void Update() {
        if (player != null) {
            if (player.GetComponent<Plane>().fire) {
                ShootWeapon();
            }
            else if (!player.GetComponent<Plane>().fire) {
                weapon.DeleteLasers();
            }
        }

        lifespan += Time.deltaTime;
        // The lifetime in seconds is Special times hinaWingmenLifespanMod: Special 50 with a mod
        // of 0.2 gives 10 seconds. A clone whose player is gone goes at once.
        if (player == null || lifespan >= (player.GetComponent<Plane>().Special) * ContentManager.i.loadedData.hinaWingmenLifespanMod) {
            if (GameController.scanner) {
                this.GetComponent<EnemyHealthBar>().DeleteIndicator();
            }
            Destroy(this.gameObject);
        }
    }

    public override void TakeDamage(float[] hitData) {
        //do nothing no damage for clone wingmen
    }
}
