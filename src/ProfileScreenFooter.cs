/*
 * Runs the profile screen's footer tabs. Init counts the episodes with full intel progress, leaves
 * the rewards tab enabled only if at least one exists, and preselects the first such episode for
 * the rewards screen. Each tab click enables the buttons again, disables the tab being entered so
 * it cannot be clicked twice, and asks ProfileScreenManager to switch tabs.
 */
using UnityEngine;

public class ProfileScreenFooter : FooterBaseClass
{
	private const string availableLabelKey 		= "profile_screen_available";

	public UIImageButton profileButton;
	public UIImageButton dossierButton;
	public UIImageButton rewardsButton;

	public UILabel agentNameLabel;

	public GameObject rewardsButtonOverlay;
	
	/// <summary>
	/// Set when Init finds a finished episode; EnableButtons checks it so that otherwise the
	/// rewards tab stays disabled.
	/// </summary>
	private bool rewardsAvailable;

	void OnDestroy()
	{
		UnregisterCallbacks();
	}

	public void Init()
	{
		RegisterCallbacks();
		
		agentNameLabel.text 			= Localization.Localize("ep_hub_agent") + " " + PersistentData.Instance.GetCustomAgentNameInCaps();
		int rewardsAvailable 			= GetRewardsAvailable();
		
		CheckRewardsAvailable(rewardsAvailable);
		
		// Profile is the starting tab, so its button starts disabled.
		profileButton.isEnabled = false;

		if(rewardsAvailable > 0)
		{
			RewardsScreenCenter._currentEpisodeID = GetFirstRewardAvailabe();
		}
	}

	/// <summary>
	/// Scans episodes 1 to 8 and returns the first with a full circle, or 0 when there is none.
	/// </summary>
	private int GetFirstRewardAvailabe()
	{
		for (int i = 0; i < 8; i++)
		{
			int temp = GetFilledProgressCircleAmount(i + 1);
			
			if (temp == ProfileScreenCenter.totalNumberOfProgressCircleBars)
			{
				return i + 1;
			}
		}

		return 0;
	}

	private string GetRewardsAvailableText(int numAvailable)
	{
		return numAvailable + " " + Localization.Localize(availableLabelKey);
	}
	
	private void CheckRewardsAvailable(int numAvailable)
	{
		if (numAvailable == 0) 
		{
			rewardsButton.isEnabled = false;
		}
		else
		{
			rewardsAvailable = true;
			rewardsButtonOverlay.SetActive(false);
		}
	}

	/// <summary>
	/// Counts episodes 1 to 8 whose truncated bar count reaches 32, which happens only at 100%
	/// progress.
	/// </summary>
	private int GetRewardsAvailable()
	{
		int rewards = 0;

		for (int i = 0; i < 8; i++)
		{
			int temp = GetFilledProgressCircleAmount(i + 1);

			rewards += temp == ProfileScreenCenter.totalNumberOfProgressCircleBars ? 1 : 0;
		}

		return rewards;
	}

	/// <summary>
	/// Same percent-to-bars truncation as the center panel, so both classes agree on what counts as
	/// full.
	/// </summary>
	private int GetFilledProgressCircleAmount(int _episodeID)
	{
		int progressCircleAmount = GameDataManager.Instance.GetIntelCollectedProgress(_episodeID);
		
		float temp = (float)progressCircleAmount;
		temp /= 100;
		
		temp = ProfileScreenCenter.totalNumberOfProgressCircleBars * temp;
		
		progressCircleAmount = (int)temp;
		
		return progressCircleAmount;
	}

	private void EnableButtons()
	{
		profileButton.isEnabled = true;
		dossierButton.isEnabled = true;
		
		if (rewardsAvailable) rewardsButton.isEnabled = true;
		
	}
	
	#region Callbacks
	
	private void RegisterCallbacks()
	{
		UIEventListener.Get(profileButton.gameObject).onClick 	+= OnProfileButtonClicked;
		UIEventListener.Get(rewardsButton.gameObject).onClick 	+= OnRewardButtonClicked;
		UIEventListener.Get(dossierButton.gameObject).onClick 	+= OnDossierButtonClicked;
	}
	
	private void UnregisterCallbacks()
	{
		UIEventListener.Get(profileButton.gameObject).onClick 	-= OnProfileButtonClicked;
		UIEventListener.Get(rewardsButton.gameObject).onClick 	-= OnRewardButtonClicked;
		UIEventListener.Get(dossierButton.gameObject).onClick 	-= OnDossierButtonClicked;
	}

	private void OnProfileButtonClicked(GameObject button)
	{
		EnableButtons();
		
		profileButton.isEnabled = false;

		ProfileScreenManager.instance.GoToProfileTab();
	}

	private void OnRewardButtonClicked(GameObject button)
	{
		EnableButtons();
		
		rewardsButton.isEnabled = false;

		ProfileScreenManager.instance.GoToRewardsTab();
	}

	/// <summary>
	/// Called through ProfileScreenManager when the center panel's build button is pressed, and
	/// behaves the same as a rewards tab click.
	/// </summary>
	public void OnBuildButtonClicked()
	{
		EnableButtons();
		
		rewardsButton.isEnabled = false;
		
		ProfileScreenManager.instance.GoToRewardsTab();
	}
	
	private void OnDossierButtonClicked(GameObject button)
	{
		EnableButtons();
		
		dossierButton.isEnabled = false;

		ProfileScreenManager.instance.GoToDossierTab();
	}
	
	#endregion
}
