using System;
using UnityEngine;

/// <summary>
/// Moves the player (mainCharacter) and the fleeing enemy (secondaryCharacter) forward each physics
/// step, reports the gap to VehicleEngineWorld, and raises CharacterCallBack when the player
/// crosses the next environment or side-object boundary.
/// </summary>
public class Character : MonoBehaviour
{
    public event Action<Enums.CharacterCalls> CharacterCallBack;
	
	public ContainerCharacter mainCharacter,secondaryCharacter;

	public Camera characterCamera;

	[HideInInspector]
	public float  sideObjectLimit;

	/// <summary>
	/// targetDistanceForShootingEnemy is the gap at which the player's speed is locked to the
	/// enemy's; the other two are passed to VehicleEngineWorld.UpdateDistance as its thresholds.
	/// </summary>
	public float targetDistanceForShootingEnemy, targetDistanceForCutScene, targetHUDDistanceToStopShooting;


	[Serializable]
	public class ContainerCharacter
	{
		public GameObject character;
		public float speed;
		public float maxSpeed = 100f;
		
		public void Clear()
		{
			character = null;
		}
	}

	public SoundID_Path jetSkiDriving;

	private bool isInitialized = false;	
	private Vector3 environmentLimit, initialPosition, initialSideObjectCover;

	private bool reachedTargetDistance = false, cutSceneEnded = false, cutSceneStarted = false;

	public bool ReachedTargetDistance
	{
		get { return reachedTargetDistance; }
	}
	
	public bool CutSceneEnded
	{
		get { return cutSceneEnded; }
	}

	public bool CutSceneStarted
	{
		get { return cutSceneStarted; }
	}

	public static string MiniGameSoundPath;

	public string miniGameSoundPath;

	public SoundID_Path cutsceneVO;

	private bool cutsceneVOStarted = false;

	void Awake ()
	{	
		// Copied to a static in Awake so other components can read the path without holding a
		// reference to this instance.
		MiniGameSoundPath = miniGameSoundPath;
	}

	void OnDestroy ()
	{
		characterCamera = null;
		
		secondaryCharacter.Clear();
		secondaryCharacter = null;
		
		mainCharacter.Clear();
		mainCharacter = null;

		CharacterCallBack = null;

		jetSkiDriving = null;
		cutsceneVO = null;

		RemoveListeners();
	}

	void FixedUpdate()
	{
		if (isInitialized && isPlaying)
		{
			// Both riders move along local +z only. The gap is enemy z minus player z, so it
			// shrinks while the player is faster.
			Vector3 displacementVector = Vector3.forward * mainCharacter.speed * Time.deltaTime;

			// Move the character 
			mainCharacter.character.transform.localPosition += displacementVector;
			secondaryCharacter.character.transform.localPosition  += Vector3.forward*secondaryCharacter.speed*Time.deltaTime;

			bool distanceAchieved = false;
		
			// Update the speed counter
			bool distanceHUDAchieved = VehicleEngineWorld.VEWinstance.UpdateDistance(
				secondaryCharacter.character.transform.localPosition.z - mainCharacter.character.transform.localPosition.z, 
				targetDistanceForCutScene, out distanceAchieved, 
				targetHUDDistanceToStopShooting);



			// reachedTargetDistance is latched once and never cleared here; after that SpeedUp,
			// SpeedDown and SpeedSet all do nothing.
			if(distanceAchieved && !reachedTargetDistance)
				SetGameStateLevelEnd();
			if(distanceHUDAchieved)
			{
				// Close enough: matching speeds freezes the gap at its current value. Otherwise
				// the player gains 0.3 per physics step until the gap drops below the threshold.
				if(Mathf.Abs(
						mainCharacter.character.transform.localPosition.z - 
						secondaryCharacter.character.transform.localPosition.z) 
						< targetDistanceForShootingEnemy)
				{
					mainCharacter.speed = secondaryCharacter.speed;
					cutSceneEnded = true;
				}
				else
				{
					// Guarded by cutsceneVOStarted, so the voice line plays at most once per
					// instance even though this branch runs every step.
					if (!cutsceneVOStarted && cutsceneVO.soundID.Length > 0 && MiniGameVOManager.Instance != null)
					{
						MiniGameVOManager.Instance.PlayVO(cutsceneVO.GetSoundName(), null);
						cutsceneVOStarted = true;
					}

					mainCharacter.speed += 0.3f;
					cutSceneStarted = true;
				}
			}


			// Check if the characer has reached the environment edge
			if(mainCharacter.character.transform.localPosition.z - initialPosition.z >= environmentLimit.z)
			{
				// Notify the spawner on the new position,so it will spawn new structures
				CharacterCallBack(Enums.CharacterCalls.REACHED_ENVIRONMENT_EDGE);
				// Update the next position
				initialPosition.z += environmentLimit.z;
			}

			// A sideObjectLimit of zero or less turns this callback off.
			if(mainCharacter.character.transform.localPosition.z - initialSideObjectCover.z > sideObjectLimit && sideObjectLimit>0)
			{
				// Notify the spawner on the new position,so it will spawn new structures
				CharacterCallBack(Enums.CharacterCalls.REACHED_CAMERA_LIMIT);
				// Update the next position
				initialSideObjectCover.z += sideObjectLimit;
			}
		}		
	}

