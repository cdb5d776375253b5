/*
 * Holds drop chances per reward category in percent, each limited to -1 to 100 in the inspector.
 */
using UnityEngine;

public class DropComponent : MonoBehaviour
{
    [Range(-1f, 100f)]
    public float blueprintPct;
    [Range(-1f, 100f)]
    public float currencyPct;
    [Range(-1f, 100f)]
    public float skinsPct;
    [Range(-1f, 100f)]
    public float decalsPct;
    [Range(-1f, 100f)]
    public float useableItemsPct;
    [Range(-1f, 100f)]
    public float MinionGeneralDropPct;
}
