/*
 * Shows episodes 2 to 8 on a settings page and lets the player delete the download for each one.
 * Every frame, Update asks the native downloader for the status of each episode's bundle URL. It
 * greys out and disables a button unless that status is COMPLETE. A click on an episode button
 * deletes that download by the same URL, and the next Update reads the status again. The back
 * button returns to the settings screen.
 */
using UnityEngine;
using Trigger.Download;

public class SettingsScreenEpisodesSlider : MonoBehaviour
{
	#region Enums
	
	#endregion
	
	#region Constants

	#endregion
	
	#region Editor
	/// <summary>
	/// Each episode button pairs with one bundle id, from episode2Button with "episode2" up to
	/// episode8Button with "episode8". Episode 1 has no button here.
	/// </summary>
	public UIImageButton backToSettingsButton;
	public UIImageButton episode2Button;
	public UIImageButton episode3Button;
	public UIImageButton episode4Button;
	public UIImageButton episode5Button;
	public UIImageButton episode6Button;
	public UIImageButton episode7Button;
	public UIImageButton episode8Button;
	#endregion
	#region Public Vars
	
	#endregion
	
	#region Private Vars
	
	#endregion
	
	#region MonoBehaviour
	
	private void Start()
	{
		RegisterCallbacks();
	}

	private void OnDestroy()
	{
		UnRegisterCallbacks();
	}
	
	/// <summary>
	/// Status is polled every frame, so the buttons follow downloads that finish or are deleted
	/// while the page is open. This costs seven URL and status lookups each frame.
	/// </summary>
	private void Update()
	{
		NativeDownload.Status ep2Status = NativeDownload.GetStatus(AssetBundleManager.GetUrlForEpisodeId("episode2"));
		NativeDownload.Status ep3Status = NativeDownload.GetStatus(AssetBundleManager.GetUrlForEpisodeId("episode3"));
		NativeDownload.Status ep4Status = NativeDownload.GetStatus(AssetBundleManager.GetUrlForEpisodeId("episode4"));
		NativeDownload.Status ep5Status = NativeDownload.GetStatus(AssetBundleManager.GetUrlForEpisodeId("episode5"));
		NativeDownload.Status ep6Status = NativeDownload.GetStatus(AssetBundleManager.GetUrlForEpisodeId("episode6"));
		NativeDownload.Status ep7Status = NativeDownload.GetStatus(AssetBundleManager.GetUrlForEpisodeId("episode7"));
		NativeDownload.Status ep8Status = NativeDownload.GetStatus(AssetBundleManager.GetUrlForEpisodeId("episode8"));
		
		// Only COMPLETE counts as available, and any other status leaves the button disabled and
		// faded.
		SetButtonState(episode2Button, ep2Status == NativeDownload.Status.COMPLETE);
		SetButtonState(episode3Button, ep3Status == NativeDownload.Status.COMPLETE);
		SetButtonState(episode4Button, ep4Status == NativeDownload.Status.COMPLETE);
		SetButtonState(episode5Button, ep5Status == NativeDownload.Status.COMPLETE);
		SetButtonState(episode6Button, ep6Status == NativeDownload.Status.COMPLETE);
		SetButtonState(episode7Button, ep7Status == NativeDownload.Status.COMPLETE);
		SetButtonState(episode8Button, ep8Status == NativeDownload.Status.COMPLETE);
	}
	
	/// <summary>
	/// Disabling the button stops clicks, and the label's alpha drops to 0.25. Only alpha changes,
	/// so a white label (1,1,1,1) becomes (1,1,1,0.25). The first UILabel under the button is
	/// looked up twice, and the button must have one or the color read fails.
	/// </summary>
	private void SetButtonState(UIImageButton button, bool isActive)
	{
		button.isEnabled = isActive;
		Color color = button.GetComponentInChildren<UILabel>().color;
		color.a = isActive ? 1 : 0.25f;
		button.GetComponentInChildren<UILabel>().color = color;
	}
	
	#endregion
	
	#region Methods
	
	/// <summary>
	/// This uses += so these handlers join any others already on the same listeners.
	/// UnRegisterCallbacks must remove the same method from each button to detach it.
	/// </summary>
	private void RegisterCallbacks()
	{
		UIEventListener.Get(backToSettingsButton.gameObject).onClick += OnBackToSettingsClicked;
		UIEventListener.Get(episode2Button.gameObject).onClick += OnEpisode2Clicked;
		UIEventListener.Get(episode3Button.gameObject).onClick += OnEpisode3Clicked;
		UIEventListener.Get(episode4Button.gameObject).onClick += OnEpisode4Clicked;
		UIEventListener.Get(episode5Button.gameObject).onClick += OnEpisode5Clicked;
		UIEventListener.Get(episode6Button.gameObject).onClick += OnEpisode6Clicked;
		UIEventListener.Get(episode7Button.gameObject).onClick += OnEpisode7Clicked;
		UIEventListener.Get(episode8Button.gameObject).onClick += OnEpisode8Clicked;
	}
	
	private void UnRegisterCallbacks()
	{
		UIEventListener.Get(backToSettingsButton.gameObject).onClick -= OnBackToSettingsClicked;
		UIEventListener.Get(episode2Button.gameObject).onClick -= OnEpisode2Clicked;
		UIEventListener.Get(episode3Button.gameObject).onClick -= OnEpisode3Clicked;
		UIEventListener.Get(episode4Button.gameObject).onClick -= OnEpisode4Clicked;
		UIEventListener.Get(episode5Button.gameObject).onClick -= OnEpisode5Clicked;
		UIEventListener.Get(episode6Button.gameObject).onClick -= OnEpisode6Clicked;
		UIEventListener.Get(episode7Button.gameObject).onClick -= OnEpisode7Clicked;
		UIEventListener.Get(episode8Button.gameObject).onClick -= OnEpisode8Clicked;
	}
	
	#endregion
	
	#region Callbacks
	
	private void OnBackToSettingsClicked(GameObject button)
	{
		SettingsScreenManager.instance.BackToSettingsClicked();
	}
	
	/// <summary>
	/// Deletes the stored bundle for episode 2 by the same URL that Update polls. The other episode
	/// handlers differ only in the id.
	/// </summary>
	private void OnEpisode2Clicked(GameObject button)
	{
		string url = AssetBundleManager.GetUrlForEpisodeId("episode2");
		NativeDownload.DeleteDownload(url);
	}
	
	private void OnEpisode3Clicked(GameObject button)
	{
		string url = AssetBundleManager.GetUrlForEpisodeId("episode3");
		NativeDownload.DeleteDownload(url);
	}
	
	private void OnEpisode4Clicked(GameObject button)
	{
		string url = AssetBundleManager.GetUrlForEpisodeId("episode4");
		NativeDownload.DeleteDownload(url);		
	}
	
	private void OnEpisode5Clicked(GameObject button)
	{
		string url = AssetBundleManager.GetUrlForEpisodeId("episode5");
		NativeDownload.DeleteDownload(url);		
	}
	
	private void OnEpisode6Clicked(GameObject button)
	{
		string url = AssetBundleManager.GetUrlForEpisodeId("episode6");
		NativeDownload.DeleteDownload(url);		
	}
	
	private void OnEpisode7Clicked(GameObject button)
	{
		string url = AssetBundleManager.GetUrlForEpisodeId("episode7");
		NativeDownload.DeleteDownload(url);		
	}
	
	private void OnEpisode8Clicked(GameObject button)
	{
		string url = AssetBundleManager.GetUrlForEpisodeId("episode8");
		NativeDownload.DeleteDownload(url);		
	}
	
	#endregion
}
