/*
 * Moves a character's projectile by stepping its parent's local position toward the parent's
 * origin at initialSpeed, and destroys the parent when it touches its target or the target's
 * parent. Start records the starting position, plays an optional looping sound and subscribes to
 * game-complete, pause and resume events. Those handlers flip isInitialized and isPlaying, which
 * gate FixedUpdate, and OnDestroy unsubscribes them.
 */
using UnityEngine;

public class CharacterAmmo : BaseAmmo 
{
	public Transform particleSystemObject;
	
	public SoundID_Path shooterLooping;
	public SoundID_Path successShot;
	public AutoDestroyParticles[] persistAfterDestroy;
	
	void OnDestroy()
	{
		isDestroyed =true;
		RemoveListeners();
		target = null;
		particleSystemObject = null;
		shooterLooping = null;
		successShot =null;
		persistAfterDestroy = null;
	}
	
	private void Start()
	{
		StoreInitialQuadrant();
		
		if(shooterLooping.soundID.Length>0)
		{
			ElletecAudioController.CreateSound(shooterLooping.soundID,"SFX",shooterLooping.GetSoundName(),null,transform);
		}
		
		AddListeners();
	}
	
	Vector3 initialTransform;
	bool reachedEnd = false;
	
	private void FixedUpdate()
	{
		if(!isInitialized || reachedEnd ||!isPlaying)
			return ;
		
		// Negating the normalized position gives a step of initialSpeed*deltaTime pointing back
		// toward the local origin.
		Vector3 temp = -transform.parent.localPosition.normalized*initialSpeed*Time.deltaTime;
		
		temp = transform.parent.localPosition + temp;
		
		// SameQuadrant compares the new position with the start by their dot product. For example,
		// starting at (10,0,0) with a step of 4, the positions go 6, then 2, then -2; at -2 the
		// dot is -20, so the parent snaps to zero and motion stops.
		if(SameQuadrant(temp))
		{
			transform.parent.localPosition = temp;
		}
		else
		{
			reachedEnd = true;
			transform.parent.localPosition= Vector3.zero;
		}
	}
	
	//==========================disintrigration
	
	public void OnTriggerEnter(Collider other)// only done on char ammo
	{
		// If the target is already destroyed, any contact removes this projectile and hands its
		// particles off to finish on their own.
		if(target.tGameObject ==null)
		{
			DestroyLeftoverParticles();
			Destroy(transform.parent.gameObject);
			return;
		}
		
		if(target!=null && other.gameObject==target.tGameObject && gameObject.tag!= "CharacterDummyAmmoTag")
		{
			if(successShot.soundID.Length>0)
			{
				ElletecAudioController.CreateSound(successShot.soundID,"SFX",successShot.GetSoundName());
			}
			DestroyLeftoverParticles();
			Destroy(transform.parent.gameObject);
		}
		
		// A hit also counts when the collider is the target's parent, so a target nested under
		// another collider object still ends the shot.
		if(target!=null && target.tGameObject.transform.parent== other.gameObject.transform)
		{
			if(successShot.soundID.Length>0)
			{
				ElletecAudioController.CreateSound(successShot.soundID,"SFX",successShot.GetSoundName());
			}
			DestroyLeftoverParticles();
			Destroy(transform.parent.gameObject);
		}
	}
	
	void DestroyLeftoverParticles()
	{
		for(int i=0;i<persistAfterDestroy.Length;i++)
		{
			// Each particle object is detached first so it survives the parent's Destroy and then
			// removes itself.
			persistAfterDestroy[i].gameObject.transform.parent = null;
			persistAfterDestroy[i].BeginSelfDesturct();
		}
	}
	
	void StoreInitialQuadrant()
	{
		initialTransform=transform.parent.localPosition;
	}
	
	bool SameQuadrant(Vector3 temp)
	{
		if(Vector3.Dot(temp,initialTransform)>=0)
			return true;
		
		return false;
	}
	
	//======================================================pause and stuff
	
	protected void OnAppPaused () {
		isPlaying = false;
	}
	
	protected void OnAppResumed () {
		isPlaying = true;
	}
	
	protected void OnGameComplete () {
		isInitialized = false;
		isPlaying = false;
	}
	
	protected void AddListeners()
	{
		if(VehicleEngineWorld.VEWinstance != null)
		{
			VehicleEngineWorld.VEWinstance.OnGameComplete += OnGameComplete;
		}
		
		if(MiniGamePause.Instance !=null)
		{
			MiniGamePause.Instance.ApplicationPaused+=OnAppPaused;
			MiniGamePause.Instance.ApplicationResumed+=OnAppResumed;
		}
	}
	
	protected void RemoveListeners()
	{
		if(VehicleEngineWorld.VEWinstance != null)
		{
			VehicleEngineWorld.VEWinstance.OnGameComplete -= OnGameComplete;
		}
		
		if(MiniGamePause.Instance !=null)
		{
			MiniGamePause.Instance.ApplicationPaused-=OnAppPaused;
			MiniGamePause.Instance.ApplicationResumed-=OnAppResumed;
		}
	}
	
}
