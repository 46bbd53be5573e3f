/*
 * Drives the player vehicle in a three-lane runner: swipes move it between lanes, taps fire at the
 * current lane, and FixedUpdate keeps raising the character's speed. A swipe tweens a separate
 * lane tracker, and this transform copies the tracker's x on each step until the tween's callback
 * lands it. A hit by enemy ammo or an obstacle drops speed to a fixed value and sets a recovery
 * acceleration, which returns to the normal rate after timeToRecover seconds. Nothing runs until
 * Initialize is called; it adds the pause, resume and game-complete listeners, which are removed
 * on completion or destruction.
 */
using UnityEngine;
using System.Collections;

public class VECharacterController : MonoBehaviour, ShootingTarget
{
    //constant tags
	public const string ObstacleTag = "OBSTACLE";
	public const string EnemyAmmoTag = "EnemyAmmo";
	public const string CharacterAmmoTag = "characterammo";
	public const string DummyTargetTag = "dummytargettag";
	public const string CharacterDummyAmmoTag = "CharacterDummyAmmoTag";

    //to identify the lane
    public enum	Lanes
	{
		LEFT,
		MIDDLE,
		RIGHT		
	}
	
	public Collider playerSwipeCollider;
	/// <summary>
	/// Lane x positions: the right lane is at +rightOffset, the left at -leftOffset and the middle
	/// at 0.
	/// </summary>
	public float rightOffset = 0f;
	public float leftOffset = 0f;

    //variables to take care of swipe animation
	public float swipeDuration;
	/// <summary>
	/// This is the object the lane tween moves; this transform follows its x.
	/// </summary>
	public Transform CharacterLaneTracker;
	/// <summary>
	/// True from the start of a lane tween until its completion callback; it blocks firing and
	/// makes CheckForSwipe copy the tracker's x.
	/// </summary>
	protected bool swipeAnimationInProgress = false;
    /// <summary>
    /// Per-direction flags stop the same direction from repeating mid-tween, while the opposite
    /// direction may still start and replace them.
    /// </summary>
    private bool rightSwipeInProgress = false;
    private bool leftSwipeInProgress = false;
	public float accelerationPerSecond;
	/// <summary>
	/// Speed set on each hit, and the starting point of the recovery ramp.
	/// </summary>
	public float speedOnDeaacceleration;
	public Character character;
	public bool isInitialized;
	
	public GameObject leftLaneMarker;
	public GameObject rightLaneMarker;
	public GameObject middleLaneMarker;
	
	public CharacterAnimationSystem characterAnimation;
	public bool useFullScreenLaneSwipe = true;
    public string obstacleHitAnimation = "been_attacked";
    public string enemyAmmoHitAnimation = "been_attacked";
	public TapRecognizer tapRecognizer;
	
	public EnemyTargetLocker enemyTargetLocker;
	
	public float swipeSpeedMultiplier =6f;
    public SoundID_Path swipeLanes;
    public SoundID_Path enemyAmmoHit;
    public SoundID_Path[] hitByEnemyVO;
    public SoundID_Path hitByObstacleVO;
    public SoundID_Path hitObstacle;       
    public SoundID_Path PlayerShootSFX;  
	
	private enum AnimationStates
	{
		IDLE,
		LEFTLEAN,
		RIGHTLEAN,
		COLLISION		
	}

	protected bool isAccelerating = true;
	protected Lanes currentLane = Lanes.MIDDLE;
	protected float hitSpeed;
	
	public bool isPlaying = true;
	
	//dynamic slow down when attacked
	[HideInInspector]
	public float updatedAccleration ;
	/// <summary>
	/// Seconds since the last recovery ramp started; UpdateAccelration only starts a new ramp once
	/// this exceeds timeToRecover.
	/// </summary>
	protected float elapsedTime;
	public float timeToRecover = 3;
	
	/// <summary>
	/// The last controller to wake; OnDestroy clears it only if it still points to this one.
	/// </summary>
	public static VECharacterController Instance;
	
	protected void Awake()
	{
		isInitialized = false;
		isPlaying = true;
		Instance = this;
	}
	
