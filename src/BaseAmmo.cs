/*
 * Base behaviour for a fired projectile that can itself be targeted. It holds the projectile's
 * trajectory, speed, lane and current target, and reports itself as gone through tGameObject once
 * isDestroyed is set.
 */
using UnityEngine;

public class BaseAmmo : MonoBehaviour,ShootingTarget {

	public bool rotateObject;
	public bool randomizeVelocityAtStart;
	public bool randomizeVelocityAlways;
	public Vector3 rotationVelocity;
	
	protected bool isDestroyed =false;
	
	public virtual GameObject tGameObject
	{
		get
		{
			// Returns null once isDestroyed is set, which CharacterAmmo does in OnDestroy, so
			// holders can test for a destroyed projectile.
			if(!isDestroyed)
			{
				return gameObject;
			}
			else
			{
				return null;
			}
		}
	}
	
	public BaseWeapon.TrajectoryType trajectory;
	public float initialSpeed;
	public ShootingTarget target;
	
	protected VECharacterController.Lanes lane;
	
	public virtual VECharacterController.Lanes Lane
	{
		get
		{
			return lane;
		}
		set
		{
			lane = value;
		}
	}
	
	public virtual BaseWeapon.TrajectoryType Trajectory
	{
		get
		{
			return trajectory;
		}
		set
		{
			trajectory = value;
		}
	}
	
	//list removal
	public virtual void TargetOnDestroy()
	{
		TargetLocker.targetsForPlayer.Remove(this);
		target = null;
	}
	
	protected bool isInitialized = false;
	protected bool isPlaying = true;
	
	public virtual void Initialize()
	{
		isInitialized = true;
	}
	
}
