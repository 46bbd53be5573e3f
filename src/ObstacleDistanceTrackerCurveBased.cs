using UnityEngine;

/// <summary>
/// Spacing shrinks from distanceForSpawn toward MinimumDistance as the enemy's lead falls compared
/// with the lead at Start.
/// </summary>
public class ObstacleDistanceTrackerCurveBased : ObstacleDistanceTracker
{
	protected enum CurveType
	{
		SIN2,
		SIN3,
		LINEAR,
		BINOMIAL
	}
	
	[HideInInspector]
	public float randomObstacleSpawnError;
	[SerializeField]
	protected CurveType obstacleSpawnCurve;
	protected float maxDistance,minDistance;
	protected float initialDistance;
	protected bool isPlaying = true;

	protected override void Start ()
	{
		initialPosition = transform.position;
		// Captured once. A lead of zero at Start makes the ratio in GetDistance divide by zero.
		initialDistance = enemyTransform.position.z - transform.position.z;
		
		randomizedDistance = GetDistance();

		AddListeners();
	}

	void OnDestroy()
	{
		RemoveListeners();
		enemyTransform = null;
		character = null;
	}
	
	// Update is called once per frame
	override protected void Update ()
	{
		float deltaDistance = transform.position.z - initialPosition.z;
		// Keep track of the distance. 
		// If the character reaches a certain point, change the enemy's position 
		// and spawn
		if (isPlaying && !character.ReachedTargetDistance && deltaDistance > randomizedDistance)
		{
			initialPosition.z += randomizedDistance;
			
			randomizedDistance = GetDistance();
			
			// Clamp instead of resampling, so no loop can hang here.
			if(randomizedDistance < MinimumDistance)
				randomizedDistance = MinimumDistance;
			
			if(VehicleEngineWorld.VEWinstance != null && GetComponent<VECharacterController>() != null && isAvoidable)
			{
				VehicleEngineWorld.VEWinstance.SpawnObstacle(enemyTransform,
				                                             GetComponent<VECharacterController>().GetCurrentLane());
			}
		}
	}

	/// <summary>
	/// Gets the distance to spawn.
	/// </summary>
	/// <returns>The distance.</returns>
	virtual protected float GetDistance()
	{
		// Minimum distance to spawn is the minimum distance for the player to avoid the collision. 
		// Look at isAvoidable to understand further
		minDistance = MinimumDistance;
		maxDistance = distanceForSpawn;
		
		// Get the delta distance left until the enemy is on top of the character
		float distanceRatio = (enemyTransform.position.z - transform.position.z)/initialDistance;
		
		switch(obstacleSpawnCurve)
		{
			case CurveType.SIN2:
				{
					// sin(π/2 + rπ/2) goes from 0 at r = 1 to 1 at r = 0. For example, with min 20
					// and max 100, this gives 100 at the start and 20 when caught.
					return maxDistance + (Mathf.Sin(1.57079f + distanceRatio*1.57079f))*(minDistance - maxDistance);
				}
			case CurveType.SIN3:
				{
					// For r in 0..1 this term is 0 or negative, so the result is always at least
					// maxDistance, not between min and max.
					return maxDistance + (Mathf.Sin(3.14f + distanceRatio*1.57079f))*(minDistance - maxDistance);
				}
			case CurveType.LINEAR:
				{
					return maxDistance + (1f - distanceRatio)*(minDistance - maxDistance);
				}
			case CurveType.BINOMIAL:
				{
					// Because (1 - r)² ≤ 1 - r, spacing stays near the maximum at first and tightens faster
					// than linear near the end.
					return maxDistance + ((1f - distanceRatio)*(1f - distanceRatio))*(minDistance - maxDistance);
				}
			default:
			{
					return distanceForSpawn;
				}
		}
	}

	protected void OnAppPaused()
	{
		isPlaying = false;
	}
	
	protected void OnAppResumed()
	{
		isPlaying = true;
	}
	
	protected void OnGameComplete()
	{
		// Removes only this component. Spawning stops while the object stays.
		Destroy(this);
	}

	protected void AddListeners()
	{
		if (VehicleEngineWorld.VEWinstance != null)
			VehicleEngineWorld.VEWinstance.OnGameComplete += OnGameComplete;
		
		if (MiniGamePause.Instance != null)
		{
			MiniGamePause.Instance.ApplicationPaused += OnAppPaused;
			MiniGamePause.Instance.ApplicationResumed += OnAppResumed;
		}
	}
	
	protected void RemoveListeners()
	{
		if (VehicleEngineWorld.VEWinstance != null)
			VehicleEngineWorld.VEWinstance.OnGameComplete -= OnGameComplete;
		
		if (MiniGamePause.Instance != null)
		{
			MiniGamePause.Instance.ApplicationPaused -= OnAppPaused;
			MiniGamePause.Instance.ApplicationResumed -= OnAppResumed;
		}
	}
}
