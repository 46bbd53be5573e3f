/*
 * Forwards clicks on two buttons, one for a single episode and one for all episodes, to their own
 * assignable actions. It also lets the owner change the localized text on the single-episode
 * button. Handlers are attached in Start and removed in OnDestroy.
 */
using System;
using UnityEngine;

public class EpisodeSelectDownloadStart : MonoBehaviour 
{
    #region Public Variables

    public UIImageButton episodeButton;
    public UIImageButton allEpisodesButton;

    public Action onEpisodeClick;
    public Action onAllEpisodesClick;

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

    /// <summary>
    /// Finds the first UILabel under the episode button and sets the key on that label's
    /// UILocalize. It then calls Localize so the label text is refreshed from the new key at once.
    /// Both components must exist, or this throws.
    /// </summary>
    public void SetEpisodeNameKey(string key)
    {
        UILabel label = episodeButton.GetComponentInChildren<UILabel>();
        UILocalize ul = label.GetComponent<UILocalize>();
        ul.key = key;
        ul.Localize();
    }

    private void RegisterCallback()
    {
        UIEventListener.Get(episodeButton.gameObject).onClick += OnEpisodeClick;
        UIEventListener.Get(allEpisodesButton.gameObject).onClick += OnAllEpisodesClick;
    }

    private void UnRegisterCallback()
    {
        UIEventListener.Get(episodeButton.gameObject).onClick -= OnEpisodeClick;
        UIEventListener.Get(allEpisodesButton.gameObject).onClick -= OnAllEpisodesClick;
    }

    #endregion Custom Methods

    #region UI Callbacks

    /// <summary>
    /// Each click handler does nothing when its action is unassigned.
    /// </summary>
    private void OnEpisodeClick(GameObject button)
    {
        if (onEpisodeClick != null)
        {
            onEpisodeClick();
        }
    }

    private void OnAllEpisodesClick(GameObject button)
    {
        if (onAllEpisodesClick != null)
        {
            onAllEpisodesClick();
        }
    }

    #endregion UI Callbacks
}
