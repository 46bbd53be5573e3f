/*
 * Drives the footer's comic and mini-game buttons for the selected episode. Init and
 * SwapTextLabels take a zero-based episode index, store it one-based in episodeID, refresh the
 * localized labels and update the mini-game overlay and comic glow. Only Init subscribes the
 * button and localization handlers, so it must run once before clicks work, and later selections
 * should go through SwapTextLabels. Clicks on episodes whose bundles are not installed are
 * ignored; otherwise sound effects stop and a scene name goes to the preloader.
 */
using UnityEngine;

public class EpisodeSelectFooter : FooterBaseClass
{
	#region Constants
    private const string episodeScenePrefix = "Comic Episode ";
    private const string gameTextKey = "_select_game_text";
    private const string comicTextKey = "_select_location";
	#endregion Constants
	#region Public Variables
	public GameObject comicButton;
    public EpisodeSelectGlow glowComicOverlayButton;
	public GameObject gameButton;
    public GameObject disabledGameButtonOverlay;
    public GameObject notDownloadedOverlay;
    public UILabel comicTextLabel;
    public UILabel gameTextLabel;
    public string[] miniGameScene;
	#endregion Public Variables
	#region Unity Methods

	void OnDestroy()
	{
		UnRegisterCallbacks();
	}
    #endregion Unity Methods

    #region Private Variables
    private int episodeID;
    #endregion Private Variables

    #region Custom Methods

    /// <summary>
    /// Keys are built from the one-based number: activeEpisodeID 0 gives "ep1_select_game_text" and
    /// "ep1_select_location". Calling Init a second time adds the handlers again.
    /// </summary>
    public void Init(int activeEpisodeID)
    {
        gameTextLabel.text = Localization.instance.Get("ep" + (activeEpisodeID + 1).ToString() + gameTextKey);
        comicTextLabel.text = Localization.instance.Get("ep" + (activeEpisodeID + 1).ToString() + comicTextKey);

        episodeID = activeEpisodeID + 1;

        RegisterCallbacks();
        CheckEpisodeMiniGameUnlocked();
        CheckEpisodeUnlocked();
    }

    public void SwapTextLabels(int activeEpisodeID)
    {
        gameTextLabel.text = Localization.instance.Get("ep" + (activeEpisodeID + 1).ToString() + gameTextKey);
        comicTextLabel.text = Localization.instance.Get("ep" + (activeEpisodeID + 1).ToString() + comicTextKey);

        episodeID = activeEpisodeID + 1;

        CheckEpisodeMiniGameUnlocked();
        CheckEpisodeUnlocked();
    }

    /// <summary>
    /// A null mini-game record for this episode disables the game button and shows the overlay that
    /// marks it unavailable.
    /// </summary>
    private void CheckEpisodeMiniGameUnlocked()
    {
        if(GameDataManager.Instance.GetMiniGameInfo(episodeID) == null)
        {
            disabledGameButtonOverlay.SetActive(true);
            gameButton.GetComponent<UIImageButton>().isEnabled = false;
        }
        else
        {
            gameButton.GetComponent<UIImageButton>().isEnabled = true;
            disabledGameButtonOverlay.SetActive(false);
        }
    }

    private void CheckEpisodeUnlocked()
    {
        if(GameDataManager.Instance.CheckEpisodeStarted(episodeID))
        {
            glowComicOverlayButton.StopGlow();
            glowComicOverlayButton.gameObject.SetActive(false);
        }
        else
        {
            // The glow object is activated before StartGlow, because Unity cannot start a
            // coroutine on an inactive GameObject.
            glowComicOverlayButton.gameObject.SetActive(true);
            glowComicOverlayButton.StartGlow();
        }
    }

    #endregion Custom Methods


    #region Register UI Callbacks
    private void RegisterCallbacks()
    {
        UIEventListener.Get(comicButton).onClick += OnComicButtonClicked;
        UIEventListener.Get(gameButton).onClick += OnGameButtonClicked;

        Localization.instance.onGlobalLocalize += OnLocalize;
    }

    private void UnRegisterCallbacks()
    {
        UIEventListener.Get(comicButton).onClick -= OnComicButtonClicked;
        UIEventListener.Get(gameButton).onClick -= OnGameButtonClicked;

        // Localization.instance may already be null during teardown, so the unsubscribe is
        // guarded.
        if(Localization.instance != null)
        {
            Localization.instance.onGlobalLocalize -= OnLocalize;
        }
    }
    #endregion Register UI Callbacks

    #region UI Callbacks

    private void OnComicButtonClicked(GameObject button)
    {
		if ( !AssetBundleManager.IsEpisodeInstalled(episodeID) )
        {
            return;
        }

        ElletecAudioController.StopLayer(Enums.SoundLayers.SFX.ToString());
        GameDataManager.Instance.EpisodeStarted(episodeID);
        // The episode is marked started before its comic scene loads; episodeID 3 loads "Comic
        // Episode 3".
        Preloader.ShowSectionPreloading(episodeScenePrefix + episodeID);
    }

    private void OnGameButtonClicked(GameObject button)
    {
        if ( !AssetBundleManager.IsEpisodeInstalled(episodeID) )
        {
            return;
        }

        ElletecAudioController.StopLayer(Enums.SoundLayers.SFX.ToString());
        // The chosen episode is stored for the mini-game scene. That scene is looked up at
        // miniGameScene[episodeID - 1], so the array needs one entry per episode, in order.
        PersistentData.currentComicEpisodeID = episodeID;

        Preloader.ShowSectionPreloading(miniGameScene[episodeID - 1]);
    }

    private void OnLocalize()
    {
        // episodeID is already one-based here, so unlike Init no 1 is added.
        gameTextLabel.text = Localization.instance.Get("ep" + episodeID.ToString() + gameTextKey);
        comicTextLabel.text = Localization.instance.Get("ep" + episodeID.ToString() + comicTextKey);
    }

    #endregion UI Callbacks
}
