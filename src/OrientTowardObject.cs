/*
 * Each frame, rotates this object so its forward axis points away from target, using world forward
 * as the up hint.
 */
using UnityEngine;

public class OrientTowardObject : MonoBehaviour
{
	public Transform target;
	public Vector3 offset;
	Transform mTrans;
	
	void Start()
	{
		mTrans = transform;
	}
	
	void Update()
	{
		Quaternion lookRotation = Quaternion.LookRotation((mTrans.position - target.position),Vector3.forward);
		transform.rotation = lookRotation;
	}

}
