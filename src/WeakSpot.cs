using UnityEngine;
using System.Collections;

/// <summary>
/// This component is an entry in the list of gameplay targets that the Player has to shoot
/// </summary>
public class WeakSpot : MonoBehaviour 
{
	// target reticule that would be shown when the target is ready to be destroyed
	// it is shown when the target is not 'hit' by the player
	[SerializeField] private MeshRenderer[] targetReticules;

	// target recticle that is shown when the player hits the target
	[SerializeField] private MeshRenderer[] targetReticulesHit;

	/// <summary>
	/// Raised only when hit points reach zero. See Damage.
	/// </summary>
	public delegate void OnDamagedHandler(WeakSpot weakspot);
	/// <summary>
	/// Raised on a hit that leaves hit points above zero.
	/// </summary>
	public delegate void HitEvent(WeakSpot weakspot);

	/// <summary>
	/// Event that is triggered when the target is damaged
	/// </summary>
	public event OnDamagedHandler onDamaged;

	/// <summary>
	/// Event triggered when the target is hit but not destroyed yet
	/// </summary>
	/// <value>The on hit.</value>
	public event HitEvent onHit;

	/// <summary>
	/// Represents the type of objects on the virtual environment
	/// </summary>
	public enum PartType {Knob, Fist, Tracks}

	/// <summary>
	/// The type of the target
	/// </summary>
	[SerializeField] private PartType type;
	public PartType Type
	{
		get {return type;}
	}

	/// <summary>
	/// The hit points of the target before it is completely destroyed
	/// </summary>
	[SerializeField] private int hp;
	public int HP
	{
		get {return hp;}
	}

	/// <summary>
	/// The sfx destroyed.
	/// </summary>
	[SerializeField] private string[] sfxDestroyed;

	/// <summary>
	/// Not read in the code shown.
	/// </summary>
	[SerializeField] private float targetBlinkSpeed = 5.5f;
	
	// additional target effect
	private bool isEnabled;
	private bool isInvulnerable;
	private int currentHP;
	private float targetBlinkTrigger;
	private float invulnerableDuration;
	private float invulnerableTrigger;
	/// <summary>
	/// Seconds the hit reticules stay up before the normal ones come back.
	/// </summary>
	private float showHitReticuleDuration = 0.75f;

	/// <summary>
	/// Audio source playing voice that respond to the current state of the target's health
	/// </summary>
	private AudioSource voHit;
	
	/// <summary>
	/// Runtime variable. The active renderers.
	/// </summary>
	private MeshRenderer[] activeRenderers;

	public Animator anim; 
	private bool hitReticuleShown;
	private float showHitReticuleTrigger;
	public GameObject ExplosionParticle;
	private float targetAlpha;
	private Color newColor;
	private bool switchD;


	public int CurrentHP
	{
		get {return currentHP;}
		set {currentHP = value;}
	}
	
	/// <summary>
	/// Represents the activeness of this script. Example: When the gameobject is not on the current firing area, this is inactive...
	/// </summary>
	public bool IsEnabled
	{
		get {return isEnabled;}
	}
	
	/// <summary>
	/// Da Vinci Code. If this is true, the player will not be able to hurt the target (but WOULD still be able to fire projectiles at the target)
	/// </summary>
	public bool IsInvulnerable 
	{
		get {return isInvulnerable;}
	}
	
	/// <summary>
	/// Setup variables needed to process the target
	/// </summary>
	private void Awake() 
	{
		// Read once. The invulnerability window after every accepted hit lasts this many seconds.
		invulnerableDuration = ShooterGameConstants.Instance.GetDataAsFloat(
				ShooterStringConstants.KeyWeakspotInvulnerableDuration);
		activeRenderers = targetReticules;

		// This turns the script off, so Update does not run until Enable is called.
		Disable();
	}
	
	/// <summary>
	/// Set event handlers to 'null' so that the subscribers would be removed
	/// </summary>
	private void OnDestroy() 
	{
		onDamaged = null;
		onHit = null;
	}

	private void OnCollisionEnter(Collision col)
	{	
			// Collisions only do damage while the game is in GameProper. Hits in any other state
			// are ignored.
			if(GSM.Instance.FSM.CurrentState.Equals(ShooterGameFSM.GameStates.GameProper))
			{	
				Damage(1);
				// ExplosionParticle must be assigned, or this throws.
				ExplosionParticle.SetActive(true);
			}
	
	}
	
	/// <summary>
	/// Trigger some events and allow some time to wait if the target is still invulnerable
	/// </summary>
	private void Update() 
	{
		// Counts up from ResetInvulnerabilityState until the configured duration has passed.
		if (isInvulnerable) 
		{
			invulnerableTrigger += Time.deltaTime;
			if (invulnerableTrigger >= invulnerableDuration)
			{
				isInvulnerable = false;
			}
		}

		if (hitReticuleShown) 
		{
			showHitReticuleTrigger += Time.deltaTime;
			if (showHitReticuleTrigger >= showHitReticuleDuration) 
			{
				hitReticuleShown = false;
				showHitReticuleTrigger = 0.0f;
				ShowNormalReticules();
			}
		}

		// target effect such as blinking target when ready...
		if (activeRenderers != null && isEnabled) 
		{
			RunTargetRendererEffect();
		}
	}
	
	/// <summary>
	/// Resets the invulnerability state of the target for a given time
	/// </summary>
	public void ResetInvulnerabilityState() 
	{
		isInvulnerable = true;
		invulnerableTrigger = 0.0f;
	}
	
	/// <summary>
	/// Initialize this target
	/// </summary>
	public void Initialize() 
	{
		// This drops every subscriber. Subscribe to onDamaged and onHit after calling Initialize.
		onDamaged = null;
		onHit = null;
		currentHP = hp;
		isEnabled = false;
		// A freshly initialized target starts out invulnerable for the configured duration.
		ResetInvulnerabilityState();
	}
	
