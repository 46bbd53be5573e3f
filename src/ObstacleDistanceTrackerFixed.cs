using UnityEngine;

/// <summary>
/// Uses a constant distanceForSpawn interval and skips the MinimumDistance clamp.
/// </summary>
public class ObstacleDistanceTrackerFixed : ObstacleDistanceTrackerCurveBased
{
	override protected void Update ()
	{
		// Keep track of the distance. 
		// If the character reaches a certain point, change the enemy's position 
		// and spawn
		if (isPlaying && !character.ReachedTargetDistance)
		{
			if (transform.position.z - initialPosition.z > randomizedDistance)
			{
				initialPosition.z += randomizedDistance;
				
				randomizedDistance = distanceForSpawn;
				
				if(VehicleEngineWorld.VEWinstance != null && GetComponent<VECharacterController>() != null && isAvoidable)
				{
					VehicleEngineWorld.VEWinstance.SpawnObstacle(enemyTransform,
					                                             GetComponent<VECharacterController>().GetCurrentLane());
				}
			}
		}
	}
	
	/// <summary>
	/// Gets the distance.
	/// </summary>
	/// <returns>The distance.</returns>
	override protected float GetDistance()
	{
		return distanceForSpawn;
	}
}
