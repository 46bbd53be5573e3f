/*
 * Controls the settings screen. Awake sets the static instance and fades every child UIPanel in.
 * Start's Init parks each sub-menu at the off-screen offset and hides it. Button handlers slide
 * the main panel left and a sub-menu in from the right, or the reverse. sliderInTransition blocks
 * another slide until the current one's completion handler clears it. Closing fades all panels
 * out, and the completion handler clears MainMenuManager's settingsActive flag and destroys this
 * object.
 */
using UnityEngine;

public class SettingsScreenManager : MonoBehaviour {
	
	private const float animationSpeed = 0.6f;
	
	private const string mainSliderLabelKey = "settings_screen_settings";
	private const string languageSliderLabelKey = "settings_screen_language";
	private const string creditsSliderLabelKey = "settings_screen_credits";
	private const string termsOfUseSliderLabelKey = "settings_screen_terms_of_use";
	private const string episodesSliderLabelKey = "settings_episode_delete";
	
	private const string instructionScreenResourcePath = "General/Prefabs/General/GUI/Insructions Screen Prefabs/InstructionScreenManagerHub";
	
	public SettingsScreenHeader header;
	public Transform creditsSlider;
	public Transform languageSlider;
	public Transform mainSlider;
	public Transform termsOfUseSlider;
	
	public Transform episodesSlider;
	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy. The header and sliders reach the manager through it.
	/// </summary>
	public static SettingsScreenManager instance;
	
	public UILabel menuLabel;
	
	public GameObject leftPanel;
	
	public UIPanel headerPanel;
	
	
	/// <summary>
	/// Off-screen local position. Sub-menus wait at +1200 on x, and the main panel slides to −1200.
	/// </summary>
	Vector2 sliderOffPosition = new Vector2(1200f, 0f);
		
	/// <summary>
	/// The sub-menu shown by the last SlideOut. SlideIn and OnSlideInComplete act on it.
	/// </summary>
	Transform activeRightSideMenu;
	
	/// <summary>
	/// Set before a slide starts and cleared only in the slide-completion handlers, so clicks
	/// during an animation are ignored.
	/// </summary>
	bool sliderInTransition;

	void Awake () 
	{
		instance = this;

		UIPanel[] panels = GetComponentsInChildren<UIPanel>();
		
		for(int i = 0; i < panels.Length; i++)
			{
				ElletecHelper.Tween<TweenAlpha>(panels[i].gameObject,0f,1f,animationSpeed, CustomAnimationCurves.Instance.easeInCurve,null,0f,true);
			}
	}
	
	void Start () 
	{	
		Init();
	}
	
	void OnDestroy()
	{	
		instance = null;
		// Releases assets no longer referenced once the screen is gone.
		Resources.UnloadUnusedAssets();
	}
	
	public void CreditsButtonClicked()
	{
		if(!sliderInTransition)
		{ 
			sliderInTransition = true;		
			SlideOut(creditsSlider);
			menuLabel.text = Localization.Localize(creditsSliderLabelKey);
			// The credits slider also gets its active field set; other sub-menus need no such
			// flag.
			creditsSlider.GetComponent<SettingsScreenCreditsSlider>().active = true;
		}
	}
	
	public void LanguageButtonClicked()
	{
		if(!sliderInTransition)
		{ 
			sliderInTransition = true;		
			SlideOut(languageSlider);
			menuLabel.text = Localization.Localize(languageSliderLabelKey);
		}
	}
	
	public void TermsButtonClicked()
	{
		if(!sliderInTransition)
		{ 
			sliderInTransition = true;		
			SlideOut(termsOfUseSlider);
			menuLabel.text = Localization.Localize(termsOfUseSliderLabelKey);
		}
	}
	
	public void EpisodesButtonClicked()
	{
		if(!sliderInTransition)
		{ 
			sliderInTransition = true;		
			SlideOut(episodesSlider);
			menuLabel.text = Localization.Localize(episodesSliderLabelKey);
		}
	}
	
