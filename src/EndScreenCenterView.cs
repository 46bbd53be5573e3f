/*
 * Fills the end-of-episode center panel on Start with the agent name and localized episode,
 * mini-game and reward texts, then picks app brick artwork and antimatter badges by device. Only
 * non-Android tablets get the tablet and unlock variants; Android tablets get the phone variants
 * plus swapped text keys. The public methods slide the main panel down, hand the current episode
 * to the rewards screen, and hide the panel.
 */
using UnityEngine;

public class EndScreenCenterView :CenterSreenBaseClass {
	public GameObject playGameButton, buildButton;
	public GameObject RewardLockedGroup;
	public UISprite RewardSprite,clueProgressCircle;
	public UISprite starOne,starTwo,starThree;
	public GameObject AppBrickTabletGroup,AppBrickPhoneGroup;
	public GameObject AntimatterUnlockBadge,AntimatterLockBadge;
	public UISprite episodeCover,episodeMinigame,episodeReward;
	public UILabel agentName,episodeTitle,miniGameName,rewardName;
	public GameObject mainPanelGroup;//to swipe away
	const string epTitleKey = "profile_screen_ep_title_";
	const string epMiniGameKey = "profile_screen_mini_game_";
	const string epRewardKey = "profile_screen_reward_";
	// Use this for initialization
	void Start () {
		agentName.text = PersistentData.Instance.GetCustomAgentNameInCaps();
		episodeTitle.text = Localization.Localize(epTitleKey + PageSequenceController.Instance.pageSequence.comicEpisodeID);
		miniGameName.text = Localization.Localize(epMiniGameKey + PageSequenceController.Instance.pageSequence.comicEpisodeID);
		// The reward key reads the persisted episode ID, while the two lines above read the page
		// sequence's ID.
		rewardName.text = Localization.Localize(epRewardKey + PersistentData.currentComicEpisodeID);

		//cources the right app bric artwork out
		AppBrickPhoneGroup.SetActive(!PersistentData.IsTablet() || (PersistentData.IsTablet() && PersistentData.IsAndroid()));
		// This is the exact complement of the phone condition, so exactly one group is active on
		// any device.
		AppBrickTabletGroup.SetActive(PersistentData.IsTablet() && !PersistentData.IsAndroid());
		
		AntimatterLockBadge.SetActive(!PersistentData.IsTablet() || (PersistentData.IsTablet() && PersistentData.IsAndroid()));
		AntimatterUnlockBadge.SetActive(PersistentData.IsTablet() && !PersistentData.IsAndroid());
		
		if(PersistentData.IsTablet() && PersistentData.IsAndroid()){
			// Passing true also collects labels under inactive children, such as the tablet group
			// just disabled.
			UILocalize[] allLocalisedTextsOnCenterScreen = this.gameObject.GetComponentsInChildren<UILocalize>(true);
			foreach(UILocalize localTextField in allLocalisedTextsOnCenterScreen){
				if(localTextField.key == "profile_screen_app_brick_experience" || localTextField.key == "ab_tablet_only"){
					localTextField.key = "profile_screen_app_brick_experience_android";
					localTextField.Localize();
				}
			}
		}

	}
	
	/// <summary>
	/// Moves the panel 900 units down from its current local position over half a second.
	/// </summary>
	public void SwipeOutCenterScreen(){
		//Lets move teh centr panel off screen
		ElletecHelper.Tween<TweenPosition>(mainPanelGroup,mainPanelGroup.transform.localPosition,mainPanelGroup.transform.localPosition - Vector3.up * 900f,.5f,CustomAnimationCurves.Instance.easeOutCurve,null,0f);		
	}

	public void BringInRewardsScreen(){
		RewardsScreenCenter._currentEpisodeID = PersistentData.currentComicEpisodeID;
		RewardsScreenCenter.BringEndScreenRewardsIn(this.gameObject);
	}
	
	/// <summary>
	/// Deactivates only the panel group, leaving this object active.
	/// </summary>
	public void MoveOutComplete(){
		//now hide it
		mainPanelGroup.SetActive(false);
	}
}
