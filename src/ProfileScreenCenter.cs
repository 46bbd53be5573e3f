/*
 * Shows one episode's state on the profile tab: a 32-bar intel progress circle, a reward area, a
 * mini game area with rating stars, and locked or unlocked groups that depend on the platform.
 * Init fills in the agent name, draws the current episode through ChangeEpisodeState, and then
 * hooks up the button and localization callbacks, which OnDestroy removes. Clicking an episode
 * button runs ChangeEpisodeState again, and transitionInProcess blocks further clicks until a new
 * background's fade-in callback clears it. SlideIn and SlideOut move the panel on and off screen
 * when ProfileScreenManager switches tabs.
 */
using UnityEngine;
using System.Collections;

public class ProfileScreenCenter : CenterSreenBaseClass
{
	/// <summary>
	/// Number of segments in the progress circle. It is public so the footer can compare its own
	/// bar counts against a full circle.
	/// </summary>
	public const int totalNumberOfProgressCircleBars = 32;

	/// <summary>
	/// Seconds to wait between each one-bar step of the circle fill animation.
	/// </summary>
	private const float fillInProgressSpeed = 0.005f;

	/// <summary>
	/// Resource path prefixes. The episode ID is appended to load that episode's prefab, as in
	/// RewardBackground_3.
	/// </summary>
	private const string filePathRewardBackground = "General/Prefabs/General/GUI/Profile Screen Prefabs/RewardBackgrounds/RewardBackground_";
	private const string filePathMiniGameBackground = "General/Prefabs/General/GUI/Profile Screen Prefabs/MiniGameBackgrounds/GameBackground_";
	/// <summary>
	/// Localization key prefixes, completed with the episode ID as in profile_screen_ep_title_2.
	/// </summary>
	private const string rewardNameKey = "profile_screen_reward_";
	private const string epTitleKey = "profile_screen_ep_title_";
	private const string epMiniGameKey = "profile_screen_mini_game_";

	public UILabel agentNameLabel;

	public UISprite progressCircle;
	public UISprite fullProgressIcon;
	public UILabel progressPercentLabel;

	public GameObject rewardGroup;
	public GameObject lockedOverlay;
	public GameObject buildButton;
	
	public UILabel rewardNameLabel;

	public GameObject miniGameGroup;
	public UILabel miniGameNameLabel;

	public UIImageButton PlayimgButton;
	public UIImageButton BuildimgButton;
	public UISprite BuildimgSprite;

	public GameObject playGameButton;
	public GameObject playGameButtonLock;
	public GameObject[] episodeSelectButtons;
	public ProfileScreenStar[] ratingStars;

	public UILabel episodeTitle;

	public string[] episodeNames;
	public GameObject AntimatterLockedGroup;
	public GameObject AntimatterUnlockedGroup;

	public GameObject appBrickUnlockedGroup;
	public GameObject appBrickLockedGroupd;

	public GameObject RewardUnlockedGroup;
	public GameObject RewardLockedGroup;


	public GameObject MiniGameUnlockedGroup;
	public GameObject MiniGameLockedGroup;


	public GameObject portraitPanel;

	/// <summary>
	/// Episode currently shown, counted from 1. OnPlayGameClicked reads episodeNames at
	/// currentEpisodeID - 1.
	/// </summary>
	public int currentEpisodeID = 1;
	private float transitionTime = 0.75f;

	/// <summary>
	/// Backgrounds currently on screen. On every episode change, the old one is told to fade out
	/// and destroy itself before a new one replaces it here.
	/// </summary>
	private ProfileScreenFadeObject activeRewardBackground;
	private ProfileScreenFadeObject activeMiniGameBackground;
	
	/// <summary>
	/// Fraction of fillAmount per bar: 1/32 = 0.03125. It is set in SetUpClueProgressArea before
	/// the fill coroutine reads it.
	/// </summary>
	private float singleProgressCircleBarAmount;
	
	/// <summary>
	/// True from an episode click until a background fade-in completes; episode clicks in that
	/// window are ignored.
	/// </summary>
	private bool transitionInProcess;

