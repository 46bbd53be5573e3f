/*
 * Enemy variant that charges two tornadoes before each shot. Update advances elapsedTime while
 * idle or charging. Past half of fireTimeInterval, FireAmmo creates the tornado projectile at the
 * two points in objectsToInstatiateTornadosAt. Past the full interval, Fire aims it along the
 * player's lane and starts the shoot animation. ShootStarted initializes the tornado, ShootTrigger
 * launches the combined tornado, and ShootFinished then resets both flags and the timer. If the
 * character reaches target distance before a shot starts, a charging tornado is faded and dropped.
 */
using System;
using UnityEngine;

public class EnemyTargetLockerTornado : EnemyTargetLockerStraight {

	public Transform[] objectsToInstatiateTornadosAt;

	[HideInInspector]
	public float timeToStartTornadoes;

	private bool shotStarted;
	private bool isCharging = true;

	#region Initialization
	protected override void OnDestroy() {
		base.OnDestroy();
		objectsToInstatiateTornadosAt = null;
	}

	protected override void Start() {
		base.Start();
		// With fireTimeInterval 4, the tornadoes appear once elapsedTime passes 2 and are fired
		// once it passes 4.
		timeToStartTornadoes = fireTimeInterval / 2;
	}
	#endregion
	
	protected virtual void Update() {
		if(isInitialized && isPlaying) {
			// Charge up only when Target Object is still available. Character will not react otherwise.
			if(isIdle || isCharging) {
				if(!characterObject.ReachedTargetDistance) {
					elapsedTime += Time.deltaTime;
					if(isCharging && elapsedTime > timeToStartTornadoes) {
						isCharging = false;
						FireAmmo();
					}
					if(isIdle && elapsedTime > fireTimeInterval) {
						isIdle = false;
						Fire(VECharacterController.Lanes.MIDDLE);
					}
				}
			}			
			
			// Handling the Tornado that is still charging
			if(characterObject.ReachedTargetDistance && !shotStarted && ammo != null) {
				// shotStarted keeps a tornado already in its shoot animation from being faded, and
				// clearing ammo stops this block from repeating every frame.
				BaseAmmo baseAmmoScript = ammo.GetComponentInChildren<BaseAmmo>();
				// Fades only when the projectile really is a TornadoAmmo.
				if((baseAmmoScript as TornadoAmmo) is TornadoAmmo) {
					TornadoAmmo tornadoAmmoScript = (baseAmmoScript as TornadoAmmo);
					tornadoAmmoScript.FadeTornadoes();
				}
				ammo = null;
			}
			
			if(characterObject.CutSceneEnded && reticule != null) {
				reticule.SetUpReticule();
				reticule = null;
			}
		}
	}

	#region PerformShot
	public override void Fire(VECharacterController.Lanes targetlane) {
		GetTarget(targetLane);
		targetLane = targetObject.Lane;
		
		// Requires the ammo created by this cycle's charging FireAmmo, which Update triggers at
		// half the interval; the projectile is aimed here, not spawned.
		BaseAmmo baseAmmoScript = ammo.GetComponentInChildren<BaseAmmo>();
		baseAmmoScript.target = targetObject as ShootingTarget;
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
				
		GetFiringQuad();
	}
	
	protected override void FireAmmo() {
		GetTarget(targetLane);
		targetLane = targetObject.Lane;
		ammo = ElletecHelper.InstantiatePrefabFromGameObject<Transform>(Ammo, objectToInstantiateAmmoAt);
		BaseAmmo baseAmmoScript = ammo.GetComponentInChildren<BaseAmmo>();
		// Unity's object test passes only for a live TornadoAmmo. Only the first two spawn points
		// are read, so the array needs at least two entries.
		if(baseAmmoScript as TornadoAmmo) {
			TornadoAmmo tornadoAmmoScript = baseAmmoScript as TornadoAmmo;
			tornadoAmmoScript.objectsToInstantiateAt = new Transform[2];
			tornadoAmmoScript.objectsToInstantiateAt[0] = objectsToInstatiateTornadosAt[0];
			tornadoAmmoScript.objectsToInstantiateAt[1] = objectsToInstatiateTornadosAt[1];
			tornadoAmmoScript.CreateTornados();
		}
	}
	
	protected override void ShootStarted() {
		shotStarted = true;
		// With no charged projectile, for example after Update faded and dropped it, there is
		// nothing to shoot and the cycle resets at once.
		if(ammo == null)
		{
			ShootFinished();
			// Only in special cases, like when player is not speeding towards the enemye
			return;
		}
		BaseAmmo baseAmmoScript = ammo.GetComponentInChildren<BaseAmmo>();
		TornadoAmmo tornadoAmmoScript = baseAmmoScript as TornadoAmmo;
		tornadoAmmoScript.Initialize();
	}
	
	protected override void ShootTrigger() {
		BaseAmmo baseAmmoScript = ammo.GetComponentInChildren<BaseAmmo>();
		TornadoAmmo tornadoAmmoScript = baseAmmoScript as TornadoAmmo;
		tornadoAmmoScript.LaunchCombinedTornado();
		// Dropping the reference after launch leaves Update's fade step nothing to act on.
		ammo = null;
	}
	
	/// <summary>
	/// isCharging is set again so the next cycle creates new tornadoes at half the interval.
	/// </summary>
	protected virtual void ShootFinished() {
		shotStarted = false;
		animation.CrossFade("Idle", 0.1f);
		isIdle = true;
		isCharging = true;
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
	/// Unlike the straight variant, always freezes the animation regardless of onCompleteStop.
	/// </summary>
	protected override void OnGameComplete() {
		isInitialized = false;
		isPlaying = false;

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
