using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Projectile : MonoBehaviour 
{
	public delegate void OnHitHandler(Projectile projectile);
	
	/// <summary>
	/// Event triggered when this projectile hits a target
	/// </summary>
	public event OnHitHandler onHit;
	
	/// <summary>
	/// The key static key used to make pooling and retrieval of this object easier and 'internal'
	/// </summary>
	[SerializeField] private string key;
	public string Key
	{
		get { return key; }
	}
	
	// status of the projectile
	private bool fired;
	private bool collided;
	
	//for pause functionality
	private Vector3 savedVelocity;  
	private Vector3 savedAngularVelocity;
	
	// quick access...
	private Transform mTransform;
	private Rigidbody mRigidBody;
	
	private void Awake() 
	{
		mTransform = transform;
		mRigidBody = rigidbody;
		
		// Subscribed in Awake, so even pooled, inactive projectiles follow pause and unpause.
		GSM.Instance.FSM.onGamePause += HandleonGamePause;
		GSM.Instance.FSM.onGameUnpause += HandleonGameUnpause;
	}
	
	private void OnDestroy() 
	{
		onHit = null;
		
		GSM.Instance.FSM.onGamePause -= HandleonGamePause;
		GSM.Instance.FSM.onGameUnpause -= HandleonGameUnpause;
	}
	
	/// <summary>
	/// Raises the collision enter event. trigger the event when the projectile hits any collider...
	/// </summary>
	/// <param name="hitInfo">Hit info.</param>
	private void OnCollisionEnter(Collision hitInfo) 
	{
		// Only the first contact point is used.
		Vector3 hitPosition = hitInfo.contacts[0].point;
		bool missedShot = true;
		
		// resolve position of particle,if the collider that the projectile hit is a weakspot...
		if (hitInfo.collider.CompareTag(ShooterStringConstants.TagShooterWeakSpot)) 
		{
			hitPosition = GSM.Instance.Particles.GetResolvedParticlePosition(hitPosition);
			WeakSpot ws = hitInfo.transform.GetComponent<WeakSpot>();
			// A hit counts only on an enabled, vulnerable WeakSpot. Anything else plays the miss
			// effect.
			missedShot = ws != null && ws.IsEnabled && !ws.IsInvulnerable ? false : true;
		}
		
		Hit(hitPosition, missedShot);
	}
	
	private void HandleonGameUnpause() 
	{
		mRigidBody.isKinematic = false;
			
		// Velocity is restored with VelocityChange, so mass does not scale the saved value back.
		mRigidBody.AddForce(savedVelocity, ForceMode.VelocityChange); 
		mRigidBody.AddTorque(savedAngularVelocity, ForceMode.VelocityChange);

		mRigidBody.WakeUp();
	}
	
	private void HandleonGamePause() 
	{
		savedVelocity = mRigidBody.velocity;
		savedAngularVelocity = mRigidBody.angularVelocity;
		
		// The body is made kinematic so gravity cannot move it while paused.
		mRigidBody.isKinematic = true;	
		mRigidBody.Sleep();
	}
	
	/// <summary>
	/// Uses this projectile...
	/// </summary>
	public void Hit(Vector3 hitPosition, bool missedShot = true) 
	{
		// nothing to do..
		if (!fired || collided) 
		{
			// At most one hit is handled per firing. Reset re-arms the projectile.
			return;
		}
		
		collided = true;
		
		string particleKey;
		if (missedShot) 
		{
			particleKey = "ProjectileHit1";
			GSM.Instance.SFX.PlayOneShot("SFX_Tank_ShotMiss", GSM.DefaultSFXOptions, StringConstants.AudioCategorySFX);
		}
		else 
		{
			particleKey = "Explosion1";
		}
		
		GSM.Instance.Particles.GetAndPlayParticles(particleKey, hitPosition);
		
		
		if(onHit != null) 
		{
			// ProjectileManager's handler returns the projectile to the pool here.
			onHit(this);
		}
	}
	
	/// <summary>
	/// Resets this projectile so that it is ready for pooling again...
	/// </summary>
	public void Reset() 
	{
		mRigidBody.WakeUp();
		mRigidBody.isKinematic = false;
		mRigidBody.velocity = Vector3.zero;
		mRigidBody.angularVelocity = Vector3.zero;
		mTransform = transform;

		fired = false;
		collided = false;
	}
	
	/// <summary>
	/// Sets the position of this projectile.
	/// </summary>
	/// <param name="position">Position.</param>
	/// <param name="local">If true, Sets local space position to true</param>
	public void SetPosition(Vector3 position, bool local = false) 
	{
		if(local) 
		{
			mTransform.localPosition = position;
		}
		else 
		{
			mTransform.position = position;
		}
	}
	
	/// <summary>
	/// Sets the rotation of this projectile...
	/// </summary>
	/// <param name="rotation">Rotation.</param>
	/// <param name="local">If true, Sets local space rotation to true</param>
	public void SetRotation(Quaternion rotation, bool local = false) 
	{
		if(local) 
		{
			mTransform.localRotation = rotation;
		}
		else
		{
			mTransform.rotation = rotation;
		}
	}
	
	/// <summary>
	/// Blasts this projectile with a given force by the tank
	/// </summary>
	public void Blast(float force) 
	{
		// This overload uses ForceMode.Force, so the change in velocity depends on mass and
		// timestep.
		mRigidBody.AddForce (transform.forward * force, ForceMode.Force);
		fired = true;
	}
	
	/// <summary>
	/// Blasts this projectile with a given angle to a target...
	/// </summary>
	/// <param name="target">Target.</param>
	public void Blast(Vector3 target, float angle, int bulletCount) 
	{
		Vector3 direction = target;
		
		// Shots 1 and 2 shift x by +2 and shots 3 and 4 by −2. Any other count is unchanged.
		switch(bulletCount){
		
		
		case 1: 
				direction.x=(direction.x)+ 2.0f;
      			break;
		case 2: 
				direction.x=(direction.x) + 2.0f;
      			break;
		case 3: 
				direction.x=(direction.x) - 2.0f;
      			break;
		case 4: 
				direction.x=(direction.x) - 2.0f;
     			 break;
		}
		
		
		
		
		
		if(direction.y < 1.5f)
		{
			// Height is floored at 1.5 and then multiplied by 5. For example, y 0.2 becomes 1.5
			// and then 7.5.
			direction.y = 1.5f;
		}
		
		
		direction.y = direction.y*5.0f;
		
		float d = direction.magnitude;
		float a = angle*Mathf.Deg2Rad;
		// The minimum length of 1.52 keeps the speed above zero for targets very close by.
		d = Mathf.Clamp(d, 1.52f, Mathf.Infinity);
		
		// Launch speed from the projectile range formula v = sqrt(d·g / sin 2a), with the d
		// doubled. For example, d 10, angle 45° and g 9.81 gives about 14.0. An angle of 0° or 90°
		// divides by zero.
		float vz = Mathf.Sqrt(2*d*Physics.gravity.magnitude/Mathf.Sin(2*a));
			mRigidBody.velocity = 1.000f*vz*direction.normalized;
			
		fired = true;
	}
	
}
