using UnityEngine;

/// <summary>
/// Anything that can be aimed at in the vehicle chase: the character, the enemy, ammo and dummy
/// targets. tGameObject is null once the target is gone.
/// </summary>
public interface ShootingTarget
{
	GameObject tGameObject { get; }

	VECharacterController.Lanes Lane { get; set; }

	BaseWeapon.TrajectoryType Trajectory { get; set; }

	void TargetOnDestroy();
}
