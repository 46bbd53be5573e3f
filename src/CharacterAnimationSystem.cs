using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the current animation state and an allowed-transition graph. Clips are driven through the
/// legacy Animation component, and the character returns to idle once a clip finishes.
/// </summary>
public class CharacterAnimationSystem : MonoBehaviour
{
	/// <summary>
	/// State map. Holds all the possible states 
	/// the character may be in and returns all possible states given state.
	/// </summary>
	protected Dictionary <CharacterAnimationStates, List<CharacterAnimationStates> > transitionMap
		= new Dictionary<CharacterAnimationStates, List<CharacterAnimationStates> >();
	
	protected CharacterAnimationStates characterState;

	/// <summary>
	/// Dummy string kept so we can track what animation is running at what time.
	/// 
	/// Useful when for some reason you want to find out about what is playing.
	/// </summary>
	protected string currentAnimation = "idle";

	/// <summary>
	/// Assignments that are not allowed from the current state are silently ignored. Every state
	/// used as a key must be added in Awake, or the lookup throws.
	/// </summary>
	public CharacterAnimationStates CharacterState
	{
		get { return characterState; }
		set
		{
			if(transitionMap[characterState].Contains(value))
				characterState = value;
		}
	}

	// Use this for initialization
	void Awake ()
	{
		checkAnimation = false;
		//=====================================================
		//		 STATE TRANSITION GRAPH
		//_____________________________________________________
		List<CharacterAnimationStates> possibleStates = new List<CharacterAnimationStates>();
		possibleStates.Add(CharacterAnimationStates.HIT);
		possibleStates.Add(CharacterAnimationStates.SHOOTBEFOREFIRE);
		possibleStates.Add(CharacterAnimationStates.SWIPE);
		transitionMap[CharacterAnimationStates.IDLE] = possibleStates ;
		
		possibleStates = new List<CharacterAnimationStates>();
		possibleStates.Add(CharacterAnimationStates.HIT);
		possibleStates.Add(CharacterAnimationStates.SHOOTAFTERFIRE);
		transitionMap[CharacterAnimationStates.SHOOTBEFOREFIRE] = possibleStates ;
		
		possibleStates = new List<CharacterAnimationStates>();
		possibleStates.Add(CharacterAnimationStates.HIT);
		possibleStates.Add(CharacterAnimationStates.IDLE);
		possibleStates.Add(CharacterAnimationStates.SWIPE);
		transitionMap[CharacterAnimationStates.SHOOTAFTERFIRE] = possibleStates ;
		
		possibleStates = new List<CharacterAnimationStates>();
		possibleStates.Add(CharacterAnimationStates.IDLE);
		possibleStates.Add(CharacterAnimationStates.SWIPE);
		possibleStates.Add(CharacterAnimationStates.SHOOTBEFOREFIRE);
		transitionMap[CharacterAnimationStates.HIT] = possibleStates ;
		
		possibleStates = new List<CharacterAnimationStates>();
		possibleStates.Add(CharacterAnimationStates.HIT);
		possibleStates.Add(CharacterAnimationStates.IDLE);
		possibleStates.Add(CharacterAnimationStates.SWIPE);
		transitionMap[CharacterAnimationStates.SWIPE] = possibleStates ;
		//==============================================================
	}
	
	void Start()
	{
		AddListeners();
		currentAnimation = "idle";
	}

	bool isPlaying = true, isInitialized = true;
	[SerializeField]
	bool stopOnGameComplete = true;
	
	void FixedUpdate()
	{
		if (isInitialized && isPlaying)
		{
			elapsedTime += Time.deltaTime;
			
			// Only a clip started with method == true reverts to idle after its duration. Starting
			// idle itself with false stops the loop.
			if(elapsedTime > animationDuration && checkAnimation)
				StartAnimation("idle",CharacterAnimationStates.IDLE,false);
		}
	}

	void OnDestroy()
	{
		RemoveListeners();
		transitionMap.Clear();
		transitionMap = null;
	}

	public bool CanTransition(CharacterAnimationStates newCharacterState)
	{
		// Check if the state can be transitioned to
		if(transitionMap[characterState].Contains(newCharacterState))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Plays a specific clip by its Clip ID.
	/// Please refer to http://docs.unity3d.com/Documentation/ScriptReference/Animation.CrossFade.html
	/// for an idea about what cross fade is.
	/// </summary>
	/// <param name='clipName'>animation gameObject (in 2d (quasi)) basically the movie name.</param>
	/// <param name='newState'> new state reference See: CharacterAnimationState.cs </param>
	/// <param name='method'>Method of transition. 
	/// True for transitions that could be played while the previous one hasnt finished.
	/// False for transitions that need complete animation to be played before the transition happens.</param>
	public void StartAnimation(string clipName, CharacterAnimationStates newState , bool method = true)
	{
		// StartAnimation sets the state directly and skips the transition map, unlike SetState and
		// the CharacterState setter.
		characterState = newState;

		currentAnimation = clipName;
		
		// Lets change the animation. 
		//_________________________________________
		if(elapsedTime < 0.3f && !checkAnimation)
		{
			animation.Stop ();
			animation.Play(clipName);
		}
		else if(method == true)
		{
			animation.CrossFade (clipName, 0.1f);			
		}
		else
		{
			//else we simply cross fade
			animation.CrossFade(clipName);
		}
		//________________________________________
		
		
		elapsedTime = 0;
		// Duration is scaled by playback speed. For example, a 1.2 s clip at speed 2 lasts 0.6 s.
		// A speed of 0 makes the result infinite or NaN.
		animationDuration = animation.GetClip(clipName).length/animation[clipName].speed;
		if(method == true)
			checkAnimation = true;
		else
			checkAnimation = false;
	}
	
	// There is a precise 'Can transition' call to confirm that the event handlers are done. this is for the external guys
	public bool SetState(CharacterAnimationStates newState)
	{
		if(transitionMap[characterState].Contains(newState))
		{
			characterState = newState;
			return true;
		}
		else
			return false;
		
	}
	
	void MoveStarted()
	{
		
	}
		
	void MoveEnded()
	{
		
	}

	void HitStarted()
	{

	}

	void HitEnded()
	{
		
	}

	bool checkAnimation;
	
	//Elapsed Time
	float elapsedTime = 0.0f;
	float animationDuration = 0.0f;

	//Event Handlers
	protected void OnAppPaused()
	{
		// Disabling the Animation component freezes clips while paused. The idle timer also stops
		// because isPlaying is false.
		animation.enabled = false;
		isPlaying = false;
	}

	protected void OnAppResumed()
	{
		animation.enabled = true;
		isPlaying = true;
	}
	
	protected void OnGameComplete()
	{
		if(stopOnGameComplete)
			isInitialized = false;
	}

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
