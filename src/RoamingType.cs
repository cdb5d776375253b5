/*
 * Enemy that moves among ten targets from EnemyManager; FixedUpdate skips movement while it has
 * none.
 */
using UnityEngine;

public class RoamingType : BaseAI {
    
    public override void Initialize() {
        base.Initialize();
        targets = EnemyManager.Instance.GetTargets(10);
        GetNextTarget();
    }
    
    protected void FixedUpdate() {
        if (targets == null || targets.Count == 0) {
            return;
        }

        UpdateMovement();
    }
}