	//We animate this all character animation to set animator speed
	protected void Start () 
	{
		// Turn clips play faster by swipeSpeedMultiplier, which shortens the swipeDuration
		// computed below; shooting clips run at double speed.
		animation["turn_right"].speed = swipeSpeedMultiplier;
		animation["turn_left"].speed = swipeSpeedMultiplier;
		animation["low_left_shoot"].speed = 2;
		animation["low_right_shoot"].speed = 2;
		animation["low_mid_shoot"].speed = 2;
		animation["high_left_shoot"].speed = 2;
		animation["high_right_shoot"].speed = 2;
		animation["high_mid_shoot"].speed = 2;
		updatedAccleration = accelerationPerSecond;
		
		// Example: a 1.2 s turn clip at speed 6 gives 0.2 s.
		swipeDuration = animation.GetClip("turn_right").length / animation["turn_right"].speed;
	}
	
	protected void FixedUpdate () 
	{
		if(isInitialized && isPlaying)
		{
			CheckForSwipe();
			UpdateSpeed();
			// Counting pauses while not playing; once it passes timeToRecover, the normal rate is
			// restored on every step.
			elapsedTime += Time.deltaTime;
			
			if (elapsedTime > timeToRecover)
			{
				updatedAccleration = accelerationPerSecond;
			}
		}
	}
	
	protected void OnDestroy()
	{
		RemoveListeners();

		playerSwipeCollider = null;
		CharacterLaneTracker = null;
		character = null;
		
		leftLaneMarker = null;
		rightLaneMarker = null;
		middleLaneMarker = null;

		enemyTargetLocker = null;
		
		if(Instance == this)
			Instance = null;

        hitByObstacleVO = null;
        hitByEnemyVO = null;
        swipeLanes = null;
        enemyAmmoHit = null;
        characterAnimation = null;
        tapRecognizer = null;
		
	}
	
    #region EventHandlers
    public void OnTriggerEnter(Collider other)
    {

		if(other.gameObject.tag == EnemyAmmoTag)
		{
			
			// The slowdown comes from SpeedSet and the recovery rate; isAccelerating is true again
			// before this method returns.
			isAccelerating = false;
			// This must run before SpeedSet because the recovery rate comes from the speed before
			// the hit: speed 30, hit speed 10 and 3 s recovery give about 6.67 per second.
			UpdateAccelration();
			character.SpeedSet(speedOnDeaacceleration);
			gameObject.GetComponent<CameraRumble>().StartCameraRumble();
			characterAnimation.StartAnimation(enemyAmmoHitAnimation, CharacterAnimationStates.HIT, true);
			isAccelerating = true;




            if (enemyAmmoHit.soundID.Length > 0 )
			{            
                ElletecAudioController.CreateSound(enemyAmmoHit.soundID, "SFX", enemyAmmoHit.GetSoundName(), null, null, false, 1.0f, true, null);
			}

            if (hitByEnemyVO.Length > 0 && MiniGameVOManager.Instance != null)
            {
                // With int bounds, Random.Range excludes the maximum, so the index runs from 0 to
                // Length-1.
                int index = Random.Range(0, hitByEnemyVO.Length);
                MiniGameVOManager.Instance.PlayVO(hitByEnemyVO[index].GetSoundName());
            }
			
            VehicleEngineWorld.VEWinstance.EnemyAmmoHit();
        }
		
        if(other.gameObject.tag == ObstacleTag)
		{
            isAccelerating = false;
			UpdateAccelration();
			character.SpeedSet(speedOnDeaacceleration);
			gameObject.GetComponent<CameraRumble>().StartCameraRumble();
            characterAnimation.StartAnimation(obstacleHitAnimation, CharacterAnimationStates.HIT, true);
            isAccelerating = true;
			VehicleEngineWorld.VEWinstance.ObstacleHit();

			if(hitByObstacleVO.soundID.Length > 0 && MiniGameVOManager.Instance != null)
            {
				MiniGameVOManager.Instance.PlayVO(hitByObstacleVO.GetSoundName());
			}

            if(hitObstacle.soundID.Length > 0 )
			{            
                ElletecAudioController.CreateSound(hitObstacle.soundID, "SFX", hitObstacle.GetSoundName(), null, null, false, 1.0f, true, null);
            }
			
        }
    }
    #endregion
    
