/*
 * Marker component whose bounds check always returns true.
 */
using UnityEngine;

public class EnemyMarker : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    public bool IsInBounds() {
        return true;
    }
}
