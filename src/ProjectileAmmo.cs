/*
 * Flies a ballistic arc from the parent's local position down to the local origin. Initialize adds
 * the shot to TargetLocker.targetsForPlayer and derives a launch angle from the range and
 * initialSpeed. It turns that angle into horizontal speeds and a tripled vertical speed, and caps
 * the apex height at maxHeight. FixedUpdate moves the parent each step, applies downward
 * acceleration, and at the apex re-solves that acceleration so the fall ends at the origin. When
 * the parent crosses world y = 0, the shot spawns an effect and is destroyed. Trigger contacts
 * with player ammo or the target explode the shot, while lane markers only give a splash and a
 * sound.
 */
using UnityEngine;

public class ProjectileAmmo : BaseAmmo {
	/// <summary>
	/// Sets the upper limit, in local units, on how far the arc may rise above its start.
	/// </summary>
	public float maxHeight = 114f;
	public string explodePartcileSystemPath;
	
	public SoundID_Path waterCollision;
	public SoundID_Path explosionSound;
	
	/// <summary>
	/// Holds the velocity in the parent's local space, in units per second.
	/// </summary>
	private Vector3 speed;
	
	private bool isHit = false;
	/// <summary>
	/// 29.4 is three times the 9.8 that GetAngleOfThrow uses, which matches the vertical speed
	/// being tripled in Initialize.
	/// </summary>
	private float acceleration = 29.4f;
	
