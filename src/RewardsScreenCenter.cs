using UnityEngine;
using System.Linq;

/// <summary>
/// Once we're in this section we manage all sub screen content, including
/// the selection of episode rewards, progress and information about each
/// episodes unlocked rewards
/// </summary>

public class RewardsScreenCenter : CenterSreenBaseClass 
{
	#region Constants
	
	private const string RewardsPath = "General/Prefabs/General/GUI/Profile Screen Prefabs/Rewards/RewardsSection";
	/// <summary>
	/// The episode number is added to the end of the key, e.g. profile_screen_ep_title_1.
	/// </summary>
	private const string epTitleKey = "profile_screen_ep_title_"; 	// e.g profile_screen_ep_title_1
	private const string epRewardKey = "profile_screen_reward_"; 	// e.g profile_screen_reward_1
	
	#endregion
	
	#region UI Elements
	
	public static RewardsScreenCenter Instance { get; set; }				//make this a singleton because the class is responisble for all aspects
	
	public Vector3 initialTransform;										// used when we have instantiated the menu to hide it
	
	public GameObject[] RewardButtons;
	public UILabel episodeTextLabel;
	public UILabel rewardLabel;
	public UILabel sequenceLabel;
	
	public UIImageButton leftButton;
	public UISprite leftButtonSprite;
	public UIImageButton rightButton;
	public UISprite rightButtonSprite;
	 
	public GameObject startPrefab;				//rather than having this always instantiated, we instantiate when we need it
	
	#endregion
		
	#region Episode Reward Variables
	
	[SerializeField]
	private EpisodeRewards[] episodeRewards;
	
	#endregion
	
	#region Internal Logic Variables
	
	private EpisodeRewardManager currentEpisode;  				//the current episode selected to show its rewards
	/// <summary>
	/// This only feeds the arrow-fade setter. It starts at -1, which counts as "below 1", so both
	/// arrows are hidden.
	/// </summary>
	private int currentImage = -1;
	/// <summary>
	/// Static, so the last selected episode is remembered when the screen is created again. It is
	/// 1-based.
	/// </summary>
	public static int _currentEpisodeID = 1;
	
	private static bool interactionsActive;						//controls when we can press menus and gestures should work
	public static bool InteractionsActive
	{
		get { return interactionsActive; }
		set
		{
			interactionsActive = value;
			
			// Every set re-adds or removes the click listeners, so Instance must exist before this
			// is assigned.
			if(value == true)
			{
				Instance.AddListeners();
			}
			else
			{
				Instance.RemoveListeners();
			}
		}
	}
	#endregion
	
	#region MonoBehaviour methods
	
	/// <summary>
	/// Subscribe to gestures and localisation, and find our arrow sprites if they aren't set
	/// </summary>
	
	private void Awake()
	{
		FingerGestures.OnGestureEvent += OnFingerGesture;
		Localization.instance.onGlobalLocalize += OnLocalize;
		
		// When a sprite is found here it starts hidden. Sprites assigned in the inspector keep
		// their own alpha.
		if(leftButtonSprite == null)
		{
			leftButtonSprite = leftButton.GetComponentInChildren<UISprite>();
			leftButtonSprite.alpha = 0f;
		}
		
		if(rightButtonSprite == null)
		{
			rightButtonSprite = rightButton.GetComponentInChildren<UISprite>();
			rightButtonSprite.alpha = 0f;
		}
		
	}
	
	/// <summary>
	/// When we're destroyed disable this handler 
	/// </summary>
	private void OnDestroy()
	{
		if(Instance == this)
		{
			Instance = null;
		}
		// RemoveListeners runs before the fields are set to null, because it reads RewardButtons
		// and the arrow buttons.
		RemoveListeners();
		
		RewardButtons = null;
		episodeTextLabel = null;
		rewardLabel = null;
		sequenceLabel = null;
		
		leftButton = null;
		rightButton = null;
		startPrefab = null;
		episodeRewards = null;
		currentEpisode = null;
			
		FingerGestures.OnGestureEvent -= OnFingerGesture;
		PersistentData.Instance.CleanUpMemory();
		Localization.instance.onGlobalLocalize -= OnLocalize;
	}
	
