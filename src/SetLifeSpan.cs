/*
 * Destroys the assigned object, or its own GameObject when none is set, timer seconds after Start.
 */
using UnityEngine;

public class SetLifeSpan : MonoBehaviour
{
    public Object obj;
    public float timer;

    private void Start()
    {
        if (obj == null)
            obj = gameObject;

        Destroy(obj, timer);
    }
}