	public void BackToSettingsClicked()
	{
		if(!sliderInTransition)
		{
			sliderInTransition = true;
			// Slides back whichever sub-menu activeRightSideMenu holds.
			SlideIn();
			menuLabel.text = Localization.Localize(mainSliderLabelKey);
		}
	}
	
	public void InsructionsButtonClicked()
	{		
		// Parented to this object's parent, so the instructions screen is a sibling and is not
		// destroyed along with this screen.
		ElletecHelper.InstantiatePrefabFromResources<Transform>(instructionScreenResourcePath, this.transform.parent.gameObject);
	}
		
	public void CloseButtonClicked()
	{
		UIPanel[] panels = GetComponentsInChildren<UIPanel>();
		
		for(int i = 0; i < panels.Length; i++)
			{
				// Each panel's fade carries the completion handler that ends the screen.
				ElletecHelper.Tween<TweenAlpha>(panels[i].gameObject,1f,0f,animationSpeed, CustomAnimationCurves.Instance.easeInCurve,new EventDelegate(OnCloseButtonClickedComplete),0f,true);
			}
	}
	
	void Init()
	{
		// Sub-menus start parked at (1200, 0), so SlideOut can tween them from there to the
		// origin.
		languageSlider.localPosition = sliderOffPosition;
		creditsSlider.localPosition = sliderOffPosition;
		termsOfUseSlider.localPosition = sliderOffPosition;
		
		// The episodes slider is optional, and every use of it in Init is null-checked.
		if(episodesSlider != null)
		{
			episodesSlider.localPosition = sliderOffPosition;
		}
		
		languageSlider.gameObject.SetActive(false);
		creditsSlider.gameObject.SetActive(false);
		termsOfUseSlider.gameObject.SetActive(false);
		
		if(episodesSlider != null)
		{
			episodesSlider.gameObject.SetActive(false);
		}
		
		// Places the header 386 units right of and 75 units below the left panel, e.g. a left
		// panel at (−500, 300) gives (−114, 225).
		headerPanel.transform.localPosition = new Vector2(leftPanel.transform.localPosition.x + 386f, leftPanel.transform.localPosition.y - 75f);
	}
	
	void SlideOut(Transform newMenu)
	{
		// Only the main panel's tween carries a completion handler, so its end clears
		// sliderInTransition and hides the main panel.
		ElletecHelper.Tween<TweenPosition>(mainSlider.gameObject, Vector2.zero, -sliderOffPosition, animationSpeed, CustomAnimationCurves.Instance.easeInCurve,new EventDelegate(OnSlideOutComplete),0f);
		
		activeRightSideMenu = newMenu;
		
		activeRightSideMenu.gameObject.SetActive(true);
		ElletecHelper.Tween<TweenPosition>(activeRightSideMenu.gameObject, sliderOffPosition, Vector2.zero, animationSpeed, CustomAnimationCurves.Instance.easeInCurve,null,0f);
	}
	
	void SlideIn()
	{
		// The main panel was hidden by OnSlideOutComplete, so it is reactivated before its tween
		// back to the origin.
		mainSlider.gameObject.SetActive(true);
		ElletecHelper.Tween<TweenPosition>(mainSlider.gameObject, -sliderOffPosition, Vector2.zero, animationSpeed, CustomAnimationCurves.Instance.easeInCurve,null,0f);
		// Here the sub-menu's tween carries the completion handler, which hides that sub-menu once
		// it is off-screen.
		ElletecHelper.Tween<TweenPosition>(activeRightSideMenu.gameObject, Vector2.zero, sliderOffPosition, animationSpeed, CustomAnimationCurves.Instance.easeInCurve,new EventDelegate(OnSlideInComplete),0f);
	}
	
	void OnSlideInComplete()
	{
		sliderInTransition = false;
		activeRightSideMenu.gameObject.SetActive(false);
	}
	
	void OnSlideOutComplete()
	{
		sliderInTransition = false;
		mainSlider.gameObject.SetActive(false);
	}
	
	void OnCloseButtonClickedComplete()
	{
		MainMenuManager.instance.settingsActive = false;
		Destroy(this.gameObject);
	}

}
