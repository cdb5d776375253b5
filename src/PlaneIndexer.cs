/*
 * Stores an index and a spawn GameObject for other scripts.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlaneIndexer : MonoBehaviour
{
    public int index;
    public GameObject planeSpawn;
}