	/// <summary>
	/// Local position the panel slides to when it leaves the profile tab.
	/// </summary>
	private Vector2 profileScreenOutPostion = new Vector2(0, -650f);

	void OnDestroy()
	{
		UnregisterCallbacks();
	}

	public void Init()
	{
		agentNameLabel.text		= PersistentData.Instance.GetCustomAgentNameInCaps();
		ChangeEpisodeState(currentEpisodeID);

		RegisterCallbacks();
	}

	/// <summary>
	/// The clue area is set up before the reward area. At full progress, lockedOverlay is therefore
	/// already inactive when SetUpRewardArea checks it, so no fade-out tween starts there.
	/// </summary>
	public void ChangeEpisodeState(int _episodeID)
	{
		currentEpisodeID = _episodeID;

		SetUpClueProgressArea(currentEpisodeID);
		SetUpRewardArea(currentEpisodeID);
		SetUpMiniGameArea(currentEpisodeID);

		episodeTitle.text = Localization.Localize(epTitleKey + currentEpisodeID);


		checkEpisodeMiniGameUnlocked();
	}
	
	public void SlideOut()
	{
		// Moves to profileScreenOutPostion while fading to alpha 0; OnSlideOutComplete then
		// deactivates the panel.
		ElletecHelper.Tween<TweenPosition>(gameObject,transform.localPosition,profileScreenOutPostion,ProfileScreenManager.animationSpeed,CustomAnimationCurves.Instance.easeInCurve,new EventDelegate(OnSlideOutComplete), 0);
		ElletecHelper.Tween<TweenAlpha>(gameObject,1,0,ProfileScreenManager.animationSpeed,CustomAnimationCurves.Instance.easeInCurve,null, 0,true);
	}
	
	public void SlideIn()
	{
		// Reactivated first, because OnSlideOutComplete leaves the panel inactive after a
		// SlideOut.
		gameObject.SetActive(true);
		
		ElletecHelper.Tween<TweenPosition>(gameObject,transform.localPosition,Vector2.zero,ProfileScreenManager.animationSpeed,CustomAnimationCurves.Instance.easeInCurve,null, 0);
		ElletecHelper.Tween<TweenAlpha>(gameObject,0,1,ProfileScreenManager.animationSpeed,CustomAnimationCurves.Instance.easeInCurve,null, 0,true);

		// The portrait panel returns to the origin and fades to full opacity together with the
		// center panel.
		ElletecHelper.Tween<TweenPosition>(portraitPanel,portraitPanel.transform.localPosition,Vector2.zero,ProfileScreenManager.animationSpeed,CustomAnimationCurves.Instance.easeInCurve,null, 0);
		ElletecHelper.Tween<TweenAlpha>(portraitPanel,0,1,ProfileScreenManager.animationSpeed,CustomAnimationCurves.Instance.easeInCurve,null, 0,true);
	}	

	#region Clue / Progress Area

