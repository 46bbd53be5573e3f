/*
 * Hooks the profile screen header's close and settings buttons up to MainMenuManager after the
 * base header setup, and removes both handlers when the object is destroyed.
 */
using UnityEngine;

public class ProfileScreenHeader : HeaderBaseClass
{
	public GameObject closeButton;
	public GameObject settingsButton;
	
	
	public UISprite columnOne;
	public UISprite columnTwo;
	public UISprite columnThree;
	public UISprite columnTop;

	void OnDestroy()
	{
		UnRegisterCallbacks();
	}

	public override void Init ()
	{
		base.Init();
		RegisterCallbacks();
	}

	private void RegisterCallbacks()
	{
		UIEventListener.Get(closeButton).onClick 	+= OnCloseClicked;
		UIEventListener.Get(settingsButton).onClick += OnSettingsClicked;
	}

	private void UnRegisterCallbacks()
	{	
		UIEventListener.Get(settingsButton).onClick -= OnSettingsClicked;
		UIEventListener.Get(closeButton).onClick 	-= OnCloseClicked;
	}

	/// <summary>
	/// Both handlers ignore the clicked object and only forward the request to MainMenuManager.
	/// </summary>
	private void OnCloseClicked(GameObject button)
	{
		MainMenuManager.instance.ProfileScreenCloseClicked();
	}
	
	private void OnSettingsClicked(GameObject button)
	{
		MainMenuManager.instance.SettingsButtonClicked();
	}
}
