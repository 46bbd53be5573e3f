/*
 * Forwards clicks on its cancel button to the onCancelClick action and exposes a progress bar
 * reference. The click handler is attached in Start and removed in OnDestroy, so cancelButton must
 * be assigned before Start runs.
 */
using System;
using UnityEngine;


public class EpisodeSelectDownloadProgress : MonoBehaviour 
{
    #region Public Variables

    public UIImageButton cancelButton;
    public EpisodeSelectProgressBar progressBar;

    public Action onCancelClick;
    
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
        UIEventListener.Get(cancelButton.gameObject).onClick += OnCancelClick;
    }

    private void UnRegisterCallback()
    {
        UIEventListener.Get(cancelButton.gameObject).onClick -= OnCancelClick;
    }

    #endregion Custom Methods

    #region UI Callbacks

    /// <summary>
    /// The click is dropped when no action is assigned, so the panel can exist before its owner
    /// wires it up.
    /// </summary>
    private void OnCancelClick(GameObject button)
    {
        if(onCancelClick != null)
        {
            onCancelClick();
        }
    }

    #endregion UI Callbacks
}
