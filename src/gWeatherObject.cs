/*
 * At Start, reparents this object under the assigned player so that it moves with them.
 */
using UnityEngine;

public class gWeatherObject : MonoBehaviour
{
    public GameObject oPlayer;

    private void Start()
    {
        transform.parent = oPlayer.transform;
    }
}
