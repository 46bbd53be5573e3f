using System;
using UnityEngine;

[RequireComponent(typeof(VECharacterController))]
public class ObstacleDistanceTracker : MonoBehaviour
{
	public float distanceForSpawn;
	public Transform enemyTransform;
	public Character character;

	protected float randomizedDistance;
	protected Vector3 initialPosition;
	
	protected bool isAvoidable
	{
		get
		{
			float distFromEnemyToSpawn = enemyTransform.localPosition.z - ObstacleSpawner.Offset 
				- transform.parent.localPosition.z;

			// A spawn is allowed only if the gap left past the spawn offset is over 1.5 times the
			// distance needed to dodge.
			if (distFromEnemyToSpawn > MinimumDistance*1.5f)
				return true;
			else
				return false;
		}
	}

	protected float MinimumDistance
	{
		get
		{
			float swipeDuration = GetComponent<VECharacterController>().swipeDuration;
			float updatedAccleration = GetComponent<VECharacterController>().updatedAccleration;
			float velocity = GetComponent<VECharacterController>().character.GetSpeed();
			velocity *= 3*swipeDuration;
			swipeDuration *= swipeDuration;
			updatedAccleration *= swipeDuration;
			updatedAccleration /= 2;
			
			// Computes 2.5 × (a·t²/2 + 3·v·t), where t is swipeDuration. For example, with t =
			// 0.5, a = 4 and v = 10: 2.5 × (0.5 + 15) = 38.75.
			return 2.5f*(updatedAccleration + velocity); 
		}
	}

	// Use this for initialization
	protected virtual void Start ()
	{
		UnityEngine.Random.seed = System.DateTime.Now.Second;
		
		// Get the random distance to spawn, between MinimumDistance and distanceForSpawn, or
		// MinimumDistance if that is larger.
		float minDist = MinimumDistance;
		randomizedDistance = UnityEngine.Random.Range(minDist, Mathf.Max(distanceForSpawn, minDist));
		
		// Set the initial position of the object
		initialPosition = transform.position;
	}
	
	// Update is called once per frame
	virtual protected void Update ()
	{
		// Keep track of the distance. 
		// If the character reaches a certain point, change the enemy's position 
		// and spawn
		if(transform.position.z - initialPosition.z > randomizedDistance)
		{
			// Advancing by the interval instead of resetting to the current position keeps the
			// leftover distance from being lost.
			initialPosition.z += randomizedDistance;
			float minDist = MinimumDistance;
			randomizedDistance = UnityEngine.Random.Range(minDist, Mathf.Max(distanceForSpawn, minDist));
			
			if(VehicleEngineWorld.VEWinstance != null && GetComponent<VECharacterController>() != null && isAvoidable)
			{
				VehicleEngineWorld.VEWinstance.SpawnObstacle(enemyTransform,
				                                             GetComponent<VECharacterController>().GetCurrentLane());
			}
		}
	}

	void OnDestroy()
	{
		character = null;
		enemyTransform = null;

	}
}
