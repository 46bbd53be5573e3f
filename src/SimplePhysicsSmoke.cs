using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectedParticles
{
	public int particleID;
	public float distanceFromFinger;
}

/// <summary>
/// Moves a hidden finger object to the touch point while one touch drags across the smoke area.
/// </summary>
public class SimplePhysicsSmoke : SimplePhysicsBase 
{
	// The particle system container this script will be attached to
	public GameObject container;
	
	// Movable finger object that emulates a user finger
	public GameObject fingerObject;
	
	// Amount the X particles should be clamped at with the finger
	public float xClamp;
	
	// Amount the Y particles should be clamped at with the finger
	public float yClamp;
	
	// The amount of fingers you wish to use
	public int fingerCount = 1;
	
	// The has area of the finger
	public float fingerRadius = 20;
	
	// The dragging values of the finger and particles
	public float dragDampening = 20;
	public float distanceInfluence = 6;
	private float dragDampeningForMobile = 6;
	
	public float playbackSpeed = 1;
	private float clampFactor = 10;
	
	
	// Reference to the smoke trigger box collider
	public BoxCollider smokeHitArea;
	
	// Reference to the smoke particle system
	public ParticleSystem smokeParticleSystem;
	
	// Raytracer layer
	public LayerMask layer;
	
	// Defines if the script should deactivates/cleans up on panel group outro
	public bool DeactivateOnOutro = false;
	
	private float delayCounter = 0;
	private float delayIncrememt = 0.01f;
	private float delayRangeLimit = 10;
	private Vector2 inactiveFingerPosition;
	
	private void Awake()
	{
		// Parks the finger far off to the side so it cannot touch particles while inactive.
		inactiveFingerPosition = new Vector2(2000, 0);
		
		fingerObject.transform.localPosition = inactiveFingerPosition;
		fingerObject.SetActive(false);	
	}

	private void Start () {
		interactionType	= InteractionType.SMOKE;
        
        if( DeactivateOnOutro == true )
        {
            // Hides this object whenever the parent panel group plays its outro.
            GetComponentInParent<ComicPanelGroup>().PanelGroupOutro 
                            += delegate { gameObject.SetActive( false ); };
        }
	}
	
	private void Update () {
		CheckForSmokeSelected();
	}
	
	// Checking to see if touches have been found, if so start particle influence
	// Checking to see what phase the touches are in, whether it is started, updated or ended
	// The delta position helps us calculate direction
	private void CheckForSmokeSelected () {
		if(Input.touchCount == fingerCount){
			foreach (Touch touch in Input.touches) {
				if(touch.phase == TouchPhase.Began) {
					ActivateFinger();
				}
				
				else if (touch.phase == TouchPhase.Moved) {
					Vector2 currentTouch 	= new Vector2(touch.deltaPosition.x, touch.deltaPosition.y);
					// The touch delta is divided by dragDampening times 6: with the defaults a
					// 120-pixel move gives 1 unit.
					Vector3 direction 	 	= new Vector3(currentTouch.x/(dragDampening*dragDampeningForMobile), currentTouch.y/(dragDampening*dragDampeningForMobile));
					DetectFingerDrag(touch.position, direction);
				}
				
				else if (touch.phase == TouchPhase.Ended){
					DeactivateFinger();
				}
			}
		}
	}
	
	// If hit particle system area, move finger relative to the world position
	private void DetectFingerDrag(Vector3 position, Vector3 velocity) {
		
		Ray ray = PersistentData.Instance.mainCamera.ScreenPointToRay(position);
		RaycastHit hit;
		
		// Hit is detected with particle system
		if(Physics.Raycast(ray, out hit, Mathf.Infinity, layer)){
			
			// Finger position is made relative to the container's screen point and used as a local
			// position, so the finger moves in screen-pixel units under the container.
			Vector3 containerTransform = PersistentData.Instance.mainCamera.WorldToScreenPoint(container.transform.position);
			
			Vector3 fingerPosition	= position;
			fingerPosition.x		= position.x - containerTransform.x;
			fingerPosition.y		= position.y - containerTransform.y;
			
			
			fingerObject.transform.localPosition = fingerPosition;
			DragSelectedParticles(position, velocity);
		}
	}
	
	
	// Summon the particle finger
	private void ActivateFinger()
	{
		fingerObject.SetActive(true);
	}
	
