/*
 * Drives the player character's shooting: Fire picks a target, GetFiringQuad starts a shoot
 * animation chosen from where the target sits, and FireAnimationTrigger later spawns the
 * projectile through FireAmmo. A heat gauge in fillAmount gates shots: each projectile spends one
 * step, and Update refills the gauge over cooldownTime and reports it to Overheat.instance. Before
 * the enemy cutscene, the target is the nearest entry of targetsForPlayer in the chosen lane.
 * After the cutscene, the middle lane aims at enemy, and any shot without a target goes at a dummy
 * spawned from Resources. Initialize must be called before Fire or Update does anything, and pause
 * and game-complete events switch shooting off.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterTargetLocker : TargetLocker {

	public Character character;
    public EnemyAsTarget enemy;
	public CharacterAnimationSystem characterAnimation;
	public float cooldownTime;
	public string pathDummyAmmo;
	public SoundID_Path outOfAmmo;
	/// <summary>
	/// Number of shots a full gauge holds; Start turns it into step. With 0, step becomes infinite
	/// and every Fire is refused.
	/// </summary>
	public int overheatSteps = 4;
	
	protected bool isInitialized;
	/// <summary>
	/// Heat cost of one shot as a fraction of the gauge, set in Start. For example, overheatSteps 4
	/// gives 0.25, so a full gauge of 1 allows four shots and Fire refuses the fifth.
	/// </summary>
	protected float step;

	protected bool isPlaying = true;


	/// <summary>
	/// Spent by FireAmmo and refilled by Update.
	/// </summary>
	protected float fillAmount = 1;				// 0 - 1 Format : 1  = Not Heated at all

	#region Initialization
	/// <summary>
	/// Unsubscribes from the pause and completion events, drops references and empties the
	/// inherited targetsForPlayer list.
	/// </summary>
	protected virtual void OnDestroy() {
		RemoveListeners();
		character = null;
        enemy = null;
		characterAnimation = null;

		objectToInstantiateAmmoAt = null;
		Ammo = null;
		targetObject = null;
		targetsForPlayer.Clear();
	}

	private void Awake() {
		isInitialized = false;
		fillAmount = 1;
	}

	private void Start() {
		AddListeners();
		step = 1f / overheatSteps;
	}

	private void Update() {
		if(isPlaying && isInitialized) {
            if(Overheat.instance != null) {
			    // Refills at 1/cooldownTime per second, then clamps to 0..1. With cooldownTime 2
			    // the gauge gains 0.5 per second, so one 0.25 step returns in half a second. The
			    // refill only happens while Overheat.instance exists.
			    fillAmount += Time.deltaTime / cooldownTime;
			    fillAmount = fillAmount < 1 ? fillAmount : 1;
			    fillAmount = fillAmount >= 0 ? fillAmount : 0;
			    Overheat.instance.UpdateFill(fillAmount, step);
            }
		}
	}
	
	public void Initialize() {
		isInitialized = true;
	}
	#endregion

	/// <summary>
	/// Returns without firing when paused or not initialized. With less than one step of heat left,
	/// it plays the outOfAmmo sound (if one is set) and fires nothing.
	/// </summary>
	public override void Fire(VECharacterController.Lanes targetLane) {
		// Check if the player is capable of issuing fire.
		if(!isPlaying || !isInitialized) return;

		// firing, but no bullets remaining..
		if(fillAmount < step) {
			if(outOfAmmo.soundID.Length > 0) {
				ElletecAudioController.CreateSound(outOfAmmo.soundID, "SFX", outOfAmmo.GetSoundName());
			}
			// Not fired
			return;
		}

        // Shots go at the enemy once the cutscene has both started and ended and the character has
        // reached target distance. They go at obstacles before the cutscene (both flags false), or
        // after it when the distance isn't reached (both flags true). While the cutscene runs,
        // started but not ended, Fire does nothing.
        if (character.ReachedTargetDistance && character.CutSceneStarted && character.CutSceneEnded)
        {
            FireAtEnemy(targetLane);
        }
        else if (character.CutSceneStarted == character.CutSceneEnded)
        {
            FireAtObstacles(targetLane);
        }
	}

	private void FireAtObstacles(VECharacterController.Lanes targetLane) {
		// GetTarget also stores the nearest lane target in targetObject, which the lane check,
		// GetTargetDistance and GetFiringQuad below rely on.
		GameObject targetGameObject = GetTarget(targetLane);
		
		if(targetGameObject == null) {
			FireEmpty();
			return;
		}
		// A target in a lane other than the character's current lane is not shot at.
		if(targetObject.Lane != GetLane()) {
			Debug.LogError ("targetGameObject was null");
			return;
		}
		targetDistance = GetTargetDistance();
		GetFiringQuad();
	}

	private void FireAtEnemy(VECharacterController.Lanes targetLane) {
		// Only the middle lane can aim at the enemy; side lanes shoot at a dummy instead.
		if(targetLane == VECharacterController.Lanes.MIDDLE) {
			targetObject = enemy;
			targetDistance = GetTargetDistance();
			GetFiringQuad();
		}
		else
			FireEmpty();
	}

	private void FireEmpty() {
		// Spawns the dummy prefab found at pathDummyAmmo, moves it under this object's parent and
		// makes its DummyTarget the current target. The shot animation and projectile still get
		// something to aim at.
		Transform dummyTarget = ElletecHelper.InstantiatePrefabFromResources<Transform>(pathDummyAmmo, gameObject);
		dummyTarget.parent = transform.parent;
		targetObject = dummyTarget.GetComponentInChildren<DummyTarget>() as ShootingTarget;
		targetDistance = GetTargetDistance();
		GetFiringQuad();
	}
	

	#region Play Animation
	private VECharacterController.Lanes GetLane() {
		return GetComponent<VECharacterController>().GetCurrentLane();
	}
	
	private List<ShootingTarget> GetTargets(VECharacterController.Lanes lane) {
		List<ShootingTarget> list = new List<ShootingTarget>();
		foreach(ShootingTarget target in targetsForPlayer) {
			if(target.Lane == lane) {
				list.Add(target);
			}
		}
		return list;
	}
	
	protected override GameObject GetTarget(VECharacterController.Lanes targetLane) {
		List<ShootingTarget> targets = GetTargets(targetLane);
		if(targets.Count == 0)
			return null;
		
		// Linear search for the nearest target. The strict comparison keeps the earlier entry on
		// ties, and the temporary list is cleared once the nearest is found.
		ShootingTarget closestTarget = targets[0];
		float shortestDistance = GetTargetDistance(closestTarget);
		foreach(ShootingTarget target in targets) {
			float distance = GetTargetDistance(target);
			if(distance < shortestDistance) {
				shortestDistance = distance;
				closestTarget = target;
			}
		}
		targets.Clear();
		targetObject = closestTarget;
		return closestTarget.tGameObject;
	}
	
	/// <summary>
	/// Chooses and starts a shoot animation but spawns nothing. FireAmmo runs later from
	/// FireAnimationTrigger, so heat is spent at that point, not in Fire.
	/// </summary>
	protected override void GetFiringQuad() {
		// The temporary object starts at this object's position and is then reparented to the
		// target. Unity keeps its world position, so its localPosition becomes this object's
		// offset in the target's local space. The absolute y offset divided by targetDistance is
		// the projected height: y 3 at distance 4 gives 0.75.
		GameObject dummyGameObject = new GameObject();
		dummyGameObject.transform.parent = transform;
		dummyGameObject.transform.localPosition = Vector3.zero;
		dummyGameObject.transform.parent = targetObject.tGameObject.transform;
		float targetProjectedHeight = Mathf.Abs(dummyGameObject.transform.localPosition.y / targetDistance);
		Destroy(dummyGameObject);
		
		float horizontalDiff = GetHorizontalDiff();
		switch(GetComponent<VECharacterController>().GetCurrentLane()) {
			case VECharacterController.Lanes.LEFT:
				float distanceOffset = GetComponent<VECharacterController>().leftOffset;
				if(horizontalDiff > distanceOffset) {
					// A height of 0.75 exceeds sin 45° (about 0.707), so the high animation plays;
					// 0.6 would pick the low one. When the horizontal gap exceeds the lane offset,
					// the left lane uses the right-facing animation and the right lane the
					// left-facing one.
					if(targetProjectedHeight > Mathf.Sin(45 * Mathf.PI / 180)) {
						characterAnimation.StartAnimation("high_right_shoot", CharacterAnimationStates.SHOOTBEFOREFIRE, true);
					}
					else {
						characterAnimation.StartAnimation("low_right_shoot", CharacterAnimationStates.SHOOTBEFOREFIRE, true);
					}
				}
				else {
					if(targetProjectedHeight > Mathf.Sin(45 * Mathf.PI / 180)){
						characterAnimation.StartAnimation("high_mid_shoot", CharacterAnimationStates.SHOOTBEFOREFIRE, true);
					}
					else {
						characterAnimation.StartAnimation("low_mid_shoot", CharacterAnimationStates.SHOOTBEFOREFIRE, true);
					}
				}
				break;
			case VECharacterController.Lanes.RIGHT:
				distanceOffset = GetComponent<VECharacterController>().leftOffset;
				if(horizontalDiff > distanceOffset) {
					if(targetProjectedHeight > Mathf.Sin(45 * Mathf.PI / 180)) {
						characterAnimation.StartAnimation("high_left_shoot", CharacterAnimationStates.SHOOTBEFOREFIRE, true);
					}
					else {
						characterAnimation.StartAnimation("low_left_shoot", CharacterAnimationStates.SHOOTBEFOREFIRE, true);
					}
				}
				else {
					if(targetProjectedHeight > Mathf.Sin(45 * Mathf.PI / 180)){
						characterAnimation.StartAnimation("high_mid_shoot", CharacterAnimationStates.SHOOTBEFOREFIRE, true);
					}
					else {
						characterAnimation.StartAnimation("low_mid_shoot", CharacterAnimationStates.SHOOTBEFOREFIRE, true);
					}
				}
				break;
			case VECharacterController.Lanes.MIDDLE:
				if(targetProjectedHeight > Mathf.Sin(45 * Mathf.PI / 180)){
					characterAnimation.StartAnimation("high_mid_shoot", CharacterAnimationStates.SHOOTBEFOREFIRE, true);
				}
				else {
					characterAnimation.StartAnimation("low_mid_shoot", CharacterAnimationStates.SHOOTBEFOREFIRE, true);
				}
				break;
		}
	}
	
	/// <summary>
	/// If the target vanished between Fire and the trigger (reference null or its GameObject
	/// destroyed), a fresh dummy is spawned so the projectile still has a target.
	/// </summary>
	protected override void FireAmmo() {
		if(targetObject == null || targetObject.tGameObject == null) {
			Transform dummyTarget = ElletecHelper.InstantiatePrefabFromResources<Transform>(pathDummyAmmo, gameObject);
			dummyTarget.parent = transform.parent;
			targetObject = dummyTarget.GetComponentInChildren<DummyTarget>() as ShootingTarget;
			targetDistance = GetTargetDistance();
		}
		Transform baseAmmoGameObject = ElletecHelper.InstantiatePrefabFromGameObject<Transform>(Ammo, objectToInstantiateAmmoAt);
		BaseAmmo baseAmmoScript = baseAmmoGameObject.GetComponentInChildren<BaseAmmo>();
		
		baseAmmoScript.target = targetObject;
		// Projectiles aimed at enemy ammo or at a dummy become siblings of the target. Others are
		// parented to the target itself and so move with it.
		if(targetObject.tGameObject.tag == "EnemyAmmo") {
			baseAmmoGameObject.transform.parent = targetObject.tGameObject.transform.parent;
		}
		else if(targetObject.tGameObject.tag == "dummytargettag") {
			baseAmmoGameObject.transform.parent = targetObject.tGameObject.transform.parent;
			// The retag lets DummyTarget.OnTriggerEnter recognise this projectile and destroy the
			// dummy.
			baseAmmoScript.tag = "CharacterDummyAmmoTag";
		}
		else {
			baseAmmoGameObject.transform.parent = targetObject.tGameObject.transform;
		}
		// The particle effect is moved under the spawn point instead of travelling with the
		// projectile.
		baseAmmoGameObject.GetComponentInChildren<CharacterAmmo>().particleSystemObject.parent = objectToInstantiateAmmoAt.transform;
		baseAmmoScript.Initialize();
		// Spends one step of heat per projectile.
		fillAmount -= step;
	}
	#endregion
	
	#region AnimationFunctions
	private void FireAnimationStarted() {
		// Do nothing
	}
	
	private void FireAnimationEnded() {
		// Idle animation already playing
		// Do nothing
	}
	
	/// <summary>
	/// Moves the animator to the after-fire state, then spawns the projectile.
	/// </summary>
	private void FireAnimationTrigger() {
		characterAnimation.SetState(CharacterAnimationStates.SHOOTAFTERFIRE);
		FireAmmo();
	}
	#endregion

	#region Game Element Events
	protected void OnAppPaused() {		
		isPlaying = false;
	}
	
	protected void OnAppResumed() {
		isPlaying = true;
	}
	
	/// <summary>
	/// Stops both the Update refill and Fire, and unsubscribes so the events no longer reach this
	/// object.
	/// </summary>
	protected void OnGameComplete() {
		isInitialized = false;
		isPlaying = false;
		RemoveListeners();
	}
	#endregion

	#region EventListeners

	protected void AddListeners() {
		if(VehicleEngineWorld.VEWinstance != null) {
			VehicleEngineWorld.VEWinstance.OnGameComplete += OnGameComplete;
		}
		if( MiniGamePause.Instance != null) {
			MiniGamePause.Instance.ApplicationPaused += OnAppPaused;
			MiniGamePause.Instance.ApplicationResumed += OnAppResumed;
		}
	}
	
	protected void RemoveListeners() {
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
