/*
 * Forwards clicks on an okay button and a cancel button to two separate assignable actions, so the
 * owner decides what each choice does. Both handlers are attached in Start and removed together in
 * OnDestroy, and both buttons must be assigned before Start.
 */
using System;
using UnityEngine;


public class EpisodeSelectDownloadWelcome : MonoBehaviour 
{
    #region Public Variables

    public UIImageButton okayButton;
    public UIImageButton cancelButton;

    public Action onOkayClick;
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
        UIEventListener.Get(okayButton.gameObject).onClick += OnOkayClick;
        UIEventListener.Get(cancelButton.gameObject).onClick += OnCancelClick;
    }

    private void UnRegisterCallback()
    {
        UIEventListener.Get(okayButton.gameObject).onClick -= OnOkayClick;
        UIEventListener.Get(cancelButton.gameObject).onClick -= OnCancelClick;
    }

    #endregion Custom Methods

    #region UI Callbacks 

    /// <summary>
    /// Each handler does nothing when its action is unassigned.
    /// </summary>
    private void OnOkayClick(GameObject button)
    {
        if(onOkayClick != null)
        {
            onOkayClick();
        }
    }

    private void OnCancelClick(GameObject button)
    {
        if(onCancelClick != null)
        {
            onCancelClick();
        }
    }

    #endregion UI Callbacks
}
