/*
 * Subscribes the close button's click in Start and unsubscribes it in OnDestroy. A click forwards
 * the close request to SettingsScreenManager.
 */
using UnityEngine;

public class SettingsScreenHeader : MonoBehaviour 
{

	public GameObject closeButton;
	
	void Start () 
	{
		RegisterCallbacks();
	}
	
	void OnDestroy()
	{
		UnRegisterCallbacks();
	}
	
	void RegisterCallbacks()
	{
		UIEventListener.Get(closeButton).onClick += OnCloseButtonClicked;
	}
	
	void UnRegisterCallbacks()
	{
		UIEventListener.Get(closeButton).onClick -= OnCloseButtonClicked;
	}
	
	void OnCloseButtonClicked(GameObject button)
	{
		// The button is disabled before the manager starts closing, which blocks repeated close
		// requests during the fade-out.
		button.GetComponent<UIImageButton>().isEnabled = false;
		SettingsScreenManager.instance.CloseButtonClicked();
	}

}
