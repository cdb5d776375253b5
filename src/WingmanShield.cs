/*
 * Shield wingman that shows the player's wingman shield. While the player's plane has
 * wingmanShield above zero, the shield object is visible and hits go to that shield instead of the
 * wingman's health.
 */
using UnityEngine;

public class WingmanShield : Wingman {

    public override void Initialize() {
        base.Initialize();
        SetSkin();
    }

    protected void FixedUpdate() {
        base.FixedUpdate();
        GameObject player = PlayerManager.Instance.players[0];
        if (player.GetComponent<Plane>().wingmanShield > 0f) {
            shieldObject.SetActive(true);
        }
        else {
            shieldObject.SetActive(false);
        }
    }

    public override void TakeDamage(float[] hitData) {
        GameObject player = PlayerManager.Instance.players[0];

        if (player.GetComponent<Plane>().wingmanShield > 0f) {
            // Damage is truncated to an int first, so hits below 1 cost the shield nothing.
            player.GetComponent<Plane>().DamageShield((int)hitData[1]);
        }
        else {
            base.TakeDamage(hitData);
        }
    }

    public void SetSkin() {
        if (GameController.bulletShieldWingman) {
            decal = decalMats[1];
        }
        else if (GameController.missileShieldWingman) {
            decal = decalMats[2];
        }
        else if (GameController.energyShieldWingman) {
            decal = decalMats[3];
        }
        else {
            decal = decalMats[0];
        }
        SetMaterials();
    }


}
