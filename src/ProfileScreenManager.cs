/*
 * Coordinates the profile screen's three tabs (profile, rewards, dossier) along with the header,
 * footer, portrait and background. Start publishes the static instance that the footer and center
 * panel call into, initializes each part, and plays their entry animations. Each GoTo method
 * dismisses whatever currentTab shows, brings in the target and records it. OutroMenu fades
 * everything out and passes the callback to the center panel's fade.
 */
using UnityEngine;

public class ProfileScreenManager : MenuHandlerBaseClass
{
	private enum TabType {PROFILE_TAB, REWARDS_TAB, DOSSIER_TAB};

	public ProfileScreenCenter profileCenter;
	public DossierManager dossierCenter;

	public UIPanel backgroundPanel;
	public GameObject renameButton;

	public ProfileScreenFooter footer;
	public ProfileScreenHeader header;

	public UIPanel characterPortrait;

	/// <summary>
	/// Shared duration for tab transitions; ProfileScreenCenter uses it too.
	/// </summary>
	public static float animationSpeed = 0.75f;

	public static ProfileScreenManager instance;

	/// <summary>
	/// Starts as PROFILE_TAB, the enum's default value, which matches the screen shown at Start.
	/// </summary>
	private ProfileScreenManager.TabType currentTab;

	/// <summary>
	/// Track where the header is so that repeated slide requests in the same direction are ignored;
	/// the header starts down.
	/// </summary>
	private bool headerUp;
	private bool headerDown = true;

	private Vector2 portraitOutPosition = new Vector2(0, -650);

	void Start()
	{
		instance = this;

		dossierCenter.Init();
		profileCenter.Init();
		footer.Init();
		header.Init();
		
		profileCenter.FadeInScreen();
		footer.SlideUp();
		header.SlideDown();

		RegisterButtonCallbacks();
	}

	void OnDestroy()
	{
		instance		= null;
		profileCenter 	= null;
		dossierCenter 	= null;

		UnRegisterButtonCallbacks();
	}

	public override void OutroMenu(EventDelegate callback)
	{
		// Reactivated first, since a SlideOut leaves the center panel inactive, and the outro
		// fades it whatever tab is current.
		profileCenter.gameObject.SetActive(true);
		
		profileCenter.FadeOutScreen(callback);
		
		if(RewardsScreenCenter.Instance != null)
		{
			RewardsScreenCenter.Instance.FadeOutScreen();
		}
		
		footer.SlideDown();
		header.SlideUp();
		dossierCenter.FadeOut();
		
		FadeOutPortrait();

		FadeOutBackground();
	}

	public void GoToProfileTab()
	{
		// There is no case for the current tab itself, so selecting profile again only replays
		// SlideIn.
		switch(currentTab)
		{
			case TabType.DOSSIER_TAB:
			{
				dossierCenter.SlideOut();
				break;
			}
			case TabType.REWARDS_TAB:
			{
				SlidePortraitIn();
				RewardsScreenCenter.SlideRewardsOut();
				break;
			}
		}

		profileCenter.SlideIn();
		currentTab = TabType.PROFILE_TAB;
	}

	public void GoToRewardsTab()
	{
		switch(currentTab)
		{
			case TabType.DOSSIER_TAB:
			{
				dossierCenter.SlideOut();
				break;
			}
			case TabType.PROFILE_TAB:
			{
				profileCenter.SlideOut();
				break;
			}
		}

		// The portrait leaves for the rewards tab and is deactivated when its slide ends; the
		// other two tabs slide it back in.
		SlidePortraitOut();
		RewardsScreenCenter.BringRewardsIn();
		currentTab = TabType.REWARDS_TAB;
	}

	public void GoToDossierTab()
	{
		switch(currentTab)
		{
			case TabType.PROFILE_TAB:
			{
				profileCenter.SlideOut();
				break;
			}
			case TabType.REWARDS_TAB:
			{	
				SlidePortraitIn();
				RewardsScreenCenter.SlideRewardsOut();
				break;
			}
		}

		dossierCenter.SlideIn();
		currentTab = TabType.DOSSIER_TAB;
	}

	public void SlideHeaderUp()
	{
		if (!headerUp)
		{
			header.SlideUp();
			headerUp = true;
			headerDown = false;
		}
	}

	public void SlideHeaderDown()
	{
		if(!headerDown)
		{
			header.SlideDown();
			headerDown = true;
			headerUp = false;
		}
	}

	public void OnBuildButtonPressed()
	{
		footer.OnBuildButtonClicked();
	}

	#region Callbacks

	private void RegisterButtonCallbacks()
	{
		UIEventListener.Get(renameButton).onClick += OnRenameButtonClicked;
	}
	
	private void UnRegisterButtonCallbacks()
	{
		UIEventListener.Get(renameButton).onClick -= OnRenameButtonClicked;
	}

	private void OnRenameButtonClicked(GameObject button)
	{
		// Clears the stored agent name, then reloads the current scene through the preloader.
		GameDataManager.Instance.agentName = null;
		Preloader.ShowSectionPreloading(Application.loadedLevelName);
	}

	#endregion

	#region Tweens
	private void FadeOutBackground()
	{
		ElletecHelper.Tween<TweenAlpha>(backgroundPanel.gameObject,1,0,animationSpeed,CustomAnimationCurves.Instance.easeInCurve,null, 0,true);
	}
	
	private void FadeOutPortrait()
	{
		ElletecHelper.Tween<TweenAlpha>(characterPortrait.gameObject,1,0,animationSpeed,CustomAnimationCurves.Instance.easeInCurve,null, 0,true);
	}

	private void SlidePortraitOut()
	{
		ElletecHelper.Tween<TweenPosition>(characterPortrait.gameObject,characterPortrait.transform.localPosition,portraitOutPosition,animationSpeed,CustomAnimationCurves.Instance.easeInCurve,new EventDelegate(OnPortraitMoveOutComplete), 0);
		ElletecHelper.Tween<TweenAlpha>(characterPortrait.gameObject,1,0,animationSpeed,CustomAnimationCurves.Instance.easeInCurve,null, 0,true);
	}
	
	private void SlidePortraitIn()
	{
		characterPortrait.gameObject.SetActive(true);
		ElletecHelper.Tween<TweenPosition>(characterPortrait.gameObject,characterPortrait.transform.localPosition,Vector2.zero,animationSpeed,CustomAnimationCurves.Instance.easeInCurve,null, 0);
		ElletecHelper.Tween<TweenAlpha>(characterPortrait.gameObject,0,1,animationSpeed,CustomAnimationCurves.Instance.easeInCurve,null, 0,true);
	}

	private void OnPortraitMoveOutComplete()
	{
		characterPortrait.gameObject.SetActive(false);
	}
	#endregion
}