	public void UpdateAccelration()
	{
		if(elapsedTime > timeToRecover)
		{
			elapsedTime = 0;
			// A new ramp starts only when the previous one has ended; a hit during recovery keeps
			// the current rate and elapsed time.
			updatedAccleration = (character.GetSpeed() - speedOnDeaacceleration)/timeToRecover;
		}
	}
	
    #region Environment Set
    /// <summary>
    /// Must be called before swipes, taps or speed updates take effect; it also enables the tap
    /// recognizer and adds the listeners.
    /// </summary>
    public void Initialize()
    {
        isInitialized = true;
        enemyTargetLocker.Initialize();
        CharacterTargetLocker characterLocker = this.gameObject.GetComponent<CharacterTargetLocker>();
        if(characterLocker!=null)
            characterLocker.Initialize();
        tapRecognizer.enabled = true;
        AddListeners();
    }
    #endregion
    #region Swipe Policy
    public Lanes GetCurrentLane()
    {
        return currentLane;
    }
    #region Swiping Animation

    protected void CheckForSwipe()
    {
        if (swipeAnimationInProgress)
        {
            // Each physics step copies the tracker's tweened x onto the character and keeps y and
            // z.
            Vector3 currentPosition = transform.localPosition;
            currentPosition.x = CharacterLaneTracker.localPosition.x;
            transform.localPosition = currentPosition;
        }
    }

    #endregion
    #endregion

    #region Swipe Inputs
    /// <summary>
    /// <comments>
    /// for swipe controls. the GestureRecognizer component in the script will have the name of the VEPlayer gameObject in order to listen to all the gestures on the screen.
    /// if you need to implement swipe just for a particular part of screen then name the particular part of screen as the gesture recognizer name , the selection is handled for you in the HandleOnGestureEvent method.
    /// </comments>
    /// </summary>
    protected void HandleOnGestureEvent(Gesture gesture)
    {
        if (!isInitialized || !isPlaying)
            return;

        if(gesture is SwipeGesture)
        {
            SwipeGesture swipeGesture = (SwipeGesture)gesture;

            // With full-screen swipes off, only swipes that start on an object named like
            // playerSwipeCollider's object count.
            if(!useFullScreenLaneSwipe)
            {
                if (swipeGesture.StartSelection == null)
                {
                    return;
                }

                if(gesture.StartSelection.name != playerSwipeCollider.name)
                {
                    return;
                }
            }

            if(swipeGesture.Direction == FingerGestures.SwipeDirection.Right)
            {
                // Blocked in the right lane, while the animation system refuses a swipe, or while
                // a right swipe is already under way.
                if(currentLane != Lanes.RIGHT  && characterAnimation.CanTransition(CharacterAnimationStates.SWIPE) &&  !rightSwipeInProgress )
                {
                    RightSwipe();
                }
            }

            if(swipeGesture.Direction == FingerGestures.SwipeDirection.Left)
            {
                if(currentLane != Lanes.LEFT  && characterAnimation.CanTransition(CharacterAnimationStates.SWIPE)  &&  !leftSwipeInProgress)
                {
                    LeftSwipe();
                }
            }
         }
		
		if(gesture is TapGesture )
		{
			// Fires only when no lane tween is running and the cutscene flags are equal, as before
			// a cutscene starts or after it ends.
			if(characterAnimation.CanTransition(CharacterAnimationStates.SHOOTBEFOREFIRE) && !swipeAnimationInProgress && character.CutSceneStarted == character.CutSceneEnded)
			{
                Fire();

                if (PlayerShootSFX.soundID.Length > 0)
				{            
                    ElletecAudioController.CreateSound(PlayerShootSFX.soundID, "SFX", PlayerShootSFX.GetSoundName(), null, null, false, 1.0f, true, null);
				}
				
			}
		}
    }

