/*
 * Main settings panel whose buttons mostly forward to SettingsScreenManager. Privacy and cookie
 * open external pages through Application.OpenURL. Start reads the stored mode flag, applies it to
 * a toggle, registers all clicks and then hides the toggle button and its label-only object.
 * ChangeToggleButtonState both updates the toggle's visuals and writes the flag back through
 * PersistentData.
 */
using UnityEngine;

public class SettingsScreenMainSlider : MonoBehaviour {	
	
	public GameObject comicInstructionsButton;
	public GameObject languageButton;
	public GameObject privacyPolicyButton;
	public GameObject termsOfUSeButton;
	public GameObject cookiePolicyButton;
	public GameObject creditsButton;
	public GameObject episodesButton;
	public GameObject lego_ua_settings_finger_mode_button;
	public GameObject lego_ua_settings_finger_mode_button_Text;
	public GameObject lego_ua_settings_finger_mode_button_JustTheLabel;

	/// <summary>
	/// Local copy of the stored mode flag. Each toggle click flips this copy and then persists it.
	/// </summary>
	bool buttonState;

	void Start () 
	{
		// Read before the first ChangeToggleButtonState call, which therefore writes back the same
		// value it read.
		buttonState = PersistentData.GetABTMode();

		ChangeToggleButtonState(buttonState);
		RegisterCallbacks();
		// These objects are hidden after registration. While the toggle button stays inactive, no
		// click reaches OnClickChange.
		lego_ua_settings_finger_mode_button.SetActive(false);
		lego_ua_settings_finger_mode_button_JustTheLabel.SetActive(false);
	}
	
	void OnDestroy()
	{
		UnRegisterCallbacks();
	}
	
	void RegisterCallbacks()
	{		
		UIEventListener.Get(comicInstructionsButton).onClick += OnComicInstructionsClicked;
		UIEventListener.Get(languageButton).onClick += OnLanguageButton;
		UIEventListener.Get(privacyPolicyButton).onClick += OnPrivacyPolicyClicked;
		UIEventListener.Get(termsOfUSeButton).onClick += OnTermsOfUseClicked;
		UIEventListener.Get(cookiePolicyButton).onClick += OnCookiePolicyClicked;
		UIEventListener.Get(creditsButton).onClick += OnCreditsClicked;
		UIEventListener.Get(episodesButton).onClick += OnEpisodesClicked;
		UIEventListener.Get(lego_ua_settings_finger_mode_button).onClick += OnClickChange;

	}
	
	void UnRegisterCallbacks()
	{
		UIEventListener.Get(comicInstructionsButton).onClick -= OnComicInstructionsClicked;
		UIEventListener.Get(languageButton).onClick -= OnLanguageButton;
		UIEventListener.Get(privacyPolicyButton).onClick -= OnPrivacyPolicyClicked;
		UIEventListener.Get(termsOfUSeButton).onClick -= OnTermsOfUseClicked;
		UIEventListener.Get(cookiePolicyButton).onClick -= OnCookiePolicyClicked;
		UIEventListener.Get(creditsButton).onClick -= OnCreditsClicked;
		UIEventListener.Get(episodesButton).onClick -= OnEpisodesClicked;
		UIEventListener.Get(lego_ua_settings_finger_mode_button).onClick -= OnClickChange;
	}

	/// <summary>
	/// Flips the flag and routes it through ChangeToggleButtonState, which updates the visuals and
	/// saves the value.
	/// </summary>
	public void OnClickChange(GameObject button)
	{
		buttonState = !(buttonState);
		ChangeToggleButtonState(buttonState);
	}

	/// <summary>
	/// Chooses the on or off sprite and localization key from the flag.
	/// </summary>
	void ChangeToggleButtonState(bool isTrue)
	{
		if(isTrue == true)
		{
			lego_ua_settings_finger_mode_button.GetComponentInChildren<UISprite>().spriteName = "lego_ua_settings_finger_mode_button_on";
			lego_ua_settings_finger_mode_button_Text.GetComponent<UILocalize>().key = "ab_mode_on";
			// Localize is called right after the key changes so the label text refreshes at once.
			lego_ua_settings_finger_mode_button_Text.GetComponent<UILocalize>().Localize();
		} else {
			lego_ua_settings_finger_mode_button.GetComponentInChildren<UISprite>().spriteName = "lego_ua_settings_finger_mode_button_off";
			lego_ua_settings_finger_mode_button_Text.GetComponent<UILocalize>().key = "ab_mode_off";
			lego_ua_settings_finger_mode_button_Text.GetComponent<UILocalize>().Localize();
		}
		// The flag is saved on every call, including the call made during Start.
		PersistentData.SetABTMode(isTrue);
	}

	void OnComicInstructionsClicked(GameObject button)
	{
		SettingsScreenManager.instance.InsructionsButtonClicked();
	}
	
	void OnLanguageButton(GameObject button)
	{
		SettingsScreenManager.instance.LanguageButtonClicked();
	}
	
	void OnPrivacyPolicyClicked(GameObject button)
	{
		// Opens outside the app and does not change the settings screen state.
		Application.OpenURL("http://brickco.example/go/7/privacy");
	}
	
	void OnTermsOfUseClicked(GameObject button)
	{
		SettingsScreenManager.instance.TermsButtonClicked();
	}
	
	void OnCookiePolicyClicked(GameObject button)
	{
		Application.OpenURL("http://brickco.example/go/7/cookie");
	}
	
	void OnCreditsClicked(GameObject button)
	{
		SettingsScreenManager.instance.CreditsButtonClicked();
	}
	
	void OnEpisodesClicked(GameObject button)
	{
		SettingsScreenManager.instance.EpisodesButtonClicked();
	}



}
