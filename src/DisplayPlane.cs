/*
 * Spins this object one degree about its local Y axis on every physics step.
 */
using UnityEngine;

public class DisplayPlane : MonoBehaviour
{
	private void Start()
	{
	}

	private void FixedUpdate()
	{
		base.transform.Rotate(0f, 1f, 0f, Space.Self);
	}
}
