/*
 * Moves a shot in a straight line from its parent's starting local position toward the local
 * origin of the parent's own parent space. Initialize plays a random shot sound, subscribes to the
 * pause and game-complete events, adds the shot to TargetLocker.targetsForPlayer and records the
 * starting offset. FixedUpdate then steps the parent toward the origin. When the next step would
 * cross to the far side, the shot keeps going in the same direction, leaves the shared list, and
 * destroys itself after more than 5 seconds. A trigger contact with an object tagged
 * "characterammo" or with the assigned target spawns an explosion effect and destroys the parent.
 * OnDestroy unsubscribes the events and removes the shot from the list.
 */
using UnityEngine;

public class FireAmmo : BaseAmmo {
	public string explodePartcileSystemPath;
	public SoundID_Path[] shootSounds;
	public SoundID_Path ammoHitSound;
	
	/// <summary>
	/// Holds the parent's local position at launch. SameQuadrant uses it as the reference
	/// direction.
	/// </summary>
	private Vector3 initialTransform;
	/// <summary>
	/// Destroy takes effect at the end of the frame, so this flag stops a second trigger in the
	/// same frame from spawning another effect.
	/// </summary>
	private bool isHit = false;
	
	private bool reached = false;
	/// <summary>
	/// Holds the unit vector from the origin to the shot at the step where it would have crossed.
	/// The shot keeps moving along its negative.
	/// </summary>
	private Vector3 speedPastTarget;
	
	private bool removed = false;
	/// <summary>
	/// Counts the seconds since the shot passed the origin; the parent is destroyed once this
	/// exceeds 5.
	/// </summary>
	private float destroyTime = 0;
	//+-----------------------------------------------------------------
	// Methods
	//------------------------------------------------------------------
	#region Methods
	
	//--------------------------------------------------------------------
	// BE METHODS
	//--------------------------------------------------------------------
	#region BE METHODS

	//--------------------------------------
	// Start
	//--------------------------------------
	private void Start () {
		
	}

	//--------------------------------------
	// FixedUpdate
	//--------------------------------------
	private void FixedUpdate () {
		// Both flags live in BaseAmmo. A pause clears isPlaying and OnGameComplete clears
		// isInitialized, and either one freezes the shot in place.
		if(isPlaying && isInitialized) {
			UpdateAmmo();
		}
	}	
	
	//----------------------------------------------------
	// OnTriggerEnter
	//----------------------------------------------------
	public void OnTriggerEnter(Collider other) {	
		if(isHit)
			return;
		
		// The player's ammo struck this shot. The hit sound plays only when its sound id is not
		// empty.
		if(other.gameObject.tag == "characterammo") {
			isHit = true;
			
			// The effect is parented under the parent of VECharacterController's transform, so it
			// outlives this shot's parent, which is destroyed next.
			ParticleSystemInitializer.CreatePartcileSystemAtWithParent(explodePartcileSystemPath, transform, VECharacterController.Instance.transform.parent.transform);	
			if(ammoHitSound.soundID.Length > 0) {
				ElletecAudioController.CreateSound(ammoHitSound.soundID, "SFX", ammoHitSound.GetSoundName());
			}
			
			// Destroying the parent also destroys this component, which runs OnDestroy.
			Destroy(transform.parent.gameObject);
		}
		else if(target != null) {
			// A target hit spawns the effect under the target's parent and plays no sound.
			if(other.gameObject == target.tGameObject) {
				isHit = true;
				ParticleSystemInitializer.CreatePartcileSystemAtWithParent(explodePartcileSystemPath, transform, target.tGameObject.transform.parent.transform);	
				Destroy(transform.parent.gameObject);
			}
		}
	}
	
	//------------------------------------------------------
	// OnDestroy
	//------------------------------------------------------
	private void OnDestroy() {
		isDestroyed = true;
		TargetOnDestroy();
		RemoveListeners();
		
		target = null;
		shootSounds = null;
		
		// List.Remove returns false and changes nothing if UpdateAmmo has already removed the
		// shot.
		TargetLocker.targetsForPlayer.Remove(this);
	}
		