	/// <summary>
	/// Set when Initialize clamps the apex height. It keeps the re-solve in FixedUpdate from
	/// running.
	/// </summary>
	private bool isManipulated = false;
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
		// Each axis of rotationVelocity is scaled once by Random.value, which lies in [0,1].
		if(randomizeVelocityAtStart) {
			rotationVelocity = new Vector3(Random.value * rotationVelocity.x, Random.value * rotationVelocity.y, Random.value * rotationVelocity.z);
		}
	}
	
	//--------------------------------------
	// FixedUpdate
	//--------------------------------------
	private void FixedUpdate () {
		if(!isInitialized || !isPlaying)
			return;
		
		Vector3 tmpVector = transform.parent.localPosition;
		
		// The horizontal components stay constant for the whole flight; only y is accelerated.
		tmpVector.x += speed.x * Time.deltaTime;
		tmpVector.z += speed.z * Time.deltaTime;
		
		if(speed.y > 0) {
			tmpVector.y += speed.y * Time.deltaTime;
			
			speed.y -= (acceleration * Time.deltaTime);
			// At the apex the downward acceleration is re-solved once. The remaining time is
			// x/speed.x, and acceleration becomes 2(y - vy·t)/t², so the fall lands at the origin
			// in that time. This is skipped when Initialize clamped the height. It is also skipped
			// when speed.x is zero, as for a purely vertical or z-only throw.
			if(speed.y < 0 && !isManipulated && speed.x != 0) {
				
				float time = tmpVector.x / speed.x;
				
				acceleration = tmpVector.y - (speed.y * time);
				acceleration /= time;
				acceleration /= time;
				
				// Doubling completes the form a = 2(y - vy·t)/t², which comes from y = vy·t +
				// a·t²/2.
				acceleration *= 2;
			}
		}
		else {
			// In the falling branch the acceleration is applied as it stands, whether it was
			// re-solved at the apex or not.
			tmpVector.y += speed.y * Time.deltaTime;
			
			speed.y -= (acceleration * Time.deltaTime);
		}
		
		transform.parent.localPosition = tmpVector;
		
		// The test uses world y rather than the local position. The first crossing below zero
		// spawns the effect from the ParticleSystemInitializer on this object.
		if(transform.parent.position.y < 0 && !isHit) {
			isHit = true;
			GetComponent<ParticleSystemInitializer>().CreateParticleSystem(transform);
			
			Destroy(transform.parent.gameObject);
		}
		
		// A lane-marker contact sets isHit without destroying the shot, so the check above no
		// longer fires; this check removes the shot once it falls below -50.
		if(transform.parent.position.y < -50) {
			Destroy(transform.parent.gameObject);
		}
		
		// The spin applies only to this transform, not to the parent, so it does not affect the
		// path. With randomizeVelocityAlways, each axis is rescaled on every step.
		if(rotateObject) {
			if(randomizeVelocityAlways) {
				transform.Rotate((Random.value*rotationVelocity.x*Time.deltaTime), (Random.value*rotationVelocity.y*Time.deltaTime), (Random.value*rotationVelocity.z*Time.deltaTime));
			}
			else
				transform.Rotate(rotationVelocity * Time.deltaTime);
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
			
			// The effect is not parented here, unlike the hit effects in FireAmmo and TornadoAmmo.
			ParticleSystemInitializer.CreatePartcileSystemAt(explodePartcileSystemPath, transform);	
			if(explosionSound.soundID.Length > 0) {
				ElletecAudioController.CreateSound(explosionSound.soundID, "SFX", explosionSound.GetSoundName());
			}
			
			Destroy(transform.parent.gameObject);
		}
		else if(target != null) {
			if(other.gameObject == target.tGameObject) {
				isHit = true;
				ParticleSystemInitializer.CreatePartcileSystemAt(explodePartcileSystemPath, transform);
				
				if(explosionSound.soundID.Length > 0) {
					ElletecAudioController.CreateSound(explosionSound.soundID, "SFX", explosionSound.GetSoundName());
				}
				
				Destroy(transform.parent.gameObject);
				// Returning here skips the lane-marker check below.
				return;
			}
		}
		// A lane marker plays its own particle system and the water sound. It sets isHit, so later
		// contacts and the ground-crossing effect are skipped, but the shot keeps falling.
		if(other.tag == "VehicleEngineLaneMarkers") {
			isHit = true;
			other.GetComponent<ParticleSystemInitializer>().CreateParticleSystem();
			
			if(waterCollision.soundID.Length > 0) {
				ElletecAudioController.CreateSound(waterCollision.soundID, "SFX", waterCollision.GetSoundName());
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
		waterCollision = null;
		explosionSound = null;
	}
	
	#endregion
	//--------------------------------------------------------------------
	// HELPER METHODS
	//--------------------------------------------------------------------
	#region HELPER METHODS
	//------------------------------------------------------
	// Initialize
	//------------------------------------------------------
	public override void Initialize() {
		base.Initialize();

		TargetLocker.targetsForPlayer.Add(this);
		
		// Theta is in radians. It is -1 when the range is out of reach, and in that case
		// GetAngleOfThrow has already destroyed this GameObject.
		float theta = GetAngleOfThrow();
		
		speed.y = initialSpeed * (Mathf.Sin(theta));
		
		// t = 2·vy/9.8 is the flight time of an arc at g = 9.8, and the horizontal speeds cover
		// the offset to the origin in that time. For example, at (20,0,0) with initialSpeed 20,
		// theta is about 0.256, vy is about 5.07, t is about 1.035 and speed.x is about -19.3.
		float t = speed.y/4.9f;
		speed.x = -transform.parent.localPosition.x/t;
		speed.z = -transform.parent.localPosition.z/t;
		
		float distance 			= 0;
		float originalDistance 	= 0;
		
		// With the vertical speed tripled and the acceleration also tripled, the rise still takes
		// t/2 but climbs three times higher.
		speed.y *= 3;
		
		// The apex height is vy·(t/2) - a·(t/2)²/2 = vy·t/2 - a·t²/8. Continuing the example, 7.87
		// - 3.94 gives about 3.93.
		distance = (speed.y * t)/2;
		originalDistance = acceleration * t;
		originalDistance *= t;
		originalDistance /= 8;
		
		distance -= originalDistance;
		
		// Solves vy·t/2 - a·t²/8 = maxHeight for vy, which gives vy = 2·(maxHeight + a·t²/8)/t.
		if(distance > maxHeight) {
			isManipulated = true;
			speed.y = maxHeight+originalDistance;
			speed.y /= t;
			speed.y *= 2;
		}
		
		AddListeners();
	}
	
	protected float GetAngleOfThrow() {
		// r is the full 3D distance, so any height offset of the start adds to the range.
		float r = Vector3.Magnitude(transform.parent.localPosition);
		float g = 9.8f;
		
		float v2 = initialSpeed * initialSpeed;
		
		// The range formula R = v²·sin(2θ)/g, solved for sin(2θ).
		float sine2theta = (g * r)/v2;
		
		// A value above 1 means no angle reaches r at this speed. The object is destroyed and -1
		// is returned.
		if(sine2theta > 1) {
			Destroy (gameObject);
			return -1;
		}
		
		// Asin returns a value in [0, π/2], so theta is at most π/4, the lower of the two angles
		// that reach r.
		float theta = (0.5f)*Mathf.Asin(sine2theta); 
		return theta;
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
		// Unlike FireAmmo, the shot both stops and unsubscribes as soon as the game completes.
		isInitialized = false;
		isPlaying = false;
		
		RemoveListeners();
	}
	
	//----------------------------------------------------
	// AddListeners
	//----------------------------------------------------
	protected void AddListeners() {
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
