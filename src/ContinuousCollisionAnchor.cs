/*
 * Publishes one anchor as a static instance when makeStatic is set, re-registering it every frame,
 * and hands collisions reported to it to a character controller.
 */
using UnityEngine;

public class ContinuousCollisionAnchor : MonoBehaviour
{
	private static ContinuousCollisionAnchor instance;

	public VECharacterController colliderToCheck;
	public bool makeStatic;

	public static ContinuousCollisionAnchor Instance
	{
		get 
		{
			if(instance != null)
				return instance;
			return null;
		}
	}


	// Use this for initialization
	void Start ()
	{
		if (makeStatic)
			instance = this;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (makeStatic)
			instance = this;
	}

	void OnDestroy()
	{
		colliderToCheck = null;
		if (makeStatic)
			instance = null;
	}

	public void CollisionSuccess(Collider other)
	{
		// Runs the controller's trigger handler as though it had been hit directly.
		colliderToCheck.OnTriggerEnter(other);
	}
}