	public void PlayVO(string soundID, string path)
	{

	}

	/// <summary>
	/// Sets the environment limit, until where the environment is 
	/// </summary>
	/// <param name="limit">Limit.</param>
	public void SetEnvironmentLimit(float limit)
	{
		environmentLimit = Vector3.forward*limit;
	}
	
	/// <summary>
	/// Speeds up the player
	/// </summary>
	/// <param name="speedUp">Speed up.</param>
	public void SpeedUp(float speedUp)
	{
		// The cap is checked before adding, so speed can end above maxSpeed by up to one speedUp
		// step.
		if(!reachedTargetDistance && mainCharacter.speed < mainCharacter.maxSpeed)
			mainCharacter.speed +=speedUp;
	}

	/// <summary>
	/// Speeds down the player
	/// </summary>
	/// <param name="speedDown">Speed down.</param>
	public void SpeedDown(float speedDown = 0)
	{
		if(reachedTargetDistance)
			return;

		if(mainCharacter.speed > 0 )
			mainCharacter.speed -= speedDown;

		// Called with no argument (0), this is a full stop rather than a zero-size decrease.
		if(speedDown == 0)
			mainCharacter.speed = 0;
	}

	/// <summary>
	/// Sets the player's speed
	/// </summary>
	/// <param name="targetSpeed">Target speed.</param>
	public void SpeedSet(float targetSpeed)
	{
		if(reachedTargetDistance)
			return;

		// Values outside 0..maxSpeed are ignored and the current speed is kept.
		if(targetSpeed >= 0 && targetSpeed <= mainCharacter.maxSpeed)
			mainCharacter.speed = targetSpeed;
	}

	/// <summary>
	/// Clears the Character settings when game begins
	/// </summary>
	public void Initialize()
	{
		// Boundary tracking restarts at zero, so it assumes the player starts near local z = 0.
		isInitialized = true;
		initialPosition = Vector3.zero;
		initialSideObjectCover = Vector3.zero;

		GetComponentInChildren<VECharacterController>().Initialize();

		if(jetSkiDriving.soundID.Length > 0)
			ElletecAudioController.CreateSound(jetSkiDriving.soundID, "SFX", jetSkiDriving.GetSoundName(), null, transform, true, 1f, false, null);
		
		if(backgroundMusic.soundID.Length > 0)
			ElletecAudioController.CreateSound(backgroundMusic.soundID, "BACKGROUND", backgroundMusic.GetSoundName(), null, transform, true, 1f, false, null);

		AddListeners();
		// The voice manager is added here at runtime, and later calls reach it through
		// MiniGameVOManager.Instance.
		gameObject.AddComponent<MiniGameVOManager>();
	}