	/// <summary>
	/// Damage this target by the specified amount
	/// </summary>
	public void Damage (int amount) 
	{
		// This flag is set on every call, even when the hit is ignored below.
		ShooterGameplayManager.damed_Target = true;
		
		// do not go further if the target has just been hit
		if(!isEnabled || isInvulnerable) 
		{
			return;
		}
		
		// Each accepted hit restarts the invulnerability window, so rapid repeat hits count once.
		ResetInvulnerabilityState();	
		// Keeps the value within 0..hp. For example, hp 3, current 1 and amount 5 gives 0.
		currentHP = Mathf.Clamp(currentHP- amount, 0, hp);
		
		GSM.Instance.SFX.PlayOneShot("SFX_Tank_Hit", GSM.DefaultSFXOptions, StringConstants.AudioCategorySFX);
		
		// fire event
		if (IsCompletelyDamage()) 
		{
			// play vfx if target is dead
			#region NEW VERSION
			
			if(type == PartType.Tracks)
			{
				GSM.Instance.Particles.GetAndPlayParticles( "Explosion1", this.transform.position);
			}
			
			else
			{
				GSM.Instance.Particles.GetAndPlayParticles( "Explosion1", this.transform.position);
			}
			
			#endregion
			
			// play any sfx here...
			if(type != PartType.Tracks) 
			{
				// Random.Range with ints excludes the maximum, so this gives 0 or 1 with even
				// odds.
				if(Random.Range(0, 2) > 0)
				{
					// sfxDestroyed needs at least one entry for non-Tracks parts. With a single
					// entry both branches play the same clip.
					GSM.Instance.SFX.PlayOneShot(sfxDestroyed[0], GSM.DefaultVoiceOverOptions, StringConstants.AudioCategoryVO);
				}
				else
				{
					GSM.Instance.SFX.PlayOneShot(sfxDestroyed[sfxDestroyed.Length - 1], GSM.DefaultVoiceOverOptions, StringConstants.AudioCategoryVO);
				}
			}
	
			if (onDamaged != null) 
			{
				onDamaged(this);
			}
			if(gameObject.name == "WeakSpot3 - Tracks"){
				Debug.Log("Debug move on");
				// The string must match the coroutine method name exactly.
				StartCoroutine("DisableParentGameObject");
			}
			
			
		}
		// otherwise show hit indicator...
		else 
		{
			ShowHitReticules();
			
			int index = Random.Range(0, 2);
			string composedVoHitKey = index > 0
				? ShooterGameConstants.Instance.GetData("Audio/TargetHit1")
					: ShooterGameConstants.Instance.GetData("Audio/TargetHit2");
			
			GSM.Instance.SFX.PlayOneShot(composedVoHitKey, GSM.DefaultVoiceOverOptions, StringConstants.AudioCategoryVO);

			if(onHit != null) 
			{
				onHit(this);
			}
		}
	}
	
	IEnumerator DisableParentGameObject()
	{

		// After 1.5 s the part lowers. After another 1 s it is disabled, which also hides its
		// reticules.
		yield return new WaitForSeconds(1.5f);
			anim.SetTrigger("MoveDown");
		yield return new WaitForSeconds(1f);
			Disable();
	}

	void OnEnable () {
		// anim and ExplosionParticle must be assigned before the object is enabled.
		ExplosionParticle.SetActive(false);

			anim.SetBool("MoveUp", true);
			// Clears MoveUp after 1 s so the raise plays only once.
			StartCoroutine("MoveBack");
		
		
	}

		IEnumerator MoveBack () {
		yield return new WaitForSeconds(1f);
		anim.SetBool("MoveUp", false);

		}


		
		
	
	/// <summary>
	/// Disables the target
	/// </summary>
	public void Disable() 
	{
		isEnabled = false;
		// hide the reticules
		for(int i = 0; i < targetReticules.Length; i++) 
		{
			targetReticules[i].enabled = false;
			targetReticulesHit[i].enabled = false;

		}
		
		// disable this script
		enabled = false;
	}
	
	/// <summary>
	/// Enables the target
	/// </summary>
	public void Enable() 
	{
		enabled = true;
		isEnabled = true;
		
		// Enabling also grants a fresh invulnerability window.
		ResetInvulnerabilityState();
		ShowNormalReticules();
	}
	
	/// <summary>
	/// Runs the target renderer effect.
	/// </summary>
	private void RunTargetRendererEffect() 
	{
		for(int i = 0; i < activeRenderers.Length; i++) 
		{
		}
	}
	
	private void ShowHitReticules() 
	{
		for(int i = 0; i < targetReticules.Length; i++) 
		{
			targetReticules[i].enabled = false;
			targetReticulesHit[i].enabled = true;
		}
		
		// Update switches back to targetReticules after showHitReticuleDuration.
		activeRenderers = targetReticulesHit;
		hitReticuleShown = true;
		showHitReticuleTrigger = 0.0f;
	}
	
	private void ShowNormalReticules() 
	{
		for(int i = 0; i < targetReticules.Length; i++) 
		{
			targetReticules[i].enabled = true;
			targetReticulesHit[i].enabled = false;
		}	
		
		activeRenderers = targetReticules;
	}
	
	/// <summary>
	/// Determines whether this instance is completely damage.
	/// </summary>
	/// <returns><c>true</c> if instance is completely damage; otherwise, <c>false</c>.</returns>
	private bool IsCompletelyDamage() 
	{
		// Hit points are clamped at 0, so this is true exactly when they reach 0.
		return currentHP <= 0;
	}
}
