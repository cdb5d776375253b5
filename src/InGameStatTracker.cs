/*
 * Holds running totals of damage dealt, damage taken and enemies destroyed; Awake stores the
 * instance statically, so the last one to wake is the one callers reach.
 */
using UnityEngine;

public class InGameStatTracker : MonoBehaviour
{
    public float damageDealt = 0;
    public float damageTaken = 0;
    public float enemiesDestroyed = 0;

    public static InGameStatTracker i;
    public static InGameStatTracker Instance => i;
 
    public void Awake()
    {
        i = this;
    }
 

    public void AddDamageDealt(float dmg)
    {
        damageDealt += dmg;
    }

    public void AddDamageTaken(float dmg)
    {
        damageTaken += dmg;
    }

    public void AddEnemiesDestroyed()
    {
        // The kill count is a float that goes up by exactly one per call.
        enemiesDestroyed++;
    }

}