	#endregion
	
	#region Static Methods
	
	/// <summary>
	/// Static method for creating our rewards menu, We also create the prefab if its not already
	/// around and animate it in
	/// </summary>
	public static void BringRewardsIn()
	{
		// Only one instance is created. Later calls just slide the existing one back in.
		if(Instance == null)
		{
			Transform rewards = ElletecHelper.InstantiatePrefabFromResources<Transform>(RewardsPath, ProfileScreenManager.instance.gameObject);
			Instance = rewards.GetComponent<RewardsScreenCenter>();
			// The screen starts at initialTransform, off screen, and SlideIn tweens it to the
			// origin.
			rewards.localPosition = Instance.initialTransform;
			Instance.Init();
		}
		
		Instance.SlideIn();
	}
	
	/// <summary>
	/// When the campaign screen is over if we have unlocked new episodes we can choose to display them on screen, this dervied
	/// method lets the user check their progress from the cammpaign scene
	/// </summary>
	/// <param name="parent">
	/// A <see cref="GameObject"/> which ever panel they're coming from
	/// </param>
	public static void BringEndScreenRewardsIn(GameObject parent)
	{
		if(Instance == null)
		{
			Transform rewards = ElletecHelper.InstantiatePrefabFromResources<Transform>(RewardsPath, parent);
			Instance = rewards.GetComponent<RewardsScreenCenter>();
			rewards.localPosition = Instance.initialTransform;
			Instance.Init();
		}
		
		Instance.SlideIn();	
	}
	
	/// <summary>
	/// Used when we're leaving this section, we can make sure we're to delete ourselves
	/// after being faded out
	/// </summary>
	public static void SlideRewardsOut()
	{
		if(Instance != null)
		{
			Instance.SlideOut();
		}
	}
	
	#endregion
	
	#region Internal Methods
	
	private int CurrentImage 
	{
		set
		{
			currentImage = value;
			
			// Below 1 (the start screen) both arrows are hidden. Page 1 shows only the right
			// arrow, the last page only the left arrow, and any other page shows both.
			if((currentImage < 1))
			{
				ElletecHelper.Tween<TweenAlpha>(leftButton.gameObject, leftButtonSprite.alpha, 0f, ProfileScreenManager.animationSpeed);
				ElletecHelper.Tween<TweenAlpha>(rightButton.gameObject, rightButtonSprite.alpha, 0f, ProfileScreenManager.animationSpeed);
			}
			else if(currentImage == 1)
			{
				ElletecHelper.Tween<TweenAlpha>(leftButton.gameObject, leftButtonSprite.alpha, 0f, ProfileScreenManager.animationSpeed);
				ElletecHelper.Tween<TweenAlpha>(rightButton.gameObject, rightButtonSprite.alpha, 1f, ProfileScreenManager.animationSpeed);
			}
			else if(currentImage >= currentEpisode.rewardsInstructions.textureCount)
			{
				ElletecHelper.Tween<TweenAlpha>(leftButton.gameObject, leftButtonSprite.alpha, 1f, ProfileScreenManager.animationSpeed);
				ElletecHelper.Tween<TweenAlpha>(rightButton.gameObject, rightButtonSprite.alpha, 0f, ProfileScreenManager.animationSpeed);
			}
			else
			{
				ElletecHelper.Tween<TweenAlpha>(leftButton.gameObject, leftButtonSprite.alpha, 1f, ProfileScreenManager.animationSpeed);
				ElletecHelper.Tween<TweenAlpha>(rightButton.gameObject, rightButtonSprite.alpha, 1f, ProfileScreenManager.animationSpeed);
			}
		}
	}
	
	/// <summary>
	/// The sub screen will use this to inform us on what we should show or not show
	/// </summary>
	public void UpdateSwipeStatus(int currentImage)
	{
		CurrentImage = currentImage;
	}
	
	#endregion

	#region Visual Methods
	
	/// <summary>
	/// Initialise this section, create our first episode manager and unlock
	/// the available rewards
	/// </summary>

