/*
 * An electrical beam that damages whatever it touches and picks its own target. Player-owned beams
 * aim at the nearest enemies within maxLength, while beams with a negative playerIndex aim at the
 * first player.
 */
using UnityEngine;
using System.Collections.Generic;

// sends out electric bolts of energy and causes aoe to surrounding enemies
public class EnergyBallEletricalString : ElectricalLaser {

    /// <summary>
    /// For a player hit with reflectiveBody set, the same damage is also sent to theParent.
    /// </summary>
    public override void DealDamage(GameObject colliderHit) {
        float[] hitData = new float[3];

        hitData[0] = playerIndex;
        hitData[1] = Global.CalculateDamage(damage, colliderHit.transform, 0, true);
        hitData[2] = (int)WeaponType.ENERGY;

        if (colliderHit.CompareTag("Enemy")) {
            colliderHit.gameObject.SendMessage("TakeDamage", hitData, SendMessageOptions.DontRequireReceiver);
        } else {
            colliderHit.gameObject.SendMessage("ReceiveDamage", hitData, SendMessageOptions.DontRequireReceiver);
        }
        if (GameController.reflectiveBody == true && colliderHit.CompareTag("Player")) {

            float[] hitData2 = new float[3];
            hitData2[0] = playerIndex;
            hitData2[1] = Global.CalculateDamage(damage, colliderHit.transform, 0, true);
            hitData2[2] = (int)WeaponType.ENERGY;
            theParent.gameObject.SendMessage("TakeDamage", hitData2, SendMessageOptions.DontRequireReceiver);
        }
    }

    public override void CheckForTarget() {

        if (playerIndex >= 0) {
            List<GameObject> enemyList = Global.FindEnemiesInRadiusSortedByDistance(this.gameObject, maxLength);

            // The beam takes the beamIndex-th nearest enemy. If there are fewer enemies than that,
            // the target is cleared; if none are found, the target stays unchanged.
            if (beamIndex < enemyList.Count && enemyList.Count != 0) {
                target = enemyList[beamIndex];
            } else if (beamIndex >= enemyList.Count && enemyList.Count != 0) {
                target = null;
            }
        } else {
            // target the first player when in range
            if (PlayerManager.Instance.players[0] != null && Global.DetectIfEnemyIsInRange(gameObject, PlayerManager.Instance.players[0], maxLength + 5))
                target = PlayerManager.Instance.players[0];
        }
    }
}
