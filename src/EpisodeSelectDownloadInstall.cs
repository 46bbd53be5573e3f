/*
 * Holds a progress bar reference for a download panel, and pairs a registration call in Start with
 * the matching unregistration in OnDestroy.
 */
using UnityEngine;


public class EpisodeSelectDownloadInstall : MonoBehaviour 
{
    #region Public Variables

    public EpisodeSelectProgressBar progressBar;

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
    }

    private void UnRegisterCallback()
    {
    }

    #endregion Custom Methods
}