	private void Init()
	{
		// animate is false because there is no earlier manager to slide out. AnimateCurrentEpisode
		// would also dereference a null previous manager.
		CreateEpisodeRewardManager(_currentEpisodeID, false);
		UnlockAvailableEpisodes();
		
		// RewardButtons is ordered by episode, so episode N is at index N-1.
		RewardButton defaultButton = RewardButtons[_currentEpisodeID - 1].GetComponent<RewardButton>();
		defaultButton.Selected();
	}
	
	/// <summary>
	/// Create the new episode reward manager which controls the left right swiping for instructions
	/// </summary>
	/// 
	/// <param name="_episodeID">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// 
	/// <param name="animate">
	/// A <see cref="System.Boolean"/>
	/// </param>
	private void CreateEpisodeRewardManager(int _episodeID, bool animate = true)
	{
		// The outgoing manager is kept until it has slid out; it destroys itself afterwards.
		EpisodeRewardManager _prevManager = (currentEpisode == null) ? null : currentEpisode;
		Transform start = ElletecHelper.InstantiatePrefabFromGameObject<Transform>(startPrefab, this.gameObject);
		
		currentEpisode = start.GetComponent<EpisodeRewardManager>();
		// Episode IDs start at 1, so ID 1 uses episodeRewards[0].
		currentEpisode.rewardsInstructions = episodeRewards[_episodeID-1];
		currentEpisode.Init();
		
		//set our labels
		
		episodeTextLabel.text = Localization.Localize(epTitleKey + _episodeID);
		rewardLabel.text = Localization.Localize(epRewardKey + _episodeID);
		
		if(animate == true)
		{
			AnimateCurrentEpisode(_prevManager);
		}
	}
	
	/// <summary>
	/// When we move onto the level. Finish up here
	/// </summary>
	
	private void SlideIn()
	{
		ElletecHelper.Tween<TweenPosition>(gameObject, transform.localPosition, Vector3.zero, ProfileScreenManager.animationSpeed, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(OnMoveInComplete));
		ElletecHelper.FadeUIPanels(gameObject, 0, 1, ProfileScreenManager.animationSpeed);
	}
	
	/// <summary>
	/// Animate ourself off screen as we leave, only signal to remove ourselves if we're 
	/// actually leaving the screen
	/// </summary>
	private void SlideOut()
	{
		ElletecHelper.Tween<TweenPosition>(gameObject, transform.localPosition, initialTransform, ProfileScreenManager.animationSpeed, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(OnMoveOutComplete));
		ElletecHelper.FadeUIPanels(gameObject, 1, 0, ProfileScreenManager.animationSpeed);
		// Interactions are shut off first so that no taps or swipes reach a screen that is about
		// to be destroyed.
		InteractionsActive = false;
	}
	
	/// <summary>
	/// Signal that we're ready to go
	/// </summary>
	private void OnMoveInComplete()
	{
		InteractionsActive = true;
	}
	