	/// <summary>
	/// Sets the side objects limit    This distance should be 
	/// proportional to the character's  speed
	/// </summary>
	/// <param name="_sideObjectLimit">Side object limit.</param>
	public void SetSideObjectsLimit(float _sideObjectLimit)
	{
		sideObjectLimit = _sideObjectLimit;
	}

	/// <summary>
	/// Gets the speed.
	/// </summary>
	/// <returns>The speed.</returns>
	public float GetSpeed()
	{
		return mainCharacter.speed;
	}

	/// <summary>
	/// Gets the initial distance.
	/// </summary>
	/// <returns>The initial distance.</returns>
	public float GetInitialDistance()
	{
		return secondaryCharacter.character.transform.localPosition.z - mainCharacter.character.transform.localPosition.z;
	}

	/// <summary>
	/// Gets the final distance.
	/// </summary>
	/// <returns>The final distance.</returns>
	public float GetFinalDistance()
	{
		// Returns the shooting threshold, not a measured distance.
		return targetDistanceForShootingEnemy;
	}

	public void StopMoving()
	{
		isInitialized = false;
	}

	/// <summary>
	/// Sets the game flag to 'Stop Shooting'
	/// </summary>
	private void SetGameStateLevelEnd()
	{
		reachedTargetDistance = true;
	}

	private bool isPlaying = true;

	/// <summary>
	/// Stops movement through isPlaying and pauses all three audio layers. It also clears VOIdle
	/// only when it was already set.
	/// </summary>
	protected void OnAppPaused()
	{
		isPlaying = false;

		if (MiniGameVOManager.Instance != null && MiniGameVOManager.Instance.VOIdle)
			MiniGameVOManager.Instance.VOIdle = false;

		ElletecAudioController.PauseLayer("SFX");
		ElletecAudioController.PauseLayer("BACKGROUND");
		ElletecAudioController.PauseLayer("VO");
	}

	protected void OnAppResumed()
	{
		isPlaying = true;
		
		if (MiniGameVOManager.Instance != null)
			MiniGameVOManager.Instance.VOIdle = true;

		ElletecAudioController.PlayLayer("SFX", false);
		ElletecAudioController.PlayLayer("BACKGROUND", false);
		ElletecAudioController.PlayLayer("VO", false);
	}

	/// <summary>
	/// Stops both movement flags. Virtual, so subclasses can keep riders moving after the game
	/// ends.
	/// </summary>
	protected virtual void OnGameComplete()
	{
		Debug.Log("not Here");

		isPlaying = false;
		isInitialized = false;

		ElletecAudioController.StopLayer("SFX");
		ElletecAudioController.StopLayer("BACKGROUND");
		MiniGameVOManager.Instance.DestroyManager();
	}

	public SoundID_Path backgroundMusic;

	/// <summary>
	/// Subscribes only to singletons that already exist when this is called. RemoveListeners
	/// mirrors it.
	/// </summary>
	protected void AddListeners()
	{
		if (VehicleEngineWorld.VEWinstance != null)
			VehicleEngineWorld.VEWinstance.OnGameComplete += OnGameComplete;

		if (MiniGamePause.Instance != null)
		{
			MiniGamePause.Instance.ApplicationPaused += OnAppPaused;
			MiniGamePause.Instance.ApplicationResumed += OnAppResumed;
		}
	}

	protected void RemoveListeners()
	{
		if (VehicleEngineWorld.VEWinstance != null)
			VehicleEngineWorld.VEWinstance.OnGameComplete -= OnGameComplete;

		if (MiniGamePause.Instance != null)
		{
			MiniGamePause.Instance.ApplicationPaused -= OnAppPaused;
			MiniGamePause.Instance.ApplicationResumed -= OnAppResumed;
		}
	}
}