    protected void Fire()
    {
		TargetLocker tLocker = gameObject.GetComponent<TargetLocker>();
		// Fires at the lane the character is logically in, which changes as soon as a swipe
		// starts.
		tLocker.Fire(currentLane);
    }

    protected void RightSwipe()
    {
        // Starting from the current position keeps y and z, so only x changes; for example, MIDDLE
        // to RIGHT targets x = rightOffset.
        Vector3 targetPositon = transform.localPosition;
        switch (currentLane)
        {
            case Lanes.LEFT:
                targetPositon.x = 0;
                break;
            case Lanes.MIDDLE:
                targetPositon.x = rightOffset;
                break;
            case Lanes.RIGHT:
                Debug.LogError("Right Swipe, VECharacter Controller, Already in right Lane, right swipe should not be possible");
                break;
        }

        characterAnimation.StartAnimation("turn_right", CharacterAnimationStates.SWIPE, true);

        // The right turn tween takes the full clip time, the same as the left turn.
        swipeDuration = animation.GetClip("turn_right").length / animation["turn_right"].speed;

        // The tween starts from this transform's position but moves the tracker, and
        // LeanAnimationCompleteCallBack runs when it ends.
        ElletecHelper.Tween<TweenPosition>(CharacterLaneTracker.gameObject, transform.localPosition, targetPositon, swipeDuration, null, new EventDelegate(LeanAnimationCompleteCallBack));
        swipeAnimationInProgress = true;
        rightSwipeInProgress = true;
        leftSwipeInProgress = false;

        // The lane changes immediately, so an opposite swipe during the tween is judged from the
        // new lane.
        if (currentLane == Lanes.LEFT)
        {
            currentLane = Lanes.MIDDLE;
        }
        else if (currentLane == Lanes.MIDDLE)
        {
            currentLane = Lanes.RIGHT;
        }

        if (swipeLanes.soundID.Length > 0)
		{            
            ElletecAudioController.CreateSound(swipeLanes.soundID, "SFX", swipeLanes.GetSoundName(),null, null, false, 1.0f, true, null);
		}
		

    }

    protected void LeftSwipe()
    {
        Vector3 targetPositon = transform.localPosition;
        switch (currentLane)
        {
            case Lanes.LEFT:
                Debug.LogError("Left Swipe, VECharacter Controller, Already in left Lane, left swipe should not be possible");
                break;
            case Lanes.MIDDLE:
                // The left lane sits at negative x, so leftOffset is given as a positive distance.
                targetPositon.x = -leftOffset;
                break;
            case Lanes.RIGHT:
                targetPositon.x = 0;
                break;
        }

        characterAnimation.StartAnimation("turn_left", CharacterAnimationStates.SWIPE, true);

        swipeDuration = animation.GetClip("turn_left").length / animation["turn_left"].speed;

        ElletecHelper.Tween<TweenPosition>(CharacterLaneTracker.gameObject, transform.localPosition, targetPositon, swipeDuration, null, new EventDelegate(LeanAnimationCompleteCallBack));
        swipeAnimationInProgress = true;
        leftSwipeInProgress = true;
        rightSwipeInProgress = false;

        if (currentLane == Lanes.RIGHT)
        {
            currentLane = Lanes.MIDDLE;
        }
        else if (currentLane == Lanes.MIDDLE)
        {
            currentLane = Lanes.LEFT;
        }


        if (swipeLanes.soundID.Length > 0 )
        {            
            ElletecAudioController.CreateSound(swipeLanes.soundID, "SFX", swipeLanes.GetSoundName(), null, null, false, 1.0f, true, null);
		}
    }

    /// <summary>
    /// Clears all swipe flags, removes the finished tween component from the tracker, and snaps
    /// this transform's x to the tracker's final x.
    /// </summary>
    protected void LeanAnimationCompleteCallBack()
    {
        swipeAnimationInProgress = false;
        leftSwipeInProgress = false;
        rightSwipeInProgress = false;
        if (CharacterLaneTracker.GetComponent<TweenPosition>() != null)
            Destroy(CharacterLaneTracker.GetComponent<TweenPosition>());

        Vector3 finalPosition = transform.localPosition;
        finalPosition.x = CharacterLaneTracker.localPosition.x;
        transform.localPosition = finalPosition;

    }
    #endregion