		private void SetUpClueProgressArea(int _episodeID)
		{
			singleProgressCircleBarAmount = 1f / totalNumberOfProgressCircleBars;

			int amountToBeFilled = GetFilledProgressCircleAmount(_episodeID);


			// Anything short of all 32 bars shows the percentage label. Full progress shows the
			// icon instead and hides lockedOverlay at once.
			if (amountToBeFilled != totalNumberOfProgressCircleBars)
			{
				progressPercentLabel.text = GameDataManager.Instance.GetIntelCollectedProgress(_episodeID) + "%";
				progressPercentLabel.gameObject.SetActive(true);
				
				fullProgressIcon.gameObject.SetActive(false);
				
				// Animates from the circle's current fill, so switching episodes counts up or down
				// from what was last shown rather than from empty.
				StartCoroutine(FillInProgressCircle(progressCircle.fillAmount,(float)amountToBeFilled));
			}
			else
			{
				progressPercentLabel.gameObject.SetActive(false);
				
				fullProgressIcon.gameObject.SetActive(true);
				
				StartCoroutine(FillInProgressCircle(progressCircle.fillAmount,(float)totalNumberOfProgressCircleBars));
				
				lockedOverlay.SetActive(false);
			}

			AntimatterLockedGroup.SetActive(!GameDataManager.Instance.CheckAntiMatterBadge(_episodeID));
			AntimatterUnlockedGroup.SetActive(GameDataManager.Instance.CheckAntiMatterBadge(_episodeID));

			// The app brick groups show as unlocked only on tablets that are not Android; phones
			// and Android tablets get the locked group.
			appBrickUnlockedGroup.SetActive(PersistentData.IsTablet() && (!PersistentData.IsAndroid()));
			appBrickLockedGroupd.SetActive((!PersistentData.IsTablet()) || (PersistentData.IsTablet() && PersistentData.IsAndroid()));

			// On Android tablets, any label carrying either of the two app brick keys is switched
			// to the Android key and localized again. Inactive children are included in the
			// search.
			if(PersistentData.IsTablet() && PersistentData.IsAndroid())
			{
				UILocalize[] uiLabels = gameObject.GetComponentsInChildren<UILocalize>(true);

				foreach(UILocalize uiLabel in uiLabels)
				{
					if (uiLabel.key == "profile_screen_app_brick_experience" || uiLabel.key == "ab_tablet_only")
					{
						uiLabel.key = "profile_screen_app_brick_experience_android";
						uiLabel.Localize();
					}
				}
			}
		}

		/// <summary>
		/// Converts intel percent to whole bars, truncating. For example, 50% gives 0.5 * 32 = 16
		/// bars, and 99% gives 31.68, cut to 31, so only 100% reaches 32.
		/// </summary>
		private int GetFilledProgressCircleAmount(int _episodeID)
		{
			int progressCircleAmount = GameDataManager.Instance.GetIntelCollectedProgress(_episodeID);

			float temp = (float)progressCircleAmount;
			temp /= 100;

			temp = totalNumberOfProgressCircleBars * temp;
			
			progressCircleAmount = (int)temp;

			return progressCircleAmount;
		}

		/// <summary>
		/// Converts the starting fill to bars, then steps one bar at a time toward to, waiting
		/// fillInProgressSpeed between steps. For example, a fill of 0.5 with a target of 20 gives
		/// from = 16, then four steps up to 20, ending at fillAmount 0.625.
		/// </summary>
		private IEnumerator FillInProgressCircle(float from, float to)
		{
			from *= totalNumberOfProgressCircleBars;
			float increment;

			//determine if we count up or down
			if (to > from)
			{
				increment = 1;
			}
			else
			{
				increment = -1;
			}

			while (from != to)
			{
				from += increment;
				progressCircle.fillAmount = from * singleProgressCircleBarAmount;

				yield return new WaitForSeconds (fillInProgressSpeed);
			}
		}

	#endregion

	#region Reward Area