	#endregion
	//--------------------------------------------------------------------
	// AMMO METHODS
	//--------------------------------------------------------------------
	#region AMMO METHODS
	//------------------------------------------------------
	// Initialize
	//------------------------------------------------------
	public override void Initialize() {	
		base.Initialize();
		
		// The integer Random.Range excludes its upper bound, so the index runs from 0 to Length-1.
		// shootSounds needs at least one entry, because with none, index 0 is out of range.
		int index = UnityEngine.Random.Range(0, shootSounds.Length);
		if(shootSounds[index].soundID.Length > 0) {
			ElletecAudioController.CreateSound(shootSounds[index].soundID, "SFX", shootSounds[index].GetSoundName());
		}

		AddListeners();
		
		TargetLocker.targetsForPlayer.Add(this);

		// Zeroes the parent's world rotation before the shot starts moving.
		transform.parent.eulerAngles = Vector3.zero;

		StoreInitialQuadrant();
	}

	// Store which quadrant the object is in when fired to
	// make sure it doesn't stop if it passes the character
	private void StoreInitialQuadrant () {
		initialTransform = transform.parent.localPosition;
	}

	//------------------------------------------------------
	// UpdateAmmo
	//------------------------------------------------------
	private void UpdateAmmo() {
		if(!reached) {
			// The candidate position is one step of initialSpeed*deltaTime toward the origin. For
			// example, a parent at (10,0,0) with speed 20 and a 0.02 step lands at (9.6,0,0).
			Vector3 tempVector = -transform.parent.localPosition.normalized * initialSpeed * Time.deltaTime;
			tempVector = transform.parent.localPosition + tempVector;

			// Once the candidate falls on the far side, the position is not moved on that step,
			// and the shot switches to the pass-through branch from then on.
			if(SameQuadrant(tempVector)) {
				transform.parent.localPosition = tempVector;
			}
			else {
				reached = true;
				speedPastTarget = transform.parent.localPosition.normalized;
			}
		}
		else {
			// The shot keeps its speed and leaves along the direction it arrived from, so it flies
			// past the origin instead of stopping there.
			Vector3 tempVector = -speedPastTarget * initialSpeed * Time.deltaTime;

			transform.parent.localPosition = transform.parent.localPosition + tempVector;

			destroyTime += Time.deltaTime;

			if(!removed) {
				// Runs only once, so the shot stops being offered to the player as soon as it has
				// passed.
				TargetLocker.targetsForPlayer.Remove(this);
				removed = true;
			}

			if(destroyTime > 5) {
				Destroy(transform.parent.gameObject);
			}
		}	
	}

	// Returns if the transform sent in is in the same quadrant as the intial transform
	private bool SameQuadrant (Vector3 temp) {

		// A non-negative dot product means the candidate lies within 90 degrees of the launch
		// offset. For example, with initial (10,0,0) the candidate (-0.2,0,0) gives -2, which
		// returns false.
		if(Vector3.Dot(temp, initialTransform) >= 0)
			return true;

		return false;
	}
	#endregion
	//----------------------------------------------------
	// LISTENERS
	//----------------------------------------------------
	#region LISTENERS
	//----------------------------------------------------
	// OnAppPaused
	//----------------------------------------------------
	protected void OnAppPaused() {
		isPlaying = false;
	}

	//----------------------------------------------------
	// OnAppResumed
	//----------------------------------------------------
	protected void OnAppResumed() {
		isPlaying = true;
	}

	//----------------------------------------------------
	// OnGameComplete
	//----------------------------------------------------
	protected void OnGameComplete () {
		// Movement stops because isInitialized is cleared. The subscriptions stay in place until
		// OnDestroy.
		isInitialized = false;
		isPlaying = true;
	}

	//----------------------------------------------------
	// AddListeners
	//----------------------------------------------------
	protected void AddListeners() {
		// Each subscription is made only if its singleton exists when Initialize runs.
		if(VehicleEngineWorld.VEWinstance != null) {
			VehicleEngineWorld.VEWinstance.OnGameComplete += OnGameComplete;
		}
		
		if(MiniGamePause.Instance != null) {
			MiniGamePause.Instance.ApplicationPaused += OnAppPaused;
			MiniGamePause.Instance.ApplicationResumed += OnAppResumed;
		}
	}

	//----------------------------------------------------
	// RemoveListeners
	//----------------------------------------------------
	protected void RemoveListeners() {
		// Removing a handler that was never added leaves the event unchanged, so this is harmless
		// after a partial AddListeners.
		if(VehicleEngineWorld.VEWinstance != null) {
			VehicleEngineWorld.VEWinstance.OnGameComplete -= OnGameComplete;
		}
		
		if(MiniGamePause.Instance != null) {
			MiniGamePause.Instance.ApplicationPaused -= OnAppPaused;
			MiniGamePause.Instance.ApplicationResumed -= OnAppResumed;
		}
	}
	#endregion
	
	#endregion
}
