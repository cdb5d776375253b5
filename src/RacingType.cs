/*
 * Enemy that follows race checkpoints from EnemyManager and moves each physics step while it has
 * any.
 */
using UnityEngine;

public class RacingType : BaseAI {

    public override void Initialize() {
        base.Initialize();
        targets = EnemyManager.Instance.GetRaceTargets();
        GetNextCheckpoint();
    }
    
    protected void FixedUpdate() {
        if (targets == null || targets.Count == 0) {
            return;
        }
        
        UpdateMovement();
    }

    protected override void UpdateTargeting() {
        // Replaces base targeting with this check and does nothing more.
        if (!playerTransform) {
            return;
        }
    }
}