    #region speed
    protected void UpdateSpeed()
    {
		// Speed grows by rate times step time: at 6 per second and a 0.02 s step, it rises 0.12
		// per step.
		if(isAccelerating)
			character.SpeedUp(Time.deltaTime * updatedAccleration);

    }
    #endregion


    #region VEWListeners
    protected IEnumerator AddPanelAdvanceListeners()
    {
        yield return null;//this is needed for gestures to properly initialize!
        // The swipe recognizer is looked up on the tap recognizer's object, and both recognizers
        // route to HandleOnGestureEvent.
        tapRecognizer.GetComponent<SwipeRecognizer>().OnGesture += HandleOnGestureEvent;
        tapRecognizer.OnGesture += HandleOnGestureEvent;
    }

    protected void RemovePanelAdvanceListeners()
    {
        tapRecognizer.GetComponent<SwipeRecognizer>().OnGesture -= HandleOnGestureEvent;
        tapRecognizer.OnGesture -= HandleOnGestureEvent;
    }
    #endregion

    #region MiniGame Player Listeners
    /// <summary>
    /// Pausing stops the work in FixedUpdate and gesture handling; resuming adds the gesture
    /// handlers back a frame later through the coroutine.
    /// </summary>
    protected void OnAppPaused()
    {
        isPlaying = false;
        tapRecognizer.enabled = false;
        RemovePanelAdvanceListeners();
    }

    protected void OnAppResumed()
    {
        isPlaying = true;
        tapRecognizer.enabled = true;
        StartCoroutine(AddPanelAdvanceListeners());
    }
    #endregion

    #region VE Listeners
    /// <summary>
    /// Clearing isInitialized stops FixedUpdate's work and gesture handling, and then every
    /// listener is removed.
    /// </summary>
    protected void OnGameComplete()
    {
        isInitialized = false;
        tapRecognizer.enabled = false;
        RemoveListeners();
    }
    #endregion

    /// <summary>
    /// Gesture handlers are added a frame later through the coroutine, while the world and pause
    /// handlers are added at once when their singletons exist.
    /// </summary>
    protected void AddListeners()
    {
        if (VehicleEngineWorld.VEWinstance != null)
        {
            VehicleEngineWorld.VEWinstance.OnGameComplete += OnGameComplete;
        }

        StartCoroutine(AddPanelAdvanceListeners());

        if (MiniGamePause.Instance != null)
        {
            MiniGamePause.Instance.ApplicationPaused += OnAppPaused;
            MiniGamePause.Instance.ApplicationResumed += OnAppResumed;
        }
    }

    protected void RemoveListeners()
    {
        if (VehicleEngineWorld.VEWinstance != null)
        {
            VehicleEngineWorld.VEWinstance.OnGameComplete -= OnGameComplete;
        }

        RemovePanelAdvanceListeners();

        if (MiniGamePause.Instance != null)
        {
            MiniGamePause.Instance.ApplicationPaused -= OnAppPaused;
            MiniGamePause.Instance.ApplicationResumed -= OnAppResumed;
        }
    }
    #region ShootingTarget Members

    public GameObject tGameObject
    {
        get { return gameObject; }
    }

    /// <summary>
    /// Lane reports the current lane, and its setter ignores the value; the Trajectory setter does
    /// the same, so Trajectory stays STRAIGHT.
    /// </summary>
    public VECharacterController.Lanes Lane
    {
        get
        {
            return currentLane;
        }
        set
        {

        }
    }

    BaseWeapon.TrajectoryType trajectory = BaseWeapon.TrajectoryType.STRAIGHT;
    public BaseWeapon.TrajectoryType Trajectory
    {
        get
        {
            return trajectory;
        }
        set
        {

        }
    }

    public void TargetOnDestroy()
    {
    }

    #endregion
}
