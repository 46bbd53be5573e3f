/*
 * Runs an enemy that throws projectiles at the player. While idle and initialized, Update counts
 * time and after fireTimeInterval seconds calls Fire. Fire targets the player's
 * VECharacterController, spawns the projectile at objectToInstantiateAmmoAt, and plays PickUp
 * while storing the throw animation for the player's lane. The private callbacks then carry the
 * throw on: PickUpEnded plays the throw and ProjectileThrowStarted moves the projectile to
 * intermediateParent. ProjectileThrow releases it along the target lane's marker, and
 * ProjectileThrowFinished returns to Idle and restarts the timer. Firing stops once the character
 * reaches target distance, and pause or completion freeze the animation.
 */
using UnityEngine;

public class EnemyTargetLocker : TargetLocker {

	public GameObject character;
	public GameObject intermediateParent;

	[HideInInspector]
	public bool isInitialized;
	public float fireTimeInterval;
	public Character characterObject;
	public EndEnemyMarker reticule;

	protected VECharacterController.Lanes targetLane;
	protected Transform ammo;

	protected float elapsedTime;

	protected bool isIdle = true;

	protected bool isPlaying = true;
	protected string animationToPlay = string.Empty;

	[SerializeField]
	private bool escapePresent;
	public GameObject supportingCharacter;
	
	#region Initialize
	private void Awake () {
		isInitialized = false;
    }

	/// <summary>
	/// Empties the inherited targetsForPlayer list and subscribes to pause and completion events.
	/// </summary>
	protected virtual void Start() {
		targetsForPlayer.Clear();
		AddListeners();
	}
	
	protected virtual void OnDestroy() {
		RemoveListeners();
		character = null;
		intermediateParent = null;
		characterObject = null;
		ammo = null;
		objectToInstantiateAmmoAt = null;
		Ammo = null;
		targetObject = null;
		targetsForPlayer.Clear();
	}
	#endregion

	protected virtual void Update() {


		// isIdle stays false from Fire until ProjectileThrowFinished, so one throw runs per cycle.
		// With fireTimeInterval 3, a throw starts just over 3 seconds after the last one finished.
		if(isInitialized && isPlaying && isIdle) {
			if(!characterObject.ReachedTargetDistance) {				// Not been fired already
				elapsedTime += Time.deltaTime;
				if(elapsedTime > fireTimeInterval) {
					isIdle = false;
					Fire(VECharacterController.Lanes.MIDDLE);
				}
			}
		}

		// Sets up the reticule once after the cutscene ends; nulling it prevents repeats.
		if(characterObject.CutSceneEnded && reticule != null) {
			reticule.SetUpReticule();
			reticule = null;
		}

	}
	
	public void Initialize() {
		isInitialized = true;
		animation.Play("Idle");
	}
	
	#region PerformShot
	/// <summary>
	/// The lane argument is not used. GetTarget always aims at the player, and targetLane is copied
	/// from the player's lane at this moment, so the throw goes where the player was when it began.
	/// </summary>
	public override void Fire(VECharacterController.Lanes targetlane) {
		GetTarget(targetLane);
		targetLane = targetObject.Lane;
		
		CreateBoxToPickUp();
		GetFiringQuad();
	}
	
	protected override GameObject GetTarget(VECharacterController.Lanes targetLane) {
		targetObject = character.GetComponent<VECharacterController>();

		return targetObject.tGameObject;
	}
	
	protected override void GetFiringQuad() {
		switch(targetObject.Lane) {
			case VECharacterController.Lanes.LEFT:
				animation.CrossFade("PickUp", 0.1f);
				animationToPlay = "Throw_Left";
				break;
			case VECharacterController.Lanes.MIDDLE:
				animation.CrossFade("PickUp", 0.1f);
				animationToPlay = "Throw_Middle";
				break;
			case VECharacterController.Lanes.RIGHT:
				animation.CrossFade("PickUp", 0.1f);
				animationToPlay = "Throw_Right";
				break;
		}
	}
	
