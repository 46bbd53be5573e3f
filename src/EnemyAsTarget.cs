/*
 * Acts as a fixed end target: on a hit by a characterammo-tagged object it plays its hit
 * animation, shows end effects, plays a sound, tells the reticule, and removes all player shots in
 * play.
 */
using UnityEngine;

public class EnemyAsTarget : MonoBehaviour, ShootingTarget
{
	public GameObject targetObject;
	public GameObject endParticleEffects;
	
	public SoundID_Path playerShotSuccess;
	public EndEnemyMarker reticule;

	public void TargetOnDestroy()
	{
		targetObject = null;
		endParticleEffects = null;
		playerShotSuccess = null;
	}

	public GameObject tGameObject
	{
		get { return targetObject; }
	}

	public VECharacterController.Lanes Lane
	{
		get { return VECharacterController.Lanes.MIDDLE;}
		// Lane and trajectory are fixed, so the setters ignore any value.
		set {}
	}
	public BaseWeapon.TrajectoryType Trajectory
	{
		get { return BaseWeapon.TrajectoryType.STRAIGHT;}
		set {}
	}

	void OnDestroy()
	{
		TargetOnDestroy ();
	}

	public void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "characterammo")
		{
			animation.CrossFade("Hit");
			endParticleEffects.SetActive(true);
			
			if(playerShotSuccess.soundID.Length > 0)
				ElletecAudioController.CreateSound(playerShotSuccess.soundID, "SFX", playerShotSuccess.GetSoundName(), null, null, false, 1f, true, null);
			
			reticule.GotHit();
			
			// Destroy the player's shots
			CharacterAmmo[] characterAmmo = FindObjectsOfType<CharacterAmmo>();
			
			// Each ammo's parent object is destroyed, so every CharacterAmmo needs a parent
			// transform.
			foreach(CharacterAmmo ammo in characterAmmo)
				Destroy ((ammo.transform.parent).gameObject);
		}
	}
}
