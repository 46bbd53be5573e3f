/*
 * Represents one episode portrait. UpdateState sets its number colour and overlays for a selected
 * or unselected, downloaded or not-downloaded state. Update polls the native download status for
 * its EpisodeId each frame and shows a progress bar while a download is active or finished. An
 * empty EpisodeId turns off polling and makes EpisodeInstalled report true, and an id with no
 * known URL reports false.
 */
using UnityEngine;

using Trigger.Download;


public class EpisodeSelectPortrait : MonoBehaviour 
{
    public enum PortraitState
    {
        DownloadedSelected = 0,
        DownloadedNotSelected,
        NotDownloaded,
        NotDownloadedSelected,
    }

    #region Unity Methods
	void Start () 
    {
        if ( string.IsNullOrEmpty(EpisodeId) )
        {
            return;
        }

        HideProgress();
	}

    void Update()
    {
        if ( string.IsNullOrEmpty(EpisodeId) )
        {
            return;
        }

        string url = AssetBundleManager.GetUrlForEpisodeId(EpisodeId);

        if ( string.IsNullOrEmpty(url) )
        {
            return;
        }

        NativeDownload.Status status = NativeDownload.GetStatus(url);

        // Downloading, Downloaded, Failed and Installing all keep the bar visible; any other
        // status, such as Installed, hides it.
        switch ( status )
        {
            case NativeDownload.Status.Downloading:
            case NativeDownload.Status.Downloaded:
            case NativeDownload.Status.Failed:
            case NativeDownload.Status.Installing:
                ShowProgress(url);
                break;

            default:
                HideProgress();
                break;
        }
    }
    #endregion Unity Methods

    #region Public Variables
    public UIPanel panel;
	public UILabel NumberLabel;
    public GameObject SelectedOverlay;
    public GameObject LockedOverlay;
    public EpisodeSelectShrinkGroup ShrinkGroup;

    public PortraitState CurrentState = PortraitState.NotDownloaded;

    public UISprite ProgressBar;
    public UISprite ProgressFill;

    public string EpisodeId;

    /// <summary>
    /// Computed on each access, so the header sees the current native status when it sets states.
    /// </summary>
    public bool EpisodeInstalled
    {
        get
        {
            if ( string.IsNullOrEmpty(EpisodeId) )
            {
                return true;
            }

            string url = AssetBundleManager.GetUrlForEpisodeId(EpisodeId);

            if ( string.IsNullOrEmpty(url) )
            {
                return false;
            }

            NativeDownload.Status status = NativeDownload.GetStatus(url);

            return status == NativeDownload.Status.Installed;
        }
    }
    #endregion Public Variables

    #region Custom Methods
    public void UpdateState(PortraitState state)
    {
        CurrentState = state;

        // Unselected states share one teal, but the not-downloaded one drops to alpha 20 of 255 so
        // the number looks faint. The selected not-downloaded state uses alpha 128 and a
        // half-opaque selection overlay. LockedOverlay is hidden in all four states.
        switch(state)
        {
            case PortraitState.DownloadedNotSelected:
                NumberLabel.color = new Color32(45, 177, 176, 255);
                LockedOverlay.SetActive(false);                
                SelectedOverlay.SetActive(false);
                break;
            case PortraitState.DownloadedSelected:
                NumberLabel.color = new Color32(0, 237, 235, 255);
                LockedOverlay.SetActive(false);               
                SelectedOverlay.SetActive(true);
                SelectedOverlay.GetComponent<UISprite>().alpha = 1;
                break;
            case PortraitState.NotDownloaded:
                NumberLabel.color = new Color32(45, 177, 176, 20);
                LockedOverlay.SetActive(false);
                SelectedOverlay.SetActive(false);
                break;
            case PortraitState.NotDownloadedSelected:
                NumberLabel.color = new Color32(0, 237, 235, 128);
                LockedOverlay.SetActive(false);
                SelectedOverlay.SetActive(true);
                SelectedOverlay.GetComponent<UISprite>().alpha = 0.5f;
                break;
        }
    }

    private void ShowProgress(string url)
    {
        ProgressBar.gameObject.SetActive(true);

        float progress   = NativeDownload.GetProgress(url);
        // Progress is clamped to 0..1 before it scales the fill on x, so 1.3 draws a full bar and
        // a negative value an empty one.
        float normalized = Mathf.Clamp01(progress);

        ProgressFill.transform.localScale = new Vector3(normalized, 1.0f, 1.0f);
    }

    private void HideProgress()
    {
        ProgressBar.gameObject.SetActive(false);
    }
    #endregion Custom Methods
}
