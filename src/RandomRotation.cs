/*
 * Spins the object around a random axis, picked in Start, at rotationSpeed degrees per second.
 */
using UnityEngine;

public class RandomRotation : MonoBehaviour
{
	public float rotationSpeed;
	[SerializeField] private Vector3 rotationVelocity;

	void Start () 
	{
		rotationVelocity = Random.onUnitSphere * rotationSpeed;
	}
	
	void FixedUpdate () 
	{
		transform.Rotate(rotationVelocity * Time.deltaTime);
	}
}
