/*
 * Forwards clicks on its continue button to the onContinueClick action. The handler is attached in
 * Start and removed in OnDestroy, so continueButton must be assigned before Start runs.
 */
using System;
using UnityEngine;


public class EpisodeSelectDownloadStorageError : MonoBehaviour 
{
    #region Public Variables

    public UIImageButton continueButton;

    public Action onContinueClick;
    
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
        UIEventListener.Get(continueButton.gameObject).onClick += OnContinueClick;
    }

    private void UnRegisterCallback()
    {
        UIEventListener.Get(continueButton.gameObject).onClick -= OnContinueClick;
    }

    #endregion Custom Methods

    #region UI Callbacks

    /// <summary>
    /// The click is ignored when no action is assigned, so the panel can be shown before its owner
    /// sets one.
    /// </summary>
    private void OnContinueClick(GameObject button)
    {
        if(onContinueClick != null)
        {
            onContinueClick();
        }
    }

    #endregion UI Callbacks
}
