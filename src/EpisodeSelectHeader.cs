/*
 * Lays out and updates the header's row of episode portraits, plus the agent name label and the
 * profile and settings buttons. Start sets each portrait from its install state and marks the last
 * played episode as selected. Init scales and repositions the portraits from the distance between
 * two limit markers, places the coming-soon group after them, and subscribes the handlers that
 * OnDestroy removes. SwapActivePortrait recolours the row whenever the selection changes.
 */
using UnityEngine;

public class EpisodeSelectHeader : HeaderBaseClass
{
	#region Constants
	private const string AgentTextKey = "ep_hub_agent";
    private const float OriginalMarkerDistance = 1.692708f;
    private const float PortraitPadding = 2f;
    private const float FrameWingPixelWidth = 31f;
    #endregion Constants

    #region Public Variables
    public GameObject profileButton;
    public UILabel agentNameLabel;
    public GameObject settingsButton;

    public EpisodeSelectPortrait[] PortraitObjects;
    public EpisodeSelectShrinkGroup ComingSoonShrinkGroup;
    public Transform ComingSoonLabelGroup;

    public Transform LeftLimitMarker;
    public Transform RightLimitMarker;
    #endregion Public Variables

    #region Unity Methods

    void Start()
    {
        for (int i = 0; i < PortraitObjects.Length; i++)
        {
            if (!PortraitObjects[i].EpisodeInstalled)
            {
                PortraitObjects[i].UpdateState(EpisodeSelectPortrait.PortraitState.NotDownloaded);
            }
            else
            {
                PortraitObjects[i].UpdateState(EpisodeSelectPortrait.PortraitState.DownloadedNotSelected);
            }

            // lastEpisodePlayed is one-based while i is an array index, so episode 1 matches
            // portrait 0. This overrides the state set just above, even for an episode that is not
            // installed.
            if((GameDataManager.Instance.lastEpisodePlayed-1) == i)
            {
                PortraitObjects[i].UpdateState(EpisodeSelectPortrait.PortraitState.DownloadedSelected);
            }
        }
    }

	void OnDestroy ()
	{
		UnRegisterCallbacks();
	}
    #endregion Unity Methods

	#region Custom Methods

    public override void Init()
    {
        base.Init();

        agentNameLabel.text = Localization.Localize(AgentTextKey) + " " + PersistentData.Instance.GetCustomAgentNameInCaps();

        // Creates a ratio based on the marker position to the default location of the portraits
        float markerDistanceRatio = (Vector2.Distance(LeftLimitMarker.position, RightLimitMarker.position) / OriginalMarkerDistance);

        // determines how far left to move the leftmost portrait (to the left of the screen) to accommodate the shrink effect that works from the edges of the screen inward. 
        float cushionDistance = (PortraitObjects[0].LockedOverlay.GetComponent<UISprite>().width) - ((PortraitObjects[0].LockedOverlay.GetComponent<UISprite>().width) * (markerDistanceRatio));

        // Use marker position to determine how big or small (via a ratio) to squish the portraits
        // Minus a little padding to move them closer to each other
        for (int i = 0; i < PortraitObjects.Length; i++)
        {
            // Every portrait, and afterwards the coming-soon group, shrinks by the same ratio,
            // which is below 1 when the markers are closer than 1.692708 apart.
            PortraitObjects[i].ShrinkGroup.Shrink(markerDistanceRatio);

            // Markers 0.846354 apart give a ratio of 0.5, so a 200-wide overlay gives a cushion of
            // 100 and portrait 0 moves 50 left. Each later portrait sits at the previous x plus
            // its overlay width minus 31 plus 2, a step of 171 for width 200.
            if(i == 0)
            {
                PortraitObjects[i].transform.localPosition = new Vector2(PortraitObjects[i].transform.localPosition.x - (cushionDistance / 2), PortraitObjects[i].transform.localPosition.y);
            }
            else
            {
                PortraitObjects[i].transform.localPosition = new Vector2((PortraitObjects[i-1].transform.localPosition.x + PortraitObjects[i].LockedOverlay.GetComponent<UISprite>().width - FrameWingPixelWidth + PortraitPadding), PortraitObjects[i].transform.localPosition.y);
            }
        }

        ComingSoonShrinkGroup.Shrink(markerDistanceRatio);
        // The coming-soon group is anchored half an overlay width right of portrait 4, so the
        // array needs at least five entries.
        ComingSoonShrinkGroup.transform.localPosition = new Vector2(PortraitObjects[4].transform.localPosition.x + PortraitObjects[4].LockedOverlay.GetComponent<UISprite>().width / 2, ComingSoonShrinkGroup.transform.localPosition.y);

		RegisterCallbacks();
	}

    /// <summary>
    /// episodeID here is a zero-based index compared directly with i. The matching portrait becomes
    /// selected, full or half-faded by install state, and every other portrait becomes unselected.
    /// </summary>
    public void SwapActivePortrait(int episodeID)
    {
        for (int i = 0; i < PortraitObjects.Length; i++)
        {
            if(i == episodeID)
            {
                if (PortraitObjects[i].EpisodeInstalled)
                {
                    PortraitObjects[i].UpdateState(EpisodeSelectPortrait.PortraitState.DownloadedSelected);
                }
                else
                {
                    PortraitObjects[i].UpdateState(EpisodeSelectPortrait.PortraitState.NotDownloadedSelected);
                }
            }
            else
            {
                if (PortraitObjects[i].EpisodeInstalled)
                {
                    PortraitObjects[i].UpdateState(EpisodeSelectPortrait.PortraitState.DownloadedNotSelected);
                }
                else
                {
                    PortraitObjects[i].UpdateState(EpisodeSelectPortrait.PortraitState.NotDownloaded);
                }
            }
        }
    }

	#region Register UI Callbacks
	private void RegisterCallbacks()
	{
		UIEventListener.Get(profileButton).onClick += OnProfileButtonClicked;
		UIEventListener.Get(settingsButton).onClick += OnSettingsButtonClicked;
		
		Localization.instance.onGlobalLocalize += OnLocalize;
	}
	
	private void UnRegisterCallbacks()
	{
        UIEventListener.Get(profileButton).onClick -= OnProfileButtonClicked;
		UIEventListener.Get(settingsButton).onClick -= OnSettingsButtonClicked;
		
		if(Localization.instance != null)
		{
			Localization.instance.onGlobalLocalize -= OnLocalize;
		}
	}
	#endregion Register UI Callbacks

	#region UI Callbacks
    /// <summary>
    /// The shared instance must be a MainMenuManager for this cast to succeed.
    /// </summary>
    private void OnProfileButtonClicked(GameObject button)
    {
        ((MainMenuManager)MainMenuManager.instance).EpisodeSelectProfileClicked();
    }

	private void OnSettingsButtonClicked(GameObject button)
	{
        MainMenuManager.instance.SettingsButtonClicked();
	}

	/// <summary>
	/// Rebuilds the agent label the same way as Init whenever the language changes.
	/// </summary>
	private void OnLocalize()
	{
        agentNameLabel.text = Localization.Localize(AgentTextKey) + " " + PersistentData.Instance.GetCustomAgentNameInCaps();
	}
	#endregion UI Callbacks

	#endregion Custom Methods
}
