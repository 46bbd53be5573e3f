/*
 * Runs a two-stage tornado shot. CreateTornados spawns two individual tornadoes at the points in
 * objectsToInstantiateAt and two hidden combined tornadoes, all under this shot's parent.
 * Initialize needs CreateTornados to have run first: it tweens each individual tornado to the
 * parent's origin over timeToCombine, and when a tween finishes, BringTornadoTogether shows the
 * combined ones. LaunchCombinedTornado registers the shot in TargetLocker.targetsForPlayer and
 * installs UpdateTornado as the per-frame step. That step moves the parent toward the local origin
 * and past it, and destroys the parent 5 seconds after passing. Update also destroys the parent
 * once its local z drops below -20, and trigger hits destroy it as FireAmmo's do.
 */
using UnityEngine;

public class TornadoAmmo : BaseAmmo {
	[HideInInspector]
	public Transform[] objectsToInstantiateAt = new Transform[2];
	public GameObject individualTornado;
	public GameObject combinedTornado;
	public float timeToCombine = 1;
	public string explodePartcileSystemPath;
	public SoundID_Path[] shootSounds;
	public SoundID_Path ammoHitSound;
	
	/// <summary>
	/// Holds the two individual tornadoes that move toward each other. The field is null before
	/// CreateTornados and after FadeTornadoes or a launch.
	/// </summary>
	private Transform[] straightTornados;
	private Transform[] tornadoes;
	
	/// <summary>
	/// Stays null until StartTornado, so before the launch Update only runs the z check.
	/// </summary>
	private System.Action UpdateFunction;
	private Vector3 initialTransform;
	private float time;
	private bool isHit = false;
	/// <summary>
	/// Keeps one tween per individual tornado, so BringTornadoTogether can remove them once merging
	/// ends.
	/// </summary>
	private TweenPosition[] TornadoTweens;
	
	private bool reached = false;
	private bool removed = false;
	private Vector3 speedPastTarget;
	private float destroyTime = 0;
	//+-----------------------------------------------------------------
	// Methods
	//------------------------------------------------------------------
	#region Methods
	
	//--------------------------------------------------------------------
	// BE METHODS
	//--------------------------------------------------------------------
	#region BE METHODS
	//------------------------------------------------------
	// OnDestroy
	//------------------------------------------------------
	private void OnDestroy() {
		isDestroyed = true;
		TargetOnDestroy();
		RemoveListeners();
		
		target = null;
		UpdateFunction = null;
		// Removing is harmless if the shot was never launched or has already passed the origin.
		TargetLocker.targetsForPlayer.Remove(this);
		straightTornados = null;
		tornadoes = null;
		TornadoTweens = null;
		shootSounds = null;
		individualTornado = null;
		combinedTornado = null;
		objectsToInstantiateAt = null;
	}
	
	//------------------------------------------------------
	// Update
	//------------------------------------------------------
	private void Update () {
		if(isPlaying && isInitialized) {
			if(UpdateFunction != null)
				UpdateFunction();
			
			// This check applies in every stage. isHit keeps it from firing together with a
			// trigger hit.
			if(transform.parent.localPosition.z < -20 && !isHit) {
				isHit = true;
				Destroy(transform.parent.gameObject);
			}
		}
	}
	
	//----------------------------------------------------
	// OnTriggerEnter
	//----------------------------------------------------
	public void OnTriggerEnter(Collider other) {	
		if(isHit)
			return;
		
		if(other.gameObject.tag == "characterammo") {
			isHit = true;
			ParticleSystemInitializer.CreatePartcileSystemAt(explodePartcileSystemPath, transform);	
			
			Destroy(transform.parent.gameObject);
			
			// The sound still plays because Destroy only takes effect at the end of the frame.
			if(ammoHitSound.soundID.Length > 0) {
				ElletecAudioController.CreateSound(ammoHitSound.soundID, "SFX", ammoHitSound.GetSoundName());
			}
		}
		else if(target != null) {
			if(other.gameObject == target.tGameObject) {
				isHit = true;
				ParticleSystemInitializer.CreatePartcileSystemAt(explodePartcileSystemPath, transform);	
				Destroy(transform.parent.gameObject);
			}
		}
	}
	#endregion
	
	//--------------------------------------------------------------------
	// HELPER METHODS
	//--------------------------------------------------------------------
	#region HELPER METHODS
	
	//------------------------------------------------------
	// FadeTornadoes
	//------------------------------------------------------
	public void FadeTornadoes() {
		if(straightTornados != null) {
			for(int i = 0; i < 2; i++) {
				// Turning off looping lets the current particles finish without starting new
				// cycles.
				ParticleSystem[] tParticles = straightTornados[i].GetComponentsInChildren<ParticleSystem>();
				
				foreach(ParticleSystem particle in tParticles) {
					particle.loop = false;
				}
			}
			// Dropping the reference leaves the individual tornadoes to fade out on their own
			// instead of being destroyed at launch.
			straightTornados = null;
		}
	}
	
	//------------------------------------------------------
	// Initialize
	//------------------------------------------------------
	public override void Initialize() {
		base.Initialize();

		InitializeBringObjectsTogether();
		AddListeners();
	}
	
