/*
 * Whenever enabled, moves its object to last sibling, drawing it above siblings.
 */
using UnityEngine;

public class MoveToFront : MonoBehaviour
{
    void OnEnable()
    {
        transform.SetAsLastSibling();
    }
}
