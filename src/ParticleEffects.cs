using UnityEngine;
using System.Collections;

/// <summary>
/// Component that has references to a particle component and can trigger a delegate event when
/// the particle system has finished and is no longer alive...
/// </summary>
public class ParticleEffects : MonoBehaviour 
{
	public delegate void EffectsCompletedHandler(ParticleEffects particleFX);
	
	/// <summary>
	/// effect finished event...
	/// </summary>
	public event EffectsCompletedHandler onEffectCompleted;
	
	/// <summary>
	/// The key uniquely defining this particle fx
	/// </summary>
	[SerializeField] private string key;
	public string Key
	{
		get {return key;}
	}

	// inform the manager to destroy this script when the particle effect has finished (one shot particle effect usually)
	private bool destroyOnFinished;
	
	// transformation related properties
	[SerializeField] private ParticleSystem ps;
	private Transform myTransform;
	
	// used when waiting for the particle to finish
	private bool checkingIfAlive;
	
	private void Awake() 
	{
		myTransform = transform;
		ResolveParticleSystemReference();	
	}
	
	private void Start()
	{
		// Subscribed in Start and removed in OnDestroy. GSM must still exist when this object is
		// destroyed.
		GSM.Instance.FSM.onGamePause += HandleonGamePause;
		GSM.Instance.FSM.onGameUnpause += HandleonGameUnpause;
	}
	
	private void OnDestroy() 
	{
		GSM.Instance.FSM.onGamePause -= HandleonGamePause;
		GSM.Instance.FSM.onGameUnpause -= HandleonGameUnpause;
		
		onEffectCompleted = null;
		ps = null;
	}
	
	private void OnEnable() 
	{
		ResolveParticleSystemReference();
		// Coroutines stop when the object is disabled, so polling restarts here. If
		// checkingIfAlive is false, the loop exits at once.
		StartCoroutine("CheckIfAlive");
	}
	
	private void HandleonGamePause()
	{
		ps.Pause(true);
	}
	
	private void HandleonGameUnpause()
	{
		ps.Play(true);
	}
	
	/// <summary>
	/// Initialize this instance of particle fx...
	/// </summary>
	public void Initialize() 
	{
		Reset();
	}
	
	public void Reset() 
	{
		checkingIfAlive = false;
		ps.Stop();
		ps.Clear(true);
	}
	
	/// <summary>
	/// Sets the position.
	/// </summary>
	/// <param name="position">Position.</param>
	public void SetPosition(Vector3 position, bool local = false) 
	{
		if (local) 
		{
			myTransform.localPosition = position;
		}
		else 
		{
			myTransform.position = position;
		}
	}
	

	/// <summary>
	/// Play this particle attached to the particle manager script..
	/// </summary>
	public void Play() 
	{
		// ignore more play calls while playing the particle
		if (checkingIfAlive)
		{
			return;
		}
		
		ResolveParticleSystemReference();
		// Stop and Clear come first, so a reused pooled effect starts from an empty state.
		Reset();
		checkingIfAlive = true;
		ps.Play(true);

		
		StartCoroutine( "CheckIfAlive");
	}
	
	/// <summary>
	/// Checks if the particle is still alive and not playing
	/// </summary>
	/// <returns>The if alive.</returns>
	private IEnumerator CheckIfAlive() 
	{
		while (checkingIfAlive) 
		{
			// Polls every 0.2 s. Completion can be reported up to 0.2 s after the particles die.
			yield return new WaitForSeconds(0.2f);
			if (!ps.IsAlive(true) && !ps.isPlaying)
			{
				checkingIfAlive = false;
				// Reset runs before the event, so listeners receive a stopped, cleared effect they
				// can pool.
				Reset();
				
				if (onEffectCompleted != null)
				{
					onEffectCompleted(this);
				}
				
				if (destroyOnFinished)
				{
					Destroy(gameObject);
				}
			}
		}
	}
	
	/// <summary>
	/// Resolves the particle system reference.
	/// </summary>
	private void ResolveParticleSystemReference() 
	{
		// This falls back to the component's own particle system only when none is assigned in the
		// inspector.
		if (ps == null)
		{
			ps = particleSystem;
		}
	}
}