	// Deactivate the particle finger
	private void DeactivateFinger()
	{
		fingerObject.transform.localPosition = inactiveFingerPosition;
		fingerObject.SetActive(false);
	}
	
	
	/// <summary>
	/// Particles within fingerRadius get a velocity that is larger the closer they are, clamped per
	/// axis.
	/// </summary>
	private void DragSelectedParticles(Vector3 position, Vector3 velocity) {
		
		// Update Interacation
		UpdateInteraction();
		
		// Create an array for all the particles in the system
		ParticleSystem.Particle[] particleList = new ParticleSystem.Particle[smokeParticleSystem.particleCount]; 
		
		// Get a list of particles from the system and place the elements into the array
		smokeParticleSystem.GetParticles(particleList);
	
		List<SelectedParticles> selectedParticles = FindClosestParticlesToFinger(particleList, position);
		
		
		for(int i = 0; i < selectedParticles.Count; ++i)
		{	
			// Colour channels are bytes here (Color32), so a white particle is matched and pushed.
			if(particleList[selectedParticles[i].particleID].color.b == 255)
			{
				particleList[selectedParticles[i].particleID].color = new Color(1.0f,1.0f,0.999f, particleList[selectedParticles[i].particleID].color.a);
				
				// Example: velocity.x 1, distance 12 and influence 6 give 1 / 2 * 2 = 1.
				float newX 	= (velocity.x / (selectedParticles[i].distanceFromFinger / distanceInfluence)) * 2;
				float newY 	= (velocity.y / (selectedParticles[i].distanceFromFinger / distanceInfluence)) * 2;
				
				if(xClamp > 0) {
					// The clamp is xClamp / 10 on each side, and only when xClamp is positive.
					if(newX > (xClamp/clampFactor)) {
						newX = (xClamp/clampFactor);
					}
					else if(newX < (xClamp/clampFactor) * -1) {
						newX = (xClamp/clampFactor) * -1;
					}
				}
				
				if(yClamp > 0) {
					if(newY > (yClamp/clampFactor)) {
						newY = (yClamp/clampFactor);
					}
					else if(newY < (yClamp/clampFactor) * -1) {
						newY = (yClamp/clampFactor) * -1;
					}
				}			
				
				particleList[selectedParticles[i].particleID].velocity = new Vector3(newX, newY);
			}
		}
		
		
		// Elements back to the particle list
		smokeParticleSystem.SetParticles(particleList, smokeParticleSystem.particleCount);
	}
	
	/// <summary>
	/// Lowers the alpha by 10 of 255 per physics step until it reaches 0.
	/// </summary>
	IEnumerator FadeOutParticles(List<SelectedParticles> selectedParticles, ParticleSystem.Particle[] particleList, float particleAlpha)
	{
		yield return new WaitForFixedUpdate();

		particleAlpha -= 10;
		
		for(int i = 0; i < selectedParticles.Count; ++i)
		{	
			particleList[selectedParticles[i].particleID].color = new Color(1.0f,1.0f,0.999f, particleAlpha/255);
		}
		
		if(particleAlpha > 0)
		{
			StartCoroutine(FadeOutParticles(selectedParticles, particleList, particleAlpha));
		}
		
	}
	
	// Finding the closest particles to the start touch
	private List<SelectedParticles> FindClosestParticlesToFinger(ParticleSystem.Particle[] particleList, Vector3 fingerPosition)
	{
		List<SelectedParticles> selectedParticles = new List<SelectedParticles>();
		
		for(int i = 0; i < particleList.Length; ++i)
		{			
			Vector3 newPosition 			= PersistentData.Instance.guiCamera.WorldToScreenPoint(smokeParticleSystem.transform.position);
			// Particle positions are divided by the UI root scale to get back to screen pixels,
			// and their z is compared with screen y.
			Vector3 particleTransform 		= particleList[i].position/PersistentData.Instance.comicUIRoot.transform.localScale.x;			
			Vector2 offsetParticlePosition 	= new Vector2(newPosition.x + particleTransform.x, newPosition.y + particleTransform.z);
			float distanceToFinger 			= Vector2.Distance(offsetParticlePosition, fingerPosition);
			
			if(distanceToFinger < fingerRadius)
			{
				SelectedParticles tempParticle	= new SelectedParticles();	
				tempParticle.particleID			= i;
				tempParticle.distanceFromFinger	= distanceToFinger;
				selectedParticles.Add(tempParticle);
			}
		}
		
		return selectedParticles;
	}
}
