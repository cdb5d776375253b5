/*
 * Enemy that moves among five targets from EnemyManager; FixedUpdate skips movement while it has
 * none.
 */
using UnityEngine;

public class HunterType : BaseAI {
    
    public override void Initialize() {
        base.Initialize();
        targets = EnemyManager.Instance.GetTargets(5);
        GetNextTarget();
    }

    protected void FixedUpdate() {
        if (targets == null || targets.Count == 0) {
            return;
        }

        UpdateMovement();
    }
}