	//----------------------------------------------------
	// CreateTornados
	//----------------------------------------------------
	public void CreateTornados () {
		straightTornados = new Transform[2];
		tornadoes = new Transform[2];
		
		for(int i = 0; i < 2; i++) {
			// Each individual tornado gets the prefab's local rotation as its world rotation. It
			// is then reparented under the shot's parent, keeping its world pose, so the tween
			// runs in the parent's space.
			straightTornados[i] = ElletecHelper.InstantiatePrefabFromGameObject<Transform>(individualTornado, objectsToInstantiateAt[i].gameObject);
			
			straightTornados[i].rotation = individualTornado.transform.localRotation;
			
			straightTornados[i].parent = transform.parent;
			
			tornadoes[i] = ElletecHelper.InstantiatePrefabFromGameObject<Transform>(combinedTornado, transform.parent.gameObject);
			ParticleSystem[] tParticles = tornadoes[i].GetComponentsInChildren<ParticleSystem>();
			
			foreach(ParticleSystem tempParticle in tParticles) {
				// The combined tornadoes are spawned now but kept invisible until the individual
				// ones meet.
				tempParticle.renderer.enabled = false;
			}
		}
	}
	
	//----------------------------------------------------
	// InitializeBringObjectsTogether
	//----------------------------------------------------
	private void InitializeBringObjectsTogether () {
		TornadoTweens = new TweenPosition[2];
		for(int i = 0; i < 2; i++) {
			// Each tween runs from the tornado's current local position to the parent's origin,
			// and both tweens call BringTornadoTogether when they finish.
			TornadoTweens[i] = ElletecHelper.Tween<TweenPosition>(straightTornados[i].gameObject, straightTornados[i].localPosition, Vector3.zero, timeToCombine, null, new EventDelegate(BringTornadoTogether));
		}
	}
	
	//----------------------------------------------------
	// BringTornadoTogether
	//----------------------------------------------------
	private void BringTornadoTogether () {
		for(int i = 0; i < 2; i++) {
			// The null checks make a second finish callback harmless; it only re-enables renderers
			// that are already on.
			if(TornadoTweens[i] != null) {
				Destroy(TornadoTweens[i]);
				TornadoTweens[i] = null;
			}
		}
		
		for(int i = 0; i < 2; i++) {
			ParticleSystem[] tParticles = tornadoes[i].GetComponentsInChildren<ParticleSystem>();
			
			foreach(ParticleSystem tempParticle in tParticles) {
				tempParticle.renderer.enabled = true;
			}
		}
	}
	
	//----------------------------------------------------
	// LaunchCombinedTornado
	//----------------------------------------------------
	public void LaunchCombinedTornado() {
		// StartTornado runs first, so the shot is registered and its starting offset is recorded
		// before anything is shown.
		StartTornado();
		
		for(int i = 0; i < 2; i++) {
			tornadoes[i].particleSystem.renderer.enabled = true;
			ParticleSystem[] tParticles = tornadoes[i].GetComponentsInChildren<ParticleSystem>();
			
			foreach(ParticleSystem tempParticle in tParticles) {
				tempParticle.renderer.enabled = true;
			}
		}
		
		if(straightTornados != null) {
			for(int i = 0; i < 2; i++) {
				// Skipped when FadeTornadoes has already cleared straightTornados.
				Destroy(straightTornados[i].gameObject);
				straightTornados[i] = null;
			}
			straightTornados = null;
		}
	}
	
	//----------------------------------------------------
	// StartTornado
	//----------------------------------------------------
	private void StartTornado() {
		// shootSounds needs at least one entry; with none, index 0 is out of range.
		int index = Random.Range(0, shootSounds.Length);
		if(shootSounds[index].soundID.Length > 0) {
			ElletecAudioController.CreateSound(shootSounds[index].soundID, "SFX", shootSounds[index].GetSoundName());
		}
		
		UpdateFunction = UpdateTornado;
		
		TargetLocker.targetsForPlayer.Add(this);
		
		StoreInitialQuadrant();
	}

	// Store which quadrant the object is in when fired to
	// make sure it doesn't stop if it passes the character
	private void StoreInitialQuadrant () {
		// Records the parent's local position when the shot launches. SameQuadrant compares each
		// candidate step against it.
		initialTransform = transform.parent.localPosition;
	}

	//----------------------------------------------------
	// UpdateTornado
	//----------------------------------------------------
	private void UpdateTornado () {
		if(!reached) {
			// One step of initialSpeed*deltaTime toward the origin. For example, a parent at
			// (0,0,8) with speed 10 and a 0.1 step lands at (0,0,7).
			Vector3 tempVector = -transform.parent.localPosition.normalized * initialSpeed * Time.deltaTime;
			tempVector = transform.parent.localPosition + tempVector;
			
			if(SameQuadrant(tempVector)) {
				transform.parent.localPosition = tempVector;
			}
			else {
				// The step that would cross is not taken. From then on the shot moves in the other
				// branch.
				reached = true;
				speedPastTarget = transform.parent.localPosition.normalized;
			}
		}
		else {
			// The shot keeps its speed and carries on past the origin in the direction it arrived
			// from.
			Vector3 tempVector = -speedPastTarget * initialSpeed * Time.deltaTime;

			transform.parent.localPosition = transform.parent.localPosition + tempVector;
			
			destroyTime += Time.deltaTime;
			
			if(!removed) {
				// Runs once, so a tornado that has passed can no longer be picked as a target.
				TargetLocker.targetsForPlayer.Remove(this);
				removed = true;
			}
			
			// Destroys the parent more than 5 seconds after passing, unless the z check in Update
			// has already done so.
			if(destroyTime > 5) {
				Destroy(transform.parent.gameObject);
			}
		}
	}
	
	
	// Returns if the transform sent in is in the same quadrant as the intial transform
	private bool SameQuadrant (Vector3 temp) {

		// A non-negative dot product means the candidate still lies within 90 degrees of the
		// launch offset. For example, (0,0,8) against (0,0,-0.5) gives -4, which returns false.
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
		// Freezes the shot and detaches it from the events at once; OnDestroy calling
		// RemoveListeners again changes nothing.
		isInitialized = false;
		isPlaying = false;
		
		RemoveListeners();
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
