/*
 * Turns this object every frame so its forward axis faces TargetRotation.
 */
using UnityEngine;

public class RotationMatch : MonoBehaviour
{
	public Transform TargetRotation;

	void Update()
	{
		transform.LookAt(TargetRotation);
	}
}