	private void CreateBoxToPickUp() {
		ammo = ElletecHelper.InstantiatePrefabFromGameObject<Transform>(Ammo, objectToInstantiateAmmoAt);
	}
	
	/// <summary>
	/// Releases the projectile made in CreateBoxToPickUp. It is parented to the marker of the lane
	/// stored by Fire, not the player's current lane, and then initialized.
	/// </summary>
	protected override void FireAmmo() {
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
	}
	#endregion


	#region AnimationFunctions
	private void PickUpStarted() {
		// Do nothing
	}
	
	private void PickUpEnded() {
		animation.CrossFade(animationToPlay, 0.1f);

	}

	private void ProjectileThrowStarted() {
		ammo.transform.parent = intermediateParent.transform;
	}
	
	private void ProjectileThrow() {
		FireAmmo();
	}
	
	private void ProjectileThrowFinished() {
		animation.CrossFade("Idle", 0.1f);
		isIdle = true;
		elapsedTime = 0;
	}

	private void IdleFinished() {
		// Do nothing
	}

	protected virtual void HitStarted() {
		
	}

	/// <summary>
	/// Reports completion with true and, when escapePresent is set in the inspector, places the
	/// wall.
	/// </summary>
	protected virtual void HitEnded() {
		VehicleEngineWorld.VEWinstance.Completed(true);
		if(escapePresent)
		{
			VehicleEngineWorld.VEWinstance.PlaceWall();			
		}
	}

	protected virtual void HitEndedFinal() {
		animation.CrossFade("Escape");
		supportingCharacter.animation.CrossFade("escape");
		
		// Looks up the scene object named Wall, starts its Animator and particles, then stops the
		// vehicle controller.
		GameObject wallOfAmmo = GameObject.Find("Wall");
		wallOfAmmo.GetComponentInChildren<Animator>().enabled = true;
		wallOfAmmo.GetComponent<ParticleSystemInitializer>().CreateParticleSystem();
		
		VehicleEngineWorld.VEWinstance.StopController();
	}
	
	/// <summary>
	/// Returns the world position reached by moving distance units from the parent's position along
	/// the grandparent's local forward axis, using a temporary object that is then destroyed. With
	/// distance 5 and an unscaled, unrotated grandparent, the result is the parent's position plus
	/// (0, 0, 5).
	/// </summary>
	public Vector3 GetPositionAfterHitAnimation(float distance) {
		GameObject dummy = new GameObject("Temp");
		dummy.transform.parent = transform.parent.parent;
		dummy.transform.position = transform.parent.position;
		dummy.transform.localPosition += Vector3.forward * distance;
		Vector3 position = dummy.transform.position;
		Destroy(dummy);
		return position;
	}
	#endregion

	#region Game Element Events
	/// <summary>
	/// Disabling the Animation component freezes the clip, and isPlaying stops the fire timer in
	/// Update.
	/// </summary>
	protected virtual void OnAppPaused() {		
		animation.enabled = false;
		isPlaying = false;
	}
	
	protected virtual void OnAppResumed() {
		animation.enabled = true;
		isPlaying = true;
	}
	
	/// <summary>
	/// Halts the timer and the animation; the event subscriptions stay until OnDestroy.
	/// </summary>
	protected virtual void OnGameComplete() {
		isInitialized = false;
		isPlaying = false;

		animation.enabled = false;
	}
	#endregion

	#region EventListeners
	protected virtual void AddListeners() {
		if(VehicleEngineWorld.VEWinstance != null) {
			VehicleEngineWorld.VEWinstance.OnGameComplete += OnGameComplete;
		}
		if( MiniGamePause.Instance != null) {
			MiniGamePause.Instance.ApplicationPaused += OnAppPaused;
			MiniGamePause.Instance.ApplicationResumed += OnAppResumed;
		}
	}
	
	protected virtual void RemoveListeners() {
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
