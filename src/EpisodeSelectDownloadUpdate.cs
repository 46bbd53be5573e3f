/*
 * Forwards clicks on its update button to the onUpdateClick action. The handler is attached in
 * Start and removed in OnDestroy, so updateButton must be assigned before Start runs.
 */
using System;
using UnityEngine;


public class EpisodeSelectDownloadUpdate : MonoBehaviour 
{
    #region Public Variables

    public UIImageButton updateButton;

    public Action onUpdateClick;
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
        UIEventListener.Get(updateButton.gameObject).onClick += OnUpdateClick;
    }

    private void UnRegisterCallback()
    {
        UIEventListener.Get(updateButton.gameObject).onClick -= OnUpdateClick;
    }

    #endregion Custom Methods

    #region UI Callbacks

    /// <summary>
    /// The click is ignored when no action is assigned, so the panel can be shown before its owner
    /// sets one.
    /// </summary>
    private void OnUpdateClick(GameObject button)
    {
        if(onUpdateClick != null)
        {
            onUpdateClick();
        }
    }

    #endregion UI Callbacks
}
