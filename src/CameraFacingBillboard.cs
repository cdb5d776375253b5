/*
 * Turns this object every frame to face the main camera, using a chosen axis rotated into camera
 * space as its up direction. reverseFace makes it face away from the camera instead.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
	public enum Axis
	{
		up,
		down,
		left,
		right,
		forward,
		back
	}

	private Camera referenceCamera;

	public bool reverseFace;

	public Axis axis;

	public Vector3 GetAxis(Axis refAxis)
	{
		// Any value not listed, including up, gives Vector3.up.
		return refAxis switch
		{
			Axis.down => Vector3.down, 
			Axis.forward => Vector3.forward, 
			Axis.back => Vector3.back, 
			Axis.left => Vector3.left, 
			Axis.right => Vector3.right, 
			_ => Vector3.up, 
		};
	}

	private void Awake()
	{
		if (!referenceCamera)
		{
			referenceCamera = Camera.main;
		}
	}

	private void Update()
	{
		// The look point lies along the camera's back direction, so the object's +Z points
		// opposite the camera's view. With reverseFace it points along the camera's forward.
		Vector3 lookPoint = base.transform.position + referenceCamera.transform.rotation * ((!reverseFace) ? Vector3.back : Vector3.forward);
		Vector3 refAxis = referenceCamera.transform.rotation * GetAxis(axis);
		base.transform.LookAt(lookPoint, refAxis);
	}
}