		private void SetUpRewardArea(int _episodeID)
		{
			// The reward stays locked unless intel progress is exactly 100. In that case the
			// overlay fades in, the build button is greyed and disabled, and the reward name is
			// cleared.
			if (GameDataManager.Instance.GetIntelCollectedProgress(_episodeID) != 100)
			{
				// Fades in only when the overlay is not already showing, so moving between two
				// locked episodes does not replay the fade.
				if(!lockedOverlay.activeInHierarchy)
				{
					lockedOverlay.SetActive(true);
					ElletecHelper.Tween<TweenAlpha>(lockedOverlay,0,1,transitionTime,CustomAnimationCurves.Instance.easeInCurve,null, 0, true);
				}
				
				BuildimgSprite.spriteName				= "lego_ua_profile_screen_button_build_off";
				BuildimgButton.normalSprite				= "lego_ua_profile_screen_button_build_off";
				BuildimgButton.hoverSprite				= "lego_ua_profile_screen_button_build_off";
				rewardNameLabel.text					= "";
				buildButton.GetComponent<UIImageButton>().isEnabled	= false;				
			}
			else
			{
				if(lockedOverlay.activeInHierarchy)
				{
					// The overlay is deactivated only when the fade-out ends, through
					// OnLockedOverlayFadeOutComplete.
					ElletecHelper.Tween<TweenAlpha>(lockedOverlay,1,0,transitionTime,CustomAnimationCurves.Instance.easeInCurve,new EventDelegate(OnLockedOverlayFadeOutComplete), 0, true);
				}
				
				BuildimgSprite.spriteName				= "lego_ua_profile_screen_button_build_on";
				BuildimgButton.normalSprite				= "lego_ua_profile_screen_button_build_on";
				BuildimgButton.hoverSprite				= "lego_ua_profile_screen_button_build_on";
				rewardNameLabel.text						= Localization.Localize(rewardNameKey + _episodeID);
				buildButton.GetComponent<UIImageButton>().isEnabled		= true;
			}

			ChangeRewardBackground(_episodeID);

			// Same platform rule as the app brick groups: the reward shows as unlocked only on
			// tablets that are not Android.
			RewardUnlockedGroup.SetActive(PersistentData.IsTablet() && (!PersistentData.IsAndroid()));
			RewardLockedGroup.SetActive((!PersistentData.IsTablet()) || (PersistentData.IsTablet() && PersistentData.IsAndroid()));			
		}

		private void ChangeRewardBackground(int _episodeID)
		{
			// The previous background fades out and destroys itself while the new one fades in,
			// both over transitionTime.
			if (activeRewardBackground != null)
			{
				activeRewardBackground.FadeOut(transitionTime);
			}

			activeRewardBackground = ElletecHelper.InstantiatePrefabFromResources<ProfileScreenFadeObject>(filePathRewardBackground + _episodeID,rewardGroup); 
			// When this fade-in completes, transitionInProcess is cleared and episode clicks are
			// accepted again.
			activeRewardBackground.FadeIn(transitionTime, new EventDelegate(OnTransitionComplete));
		}
	
		#endregion

	#region Mini Game Area

		private void SetUpMiniGameArea(int _episodeID)
		{
			ChangeMiniGameBackground(_episodeID);

			// All stars are dimmed first, then the first miniGameRating stars are lit; a rating of
			// 2 lights stars 0 and 1.
			foreach(ProfileScreenStar star in ratingStars)
			{
				star.TurnOff();
			}

			int miniGameRating = GameDataManager.Instance.GetMiniGameRating(_episodeID);
			
			for (int i = 0; i < miniGameRating; i++)
			{
				ratingStars[i].TurnOn();
			}
			
			miniGameNameLabel.text = Localization.Localize(epMiniGameKey + _episodeID);

			// Episodes 1 and 3 use the same tablet rule as the other groups. Every other episode
			// always shows the mini game as unlocked.
			if(_episodeID ==1 || _episodeID ==3)
			{
				MiniGameUnlockedGroup.SetActive(PersistentData.IsTablet() && (!PersistentData.IsAndroid()));
				MiniGameLockedGroup.SetActive((!PersistentData.IsTablet()) || (PersistentData.IsTablet() && PersistentData.IsAndroid()));

			}
			else
			{
				MiniGameLockedGroup.SetActive(false);
				MiniGameUnlockedGroup.SetActive(true);
			}
		}

		private void ChangeMiniGameBackground(int _episodeID)
		{
			if (activeMiniGameBackground != null) 
			{
				activeMiniGameBackground.FadeOut(transitionTime);
			}

			activeMiniGameBackground = ElletecHelper.InstantiatePrefabFromResources<ProfileScreenFadeObject>(filePathMiniGameBackground + _episodeID, miniGameGroup);
			activeMiniGameBackground.FadeIn(transitionTime, new EventDelegate(OnTransitionComplete));
		}


	#endregion

	/// <summary>
	/// Enables every episode button; OnEpisodeSelectClicked then disables the one just chosen.
	/// </summary>
	private void EnableAllEpisodeButtons()
	{
		for (int i = 0; i < episodeSelectButtons.Length; i++)
		{
			episodeSelectButtons[i].GetComponent<ProfileScreenEpisodeButton>().Enable();
		}
	}

