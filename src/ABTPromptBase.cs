/*
 * Slides a prompt button in from the screen edge and back out. Show and Hide do nothing unless the
 * device is a tablet that is not Android. Init records a hidden position at x 0 and a visible one
 * a button width to the left, and subscribes to the page-select item event, so selecting an item
 * disables the prompt. While the prompt is shown, opening or closing the menu and advancing a
 * panel slide the button out or in, and pressing it hides the prompt. RemoveEventListeners drops
 * those handlers and snaps the button back.
 */
using UnityEngine;

public class ABTPromptBase : MonoBehaviour {
	public UIImageButton promptButton;
	protected Vector3 hiddenPromptPosition;
	protected Vector3 visiblePromptPosition;

	// Use this for initialization
	void Start () {
		Init();
	}

	void OnDestroy(){
		RemoveEventListeners();
		PageSelectGUIManager.OnItemSelected -= HandleOnItemSelected;
	}

	public void DisablePrompt(){
		RemoveEventListeners();
		gameObject.SetActive(false);
	}

	public void ResetPrompt(){
		RemoveEventListeners();
	}

	public void HidePrompt(EventDelegate callback = null){
		// Returns unless the device is a tablet that is not Android; the IsAndroid check only
		// matters once IsTablet is true.
		if( !PersistentData.IsTablet() || (PersistentData.IsTablet() && PersistentData.IsAndroid()) ){
			return;
		}

		GestureObjectsGlobalManager.HideActiveGestureObjects();
		PageSelectGUIManager.instance.HideMenu();
		OutroPrompt(callback);

		//Event Listeners
		RemoveEventListeners();
	}

	public void OutroPrompt(EventDelegate callback = null){
		// Unhooking the press handler first means a press during the slide-out no longer reaches
		// OnPromptClicked.
		UIEventListener.Get(promptButton.gameObject).onPress -= OnPromptClicked;
		ElletecHelper.Tween<TweenPosition>(promptButton.gameObject, promptButton.transform.localPosition, hiddenPromptPosition, 0.6f, CustomAnimationCurves.Instance.easeInCurve, callback);
	}

	public void ShowPrompt(EventDelegate callback = null){
		if( !PersistentData.IsTablet() || (PersistentData.IsTablet() && PersistentData.IsAndroid()) ){
			return;
		}

		GestureObjectsGlobalManager.ShowActiveGestureObjects();
		PageSelectGUIManager.instance.ShowMenu();
		AddEventListeners();

		IntroPrompt(callback);
	}

	private void IntroPrompt(EventDelegate callback = null){
		UIEventListener.Get(promptButton.gameObject).onPress += OnPromptClicked;
		ElletecHelper.Tween<TweenPosition>(promptButton.gameObject, promptButton.transform.localPosition, visiblePromptPosition, 0.6f, CustomAnimationCurves.Instance.easeInCurve, callback);
	}

	protected virtual void Init(){
		SetDefaultPromptPosition();
		PageSelectGUIManager.OnItemSelected += HandleOnItemSelected;
	}

	void HandleOnItemSelected ()
	{
		DisablePrompt();
	}

	void SetDefaultPromptPosition(){
		// Visible x is the negative target width, so a target 120 wide sits at x -120, with y and
		// z kept.
		visiblePromptPosition = new Vector3(-promptButton.target.width, promptButton.transform.localPosition.y, promptButton.transform.localPosition.z);
		hiddenPromptPosition = promptButton.transform.localPosition;
		hiddenPromptPosition.x = 0;
		// Starting hidden means the first ShowPrompt tweens in from x 0.
		promptButton.transform.localPosition = hiddenPromptPosition;
	}

	void OnPageSelectOpen(){
		OutroPrompt();
	}

	void OnPageSelectClose(){
		IntroPrompt();
	}

	/// <summary>
	/// Acts only on press-down; the release call arrives with pressed false and is ignored.
	/// </summary>
	protected virtual void OnPromptClicked(GameObject button, bool pressed){
		if( pressed == true ){
			HidePrompt();
		}
	}

	void AddEventListeners(){
		SlideInMenuBaseClass.OnMenuOpen += OnPageSelectOpen;
		SlideInMenuBaseClass.OnMenuClose += OnPageSelectClose;
		ComicPage.OnPanelAdvance += HandleOnPanelAdvance;
	}

	void HandleOnPanelAdvance (){
		OutroPrompt();
	}

	void RemoveEventListeners(){
		// Places the button at the hidden spot at once, without a tween, and then drops every
		// handler that AddEventListeners and IntroPrompt attach.
		promptButton.transform.localPosition = hiddenPromptPosition;
		UIEventListener.Get(promptButton.gameObject).onPress -= OnPromptClicked;
		SlideInMenuBaseClass.OnMenuOpen -= OnPageSelectOpen;
		SlideInMenuBaseClass.OnMenuClose -= OnPageSelectClose;
		ComicPage.OnPanelAdvance -= HandleOnPanelAdvance;
	}
}
