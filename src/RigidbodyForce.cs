/*
 * Each physics step pushes the rigidbody along negative up: the parent's up as a mass-independent
 * acceleration, or world down as a force scaled by mass.
 */
using UnityEngine;

public class RigidbodyForce : MonoBehaviour
{
	public bool localSpace;
	public float forceValue = 2.0f;

	protected void FixedUpdate()
	{
		if (localSpace)
		{
			rigidbody.AddForce(-transform.parent.up * forceValue,ForceMode.Acceleration);
		}
		else
		{
			rigidbody.AddForce(-Vector3.up * forceValue,ForceMode.Force);
		}
	}
}
