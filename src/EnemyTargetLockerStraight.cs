/*
 * Enemy variant that shoots straight instead of picking up and throwing. Fire reads the player's
 * lane and crossfades Shoot_Left, Shoot_Middle or Shoot_Right. ShootTrigger then spawns and
 * releases the projectile, and ShootFinished returns to Idle and restarts the base class's fire
 * timer.
 */
using UnityEngine;

public class EnemyTargetLockerStraight : EnemyTargetLocker {
	[SerializeField]
	private bool onCompleteStop = true;

	#region PerformShot	
	/// <summary>
	/// Unlike the base Fire, nothing is spawned here; the projectile appears only when ShootTrigger
	/// calls FireAmmo.
	/// </summary>
	public override void Fire(VECharacterController.Lanes targetlane) {
		GetTarget(targetLane);
		targetLane = targetObject.Lane;
		
		GetFiringQuad();
	}
		
	protected override void GetFiringQuad() {
		switch(targetObject.Lane) {
			case VECharacterController.Lanes.LEFT:
				animation.CrossFade("Shoot_Left");
				break;
			case VECharacterController.Lanes.MIDDLE:
				animation.CrossFade("Shoot_Middle");
				break;
			case VECharacterController.Lanes.RIGHT:
				animation.CrossFade("Shoot_Right");
				break;
		}
	}
	
	/// <summary>
	/// Spawns at objectToInstantiateAmmoAt, parents the projectile to the marker of the lane stored
	/// by Fire, and releases it. Clearing ammo afterwards leaves this locker holding no reference
	/// to a released projectile.
	/// </summary>
	protected override void FireAmmo() {
		ammo = ElletecHelper.InstantiatePrefabFromGameObject<Transform>(Ammo, objectToInstantiateAmmoAt);
		BaseAmmo baseAmmoScript = ammo.GetComponentInChildren<BaseAmmo>();
		baseAmmoScript.target = targetObject;
		baseAmmoScript.Lane = targetLane;
		
		switch(targetLane) {
			case VECharacterController.Lanes.LEFT:
				ammo.transform.parent = character.GetComponent<VECharacterController>().leftLaneMarker.transform;
				break;
			case VECharacterController.Lanes.MIDDLE:
				ammo.transform.parent = character.GetComponent<VECharacterController>().middleLaneMarker.transform;
				break;
			case VECharacterController.Lanes.RIGHT:
				ammo.transform.parent = character.GetComponent<VECharacterController>().rightLaneMarker.transform;
				break;
		}
		baseAmmoScript.Initialize();
		ammo = null;
	}

	protected virtual void ShootStarted() {
	}

	protected virtual void ShootTrigger() {
		FireAmmo();
	}

	/// <summary>
	/// Reopens the idle timer in the base Update, so the next shot comes fireTimeInterval seconds
	/// later.
	/// </summary>
	protected virtual void ShootFinished() {
		animation.CrossFade("Idle", 0.1f);
		isIdle = true;
		elapsedTime = 0;
	}

	protected override void OnAppPaused() {		
		animation.enabled = false;
		isPlaying = false;
	}
	
	protected override void OnAppResumed() {
		animation.enabled = true;
		isPlaying = true;
	}
	
	/// <summary>
	/// onCompleteStop decides whether the animation freezes on completion. With it off, the current
	/// clip keeps playing while the timer stays stopped.
	/// </summary>
	protected override void OnGameComplete() {
		isInitialized = false;
		isPlaying = false;
		if(onCompleteStop)
			animation.enabled = false;
	}
	#endregion

	#region EventListeners

	protected override void AddListeners() {
		if(VehicleEngineWorld.VEWinstance != null) {
			VehicleEngineWorld.VEWinstance.OnGameComplete += OnGameComplete;
		}
		if( MiniGamePause.Instance != null) {
			MiniGamePause.Instance.ApplicationPaused += OnAppPaused;
			MiniGamePause.Instance.ApplicationResumed += OnAppResumed;
		}
	}
	
	protected override void RemoveListeners() {
		if(VehicleEngineWorld.VEWinstance != null) {
			VehicleEngineWorld.VEWinstance.OnGameComplete -= OnGameComplete;
		}
		if(MiniGamePause.Instance != null) {
			MiniGamePause.Instance.ApplicationPaused -= OnAppPaused;
			MiniGamePause.Instance.ApplicationResumed -= OnAppResumed;
		}
	}
	#endregion
}