	/// <summary>
	/// The play button is locked whenever GameDataManager has no mini game info for the current
	/// episode.
	/// </summary>
	private void checkEpisodeMiniGameUnlocked()
	{
		if (GameDataManager.Instance.GetMiniGameInfo(currentEpisodeID) == null) 
		{
			playGameButtonLock.SetActive(true);
			playGameButton.GetComponent<UIImageButton>().isEnabled	= false;
		}
		else
		{
			playGameButton.GetComponent<UIImageButton>().isEnabled	= true;
			playGameButtonLock.SetActive(false);
		}
	}

	#region Callbacks

		private void RegisterCallbacks()
		{
			UIEventListener.Get(buildButton).onClick 					+= OnBuildButtonClicked;
			UIEventListener.Get(playGameButton).onClick 				+= OnPlayGameClicked;

			for (int i = 0; i < episodeSelectButtons.Length; i++)
			{
				UIEventListener.Get(episodeSelectButtons[i]).onClick 	+= OnEpisodeSelectClicked;
			}

			// OnLocalize refreshes the episode labels whenever a global localize event fires.
			Localization.instance.onGlobalLocalize += OnLocalize;
		}

		private void UnregisterCallbacks()
		{
			UIEventListener.Get(buildButton).onClick 					-= OnBuildButtonClicked;	
			UIEventListener.Get(playGameButton).onClick 				-= OnPlayGameClicked;

			for (int i = 0; i < episodeSelectButtons.Length; i++)
			{
				UIEventListener.Get(episodeSelectButtons[i]).onClick 	-= OnEpisodeSelectClicked;
			}

			if(Localization.instance != null)
			{
				Localization.instance.onGlobalLocalize -= OnLocalize;
			}
		}
	
		/// <summary>
		/// Building only goes ahead on tablets that are not Android. It passes the episode to the
		/// rewards screen, and the manager then switches tabs through the footer.
		/// </summary>
		private void OnBuildButtonClicked(GameObject button)
		{
			if (PersistentData.IsTablet() && (!PersistentData.IsAndroid()))
			{
				RewardsScreenCenter._currentEpisodeID = currentEpisodeID;
				ProfileScreenManager.instance.OnBuildButtonPressed();
			}
		}

		private void OnPlayGameClicked(GameObject button)
		{
			// Stores the episode and starts loading its section, chosen at index episode - 1, so
			// episode 2 loads episodeNames[1].
			PersistentData.currentComicEpisodeID = currentEpisodeID;
			Preloader.ShowSectionPreloading(episodeNames[currentEpisodeID - 1]);
			MainMenuManager.screenCheck = 1;
		}

		private void OnEpisodeSelectClicked(GameObject button)
		{
			// Ignored while a previous episode change is still fading its backgrounds in.
			if (!transitionInProcess)
			{
				ProfileScreenEpisodeButton buttonInfo = button.GetComponent<ProfileScreenEpisodeButton>();
				transitionInProcess = true;
				ChangeEpisodeState(buttonInfo.epID);
				
				EnableAllEpisodeButtons();
				buttonInfo.Disable();	
			}
		}

		/// <summary>
		/// Both backgrounds' fade-ins register this callback, and the first one to finish clears
		/// the flag.
		/// </summary>
		private void OnTransitionComplete()
		{
			transitionInProcess = false;
		}

		private void OnLockedOverlayFadeOutComplete()
		{
			lockedOverlay.SetActive(false);
		}

		private void OnSlideOutComplete()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Fetches the three episode-dependent labels again in the current language.
		/// </summary>
		private void OnLocalize()
		{
			rewardNameLabel.text = Localization.Localize(rewardNameKey + currentEpisodeID);
			miniGameNameLabel.text = Localization.Localize(epMiniGameKey + currentEpisodeID);
			episodeTitle.text = Localization.Localize(epTitleKey + currentEpisodeID);
		}

		#endregion
}
