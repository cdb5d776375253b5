using UnityEngine;

//This script is the logic for the grapple hook weapon
public class Hook : Projectile {
    public float explodeRange = 0.5f;
    bool launched = false;
    Vector3 parentVelocity = Vector3.zero;
    //Launch the hook weapon
    public override void Launch() {
        base.Launch();
        gameObject.GetComponentInChildren<MeshRenderer>().enabled = true;

        if (playerIndex < PlayerManager.Instance.numPlayers && playerIndex >= 0)
            parentVelocity = PlayerManager.Instance.players[playerIndex].GetComponent<Rigidbody>().velocity;
        else if (playerIndex >= 20)
            parentVelocity = PlayerManager.Instance.allies[playerIndex - 20].GetComponent<WingmanAlly>().velocity;
        else
            parentVelocity = GameObject.Find("Wingman_" + playerIndex).GetComponent<Wingman>().velocity;

        GetComponent<Rigidbody>().velocity = parentVelocity + transform.forward * _speed;

        launched = true;
    }

    //Once launched, the hook keeps moving forward at its own speed
    private void Update() {

            if (launched) {
                GetComponent<Rigidbody>().velocity = transform.forward * _speed * (GameController.bulletSpeedReductionPct / 100f);
            }

        //Destroy if off screen
        if (!damageDealt && !Global.DetectIfObjectIsOnScreen(gameObject, 0)) {
            DealDamage();
        }
    }

    //When it hits an enemy, it stores the collider and applies the hook effect
    protected override void OnTriggerEnter(Collider c) {
        if (c.CompareTag("Enemy")) {
            col = c;
            DealDamage();
        }
    }

    public override void DealDamage() {
        base.DealDamage();

        //Add the slowdown effect to the bot, but only if they don't already have that effect
        if (col != null && !col.GetComponent<BaseAI>().isSlowed) {
            Debug.Log("Hooking");
            GameObject slowClone = ObjectPool.instance.GetObjectForType(explosion, false, transform.position, transform.rotation);
            slowClone.transform.SetParent(col.gameObject.transform);
            slowClone.transform.localPosition = Vector3.zero;
            col.GetComponent<BaseAI>().SlowDown();
        }

        foreach (GameObject ps in particlesToDisable) {
            ParticleSystem.EmissionModule pe = ps.GetComponent<ParticleSystem>().emission;
            pe.enabled = false;
        }

        foreach (MeshRenderer trail in meshComponent)
            trail.enabled = false;

        colliderComponent.enabled = false;
        col = null;
        StartCoroutine(PoolObj());
    }
}