	/// <summary>
	/// If we're completed moving out, we can destroy ourselves and this screen is finished
	/// </summary>
	private void OnMoveOutComplete()
	{
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Check if we have any unlocked episodes when we enter the section and unlock
	/// them if we have completed the level
	/// </summary>
	private void UnlockAvailableEpisodes()
	{
		// Eight episodes are assumed. RewardButtons needs at least 8 entries, in episode order.
		for(int i = 0; i < 8; i++)
		{
			// The progress is scaled to 0–32, and only exactly 32 counts as complete. For example,
			// 97% gives (int)31.04 = 31, which stays locked, while 100% gives 32.
			int uiAmount = GetFilledProgressCircleAmount(i + 1);
			if(uiAmount == ProfileScreenCenter.totalNumberOfProgressCircleBars)
			{
				RewardButtons[i].GetComponent<RewardButton>().Unlock();
				// This runs every time the screen is created, for every completed episode, not
				// only the first time one is unlocked.
				GameDataManager.Instance.RewardUnlocked(i+1); // add 1 because we dont have episode 0
			}
		}
	}
	
	private int GetFilledProgressCircleAmount(int _episodeID)
	{
		int percentCollected = GameDataManager.Instance.GetIntelCollectedProgress(_episodeID);
		float q = (float)percentCollected;
			  q = q / 100f;
			  q = ProfileScreenCenter.totalNumberOfProgressCircleBars * q;
		percentCollected = (int)q;
		return percentCollected;
	}
	#endregion
	
	#region EpisodeMethods
	
	/// <summary>
	/// We've selected a new episode, disable the last selected overlay and loading actual selected episode data
	/// </summary>
	/// <param name="button">
	/// A <see cref="GameObject"/>
	/// </param>

	private void OnEpisodeSelectClicked(GameObject button)
	{
		RewardButton _rewardButton = button.GetComponent<RewardButton>();
		ChangeEpisodeState(_rewardButton.epID);
		
		foreach(GameObject go in RewardButtons)
		{
			go.GetComponent<RewardButton>().Deselect();
		}
		
		_rewardButton.Selected();
	}
	
	/// <summary>
	/// Change our episode state to the selected episode, engage our destruction of the last
	/// episode and building of the new one via Create select episode
	/// </summary>

	private void ChangeEpisodeState(int _episodeID)
	{
		// The static ID is set first so that OnLocalize shows labels for the new episode.
		_currentEpisodeID = _episodeID;
		CreateEpisodeRewardManager(_currentEpisodeID);
	}
	
	private void AnimateCurrentEpisode(EpisodeRewardManager previousManager)
	{
		// Both manager animations run at once. The incoming one's MoveAnimationComplete turns
		// interactions back on.
		InteractionsActive = false;							//make sure the user can't interact for a momemnt until our swipe is complete
		
		previousManager.SlideOut();
		currentEpisode.SlideIn();
	}
	#endregion
	
	#region Event Methods
	
	/// <summary>
	/// If we have episode instructions, manage them differently than if we don't
	/// </summary>
	/// <param name="gesture">
	/// A <see cref="Gesture"/>
	/// </param>
	private void OnFingerGesture(Gesture gesture)
	{
		if(InteractionsActive == false)
			return;
		
		if(gesture is SwipeGesture)
		{
			// Swipes are passed on only while interactions are active, i.e. never during a slide.
			currentEpisode.SwipeInstruction((gesture as SwipeGesture).Direction);
		}
	}
	
	private void OnArrowPressed(GameObject go)
	{
		if(InteractionsActive == false)
			return;
		
		// The arrows map to the swipe that moves the pages the same way: the left arrow goes back,
		// like a right swipe.
		if(go == leftButton.gameObject)
		{
			currentEpisode.SwipeInstruction(FingerGestures.SwipeDirection.Right);
		}
		
		if(go == rightButton.gameObject)
		{
			currentEpisode.SwipeInstruction(FingerGestures.SwipeDirection.Left);
		}
	}
	
	private void OnLocalize()
	{
		episodeTextLabel.text = Localization.Localize(epTitleKey + _currentEpisodeID);
		rewardLabel.text = Localization.Localize(epRewardKey + _currentEpisodeID);	
	}
	
	#endregion
	
	#region Event Methods
	
	/// <summary>
	/// Add our various click event handlers
	/// </summary>
	
	private void AddListeners()
	{
		for(int i = 0; i < RewardButtons.Length; i++)
		{
			UIEventListener.Get(RewardButtons[i]).onClick = OnEpisodeSelectClicked;
		}
		
		UIEventListener.Get(leftButton.gameObject).onClick = OnArrowPressed;
		UIEventListener.Get(rightButton.gameObject).onClick = OnArrowPressed;
	}
	
	/// <summary>
	/// Remove our click event handlers
	/// </summary>
	
	private void RemoveListeners()
	{
		for(int i = 0; i < RewardButtons.Length; i++)
		{
			UIEventListener.Get(RewardButtons[i]).onClick = null;
		}
		
		UIEventListener.Get(leftButton.gameObject).onClick = null;
		UIEventListener.Get(rightButton.gameObject).onClick = null;
	}
	#endregion
}
