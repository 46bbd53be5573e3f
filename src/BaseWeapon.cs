using UnityEngine;

public class BaseWeapon : MonoBehaviour 
{
	//types of trajectories
	public enum TrajectoryType
	{
		STRAIGHT,
		PROJECTILE,
		STATIONARY
	}
	
}
