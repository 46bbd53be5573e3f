/*
 * Starts the comic for the episode selected on the episode screen when its center button is
 * clicked. It uses the same install check, sound stop and scene naming as the footer's comic
 * button.
 */
using UnityEngine;

public class EpisodeSelectHubCover : MonoBehaviour
{
    #region Constants
    private const string episodeScenePrefix = "Comic Episode ";
    #endregion Constants

    #region Public Variables
    public UIButton centerButton;
    #endregion Public Variables
	#region Unity Methods

	void Start ()
	{
        RegisterCallback();
	}

    void OnDestroy()
    {
        UnRegisterCallback();
    }

	#endregion Unity Methods

	#region Custom Methods

    private void RegisterCallback()
    {
        UIEventListener.Get(centerButton.gameObject).onClick += OnCenterClick;
    }

    private void UnRegisterCallback()
    {
        UIEventListener.Get(centerButton.gameObject).onClick -= OnCenterClick;
    }

	#endregion Custom Methods

    #region UI Callbacks

    private void OnCenterClick(GameObject button)
    {
        // activeEpisodeIndexID is zero-based, so 1 is added to get the episode number; index 1
        // loads "Comic Episode 2". Clicks on an episode that is not installed are ignored.
        if (!AssetBundleManager.IsEpisodeInstalled(EpisodeSelectScreenManager.instance.activeEpisodeIndexID + 1))
        {
            return;
        }

        ElletecAudioController.StopLayer(Enums.SoundLayers.SFX.ToString());
        GameDataManager.Instance.EpisodeStarted(EpisodeSelectScreenManager.instance.activeEpisodeIndexID + 1);

        Preloader.ShowSectionPreloading(episodeScenePrefix + (EpisodeSelectScreenManager.instance.activeEpisodeIndexID + 1).ToString());
    }

    #endregion UI Callbacks
}
