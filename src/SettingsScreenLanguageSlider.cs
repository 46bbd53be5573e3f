/*
 * Shows the language choices and the back button. In Start it registers the clicks and highlights
 * the button matching Localization.instance.currentLanguage. A language click stores the name
 * through PersistentData.SetLanguage, highlights that button and reloads the current level through
 * the preloader. The back button asks SettingsScreenManager to slide back to the main menu.
 */
using UnityEngine;

public class SettingsScreenLanguageSlider : MonoBehaviour
{
	public UIImageButton backToSettingsButton;
	public UIImageButton englishButton;
	public UIImageButton germanButton;
	public UIImageButton russianButton;
	

	/// <summary>
	/// Holds the currently highlighted button. It stays null until SetActiveButton first runs.
	/// </summary>
	private UIImageButton activeButton;
	
	private Color labelColorActive = new Color(1f, 1f, 1f);
	private Color labelColorInactice = new Color(0f, 237f, 235f);

	void Start()
	{
		RegisterCallbacks();
		SetButtonStates();
	}
	
	void OnDestroy()
	{
		UnRegisterCallbacks();
	}

	void SetButtonStates()
	{		
		// A language name other than the three cases leaves no button highlighted.
		switch(Localization.instance.currentLanguage)
		{
			case "English":
				SetActiveButton(englishButton);
				break;
				
			case "German":
				SetActiveButton(germanButton);
				break;
				
			case "Russian":
				SetActiveButton(russianButton);
				break;
		}
	}
	
	void RegisterCallbacks()
	{
		UIEventListener.Get(backToSettingsButton.gameObject).onClick += OnBackToSettingsClicked;
		UIEventListener.Get(englishButton.gameObject).onClick += OnEnglishClicked;
		UIEventListener.Get(germanButton.gameObject).onClick += OnGermanClicked;
		UIEventListener.Get(russianButton.gameObject).onClick += OnRussianClicked;	
	}
	
	void UnRegisterCallbacks()
	{
		UIEventListener.Get(backToSettingsButton.gameObject).onClick -= OnBackToSettingsClicked;
		UIEventListener.Get(englishButton.gameObject).onClick -= OnEnglishClicked;
		UIEventListener.Get(germanButton.gameObject).onClick -= OnGermanClicked;
		UIEventListener.Get(russianButton.gameObject).onClick -= OnRussianClicked;
	}
	
	void OnBackToSettingsClicked(GameObject button)
	{
		SettingsScreenManager.instance.BackToSettingsClicked();
	}
	
	void OnEnglishClicked(GameObject button)
	{
		PersistentData.SetLanguage("English");
		ButtonClicked(englishButton);
	}
	
	void OnGermanClicked(GameObject button)
	{
		PersistentData.SetLanguage("German");
		ButtonClicked(germanButton);		
	}

	void OnRussianClicked(GameObject button)
	{
		PersistentData.SetLanguage("Russian");
		ButtonClicked(russianButton);
	}
	
	void ButtonClicked(UIImageButton button)
	{		
		SetActiveButton(button);
		// Reloads the current level by name, so the screen is rebuilt with the newly stored
		// language.
		Preloader.ShowSectionPreloading(Application.loadedLevelName);
	}
	
	/// <summary>
	/// The chosen button is disabled and given the active label colour, so it cannot be clicked
	/// again. The previous button is re-enabled and gets the inactive colour.
	/// </summary>
	void SetActiveButton(UIImageButton button)
	{
		// Set inactive state of current active button
		if(activeButton != null)
		{			
			activeButton.isEnabled = true;
			activeButton.GetComponentInChildren<UILabel>().color = labelColorInactice;
		}		
		
		// Set new active button
		activeButton = button;
		activeButton.isEnabled = false;
		activeButton.GetComponentInChildren<UILabel>().color = labelColorActive;
	}

}
