using UnityEngine;
using System.Collections;

/// <summary>
/// Per-fire state; the hidden fields are filled at Start and changed by taps and regrowth.
/// </summary>
[System.Serializable]
public class FireObject
{ 
	// Reference to the fire trigger box collider
	public BoxCollider fireHitArea;
	// Reference to the fire particle system
	public ParticleSystem fireParticleSystem;
	
	[HideInInspector]
	public FireObjectProxy Regenerator;
	
	[HideInInspector]
	public int tapCount;
	[HideInInspector]
	// Max particle amount
	public int originalMaxParticles;
	// Amount to diminish / Recharge Max particle amount each time (ADD/SUBTRACT)
	[HideInInspector]
	public int maxParticlesDecrementAmount;
	// Amount to diminish / Recharge Emmision rate value each time (ADD/SUBTRACT)
	[HideInInspector]
	public float emmissionRateDecrementAmount;
	// Amount to diminish / Recharge Life time particle amount each time (ADD/SUBTRACT)
	[HideInInspector]
	public float lifeTimeRateDecrementAmount;
}


/// <summary>
/// Added at runtime to each fire's particle object so that fire can run its own regrowth coroutine.
/// </summary>
public class FireObjectProxy : MonoBehaviour
{
	private FireObject _fire;
	private float _rechargeDelay;
	private float _rechargeTime;
	private bool regenerating=false;
	
	
	public void RegenerateFire(FireObject fire, float rechargeTime, float rechargeDelay)
	{			
		_fire 			= fire;
		_rechargeTime 	= rechargeTime;
		_rechargeDelay 	= rechargeDelay;
	
		
		if(regenerating == true)
		{
			regenerating = false;
			// Restarting by name resets the delay, so every tap postpones regrowth by the full
			// recharge delay.
			StopCoroutine("Regenerate");
		}	
		
		StartCoroutine("Regenerate");
	}
	
	
	private IEnumerator Regenerate()
	{
		regenerating = true;
		yield return new WaitForSeconds(_rechargeDelay);
		
		// Each step undoes one tap; it stops once max particles reaches the original value.
		while(_fire.fireParticleSystem.maxParticles < _fire.originalMaxParticles && regenerating == true)
		{
			_fire.fireParticleSystem.maxParticles 	+= _fire.maxParticlesDecrementAmount;
			_fire.fireParticleSystem.emissionRate 	+= _fire.emmissionRateDecrementAmount;
			_fire.fireParticleSystem.startLifetime 	+= _fire.lifeTimeRateDecrementAmount;
			_fire.tapCount--;
		
			yield return new WaitForSeconds(_rechargeTime);
		}
		
		regenerating = false;
	}
}

/// <summary>
/// Each tap on a fire's hit area dims its particle system by one share, down to
/// numberOfTapsToDiminsh taps.
/// </summary>
public class SimplePhysicsFire : SimplePhysicsBase 
{
	// Collection of fire objects the script can track
	public FireObject[] fireObjects;
	
	// Reference to the burst prefab
	public ParticleSystem burstParticle;
	
	public bool recharge;
	public float rechargeDelay;
	public float rechargeSpeed;
	
	
	// amount of fire you want to tap
	// Do not touch unless you have a VALID REASON as FireObject max particles and emmissision rates
	// are divded by this value and then tap aount iterates to this value - this calculates 
	// a smooth regenration amount
	public float numberOfTapsToDiminsh	= 8;
	
	private int fingerCount = 1;
	
	private void Start() {
		interactionType = InteractionType.FIRE;
		Init();	
	}
	
	private void Init()
	{
		for(int i = 0; i < fireObjects.Length; ++i)
		{
			FireObject currentFire = fireObjects[i];
			
			currentFire.Regenerator 					= currentFire.fireParticleSystem.gameObject.AddComponent<FireObjectProxy>();
			currentFire.originalMaxParticles			= currentFire.fireParticleSystem.maxParticles;
			// Example: 100 max particles and 8 taps gives 12 per tap (integer division), while
			// emission rate and lifetime are divided as floats.
			currentFire.maxParticlesDecrementAmount		= currentFire.fireParticleSystem.maxParticles/(int)numberOfTapsToDiminsh;
			currentFire.emmissionRateDecrementAmount	= currentFire.fireParticleSystem.emissionRate/numberOfTapsToDiminsh;
			currentFire.lifeTimeRateDecrementAmount		= currentFire.fireParticleSystem.startLifetime/numberOfTapsToDiminsh;
		}
	}
	
	
	private void Update(){
		CheckForSmokeSelected();
	}
	
	
	// Checking to see if we have touched something
	private void CheckForSmokeSelected () {
		// Taps only count while exactly fingerCount fingers touch the screen.
		if(Input.touchCount == fingerCount){
			foreach (Touch touch in Input.touches) {
				if(touch.phase == TouchPhase.Began) {
					DetectFingerTap(touch.position);
				}
			}
		}
	}
	
	// Hit detection to see if we the ray tracer has hit the particle system
	private void DetectFingerTap(Vector3 position) {
		
		Ray ray = PersistentData.Instance.mainCamera.ScreenPointToRay(position);
		RaycastHit hit;
		
		// Hit is detected
		if(Physics.Raycast(ray, out hit, Mathf.Infinity)){
			
			for(int i = 0; i < fireObjects.Length; ++i)
			{
				FireObject currentFire = fireObjects[i];
				
				// Check which box collider it has been hit
				if(hit.collider == currentFire.fireHitArea.collider){
					
					// Update interaction
					UpdateInteraction();
					
					// Set the burst particle to the position where fare tapped
					burstParticle.transform.position = GetWorldPositionOnPlane(position, burstParticle.transform.position.z);
					DecreaseEmmissionRates(currentFire);
				}
			}
		}
	}
	
	// Decreasing the properties of the particle system
	private void DecreaseEmmissionRates(FireObject selectedFire)
	{
		if(recharge)
		{
			// Step time is the total recharge speed spread over the taps: 4 s over 8 taps regrows
			// one step every 0.5 s.
			selectedFire.Regenerator.RegenerateFire(selectedFire, rechargeSpeed/numberOfTapsToDiminsh, rechargeDelay);
		}
		
		// Once tapCount reaches the limit, further taps only restart regrowth and change nothing
		// else.
		if(numberOfTapsToDiminsh > selectedFire.tapCount)
		{
			selectedFire.tapCount++;
			
			// Play the burst Effect
			burstParticle.Play();
			
			// Decrement the values for the particle system
			for(int i = 0; i < fireObjects.Length; ++i)
			{
				FireObject currentFire = fireObjects[i];
				
				if(selectedFire == currentFire)
				{
					currentFire.fireParticleSystem.maxParticles 	-= currentFire.maxParticlesDecrementAmount;
					currentFire.fireParticleSystem.emissionRate 	-= currentFire.emmissionRateDecrementAmount;
					currentFire.fireParticleSystem.startLifetime 	-= currentFire.lifeTimeRateDecrementAmount;
				}
			}
		}
	}

    private Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z) {
        Ray ray     = GameDataHelper.Instance.mainCamera.ScreenPointToRay(screenPosition);
        // Plane facing +z through depth z, so the burst lands under the finger at its own depth.
        Plane xy    = new Plane(Vector3.forward, new Vector3(0, 0, z));
        float distance;
        xy.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }
}
