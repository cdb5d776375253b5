/*
 * Keeps a single PlaneDefaults across scene loads, destroying later copies; its array holds the
 * base stats that PlaneCollection scales.
 */
using UnityEngine;

public class PlaneDefaults : MonoBehaviour {

    public static PlaneDefaults i;

    public PlaneStats[] defaultPlaneStats = new PlaneStats[20];

    void Awake()
    {
        if (!i)
        {
            i = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
