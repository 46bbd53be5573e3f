/*
 * Runs a calibration popup in which the user picks a tool, the window expands and tracks touches,
 * and progress events from the tool drive a bar. On success the popup either shows a one-time
 * tutorial or fades out after a delay. SetCalibrationState hands each state to an overridable
 * handler that restyles and shows or hides the shared widgets, and no current state is stored.
 * Init must supply the outro and close callbacks, and Setup, run from Start, caches the default
 * colours that the handlers restore. Progress arrives through static events on ABTToolBase and
 * ABTManager, and those handlers are removed on destroy.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ABTCalibrationBase : MonoBehaviour {
	public string helpScreenPath;
	public string abtHelpScreenPath;
	public GameObject closeButton;
	public GameObject questionButton;
	public GameObject backButton;
	public GameObject questionCallout;
	public GameObject calibrationBar;
	public GameObject calibrationDisplay;
	public GameObject movetostartDisplay;
	public UILabel instructionLabel;
	public UILabel progressLabel;
	public UISprite progressBar;
	/// <summary>
	/// One highlight per finger; Setup and Init set each touchID to its array index, so finger id N
	/// drives element N and a finger with a higher id gets no highlight.
	/// </summary>
	public ABTHighlighAnimation[] highlightAnimations;
	
	public CalibrationTool[] calibrationTools;
	
	[Header("Tutorial Properties")]
	[Space(15)]
	public bool useTutorial = true;
	public string tutorialResourcePath = "General/Prefabs/PowerBricks/Calibration/ABTTwistTutorial";
	
	[Header("Calibration Keys")]
	[Space(15)]
	public string instructionsKey;
	public string successKey;
	public string tutorialKey;
	public string calibrationStartKey;
	
	[Space(15)]
	[Header("Success Properties")]
	public UISprite progressFrame;
	public UISprite calibrationFrame;
	public UILabel successLabel;
	public UISprite progressBack;
	public UISprite calibrationBack;
	public GameObject successOverlay;
	
	public Color successColor;
	public Color successBackColor;
	
	[Space(15)]
	[Header("Error Properties")]
	public CalibrationError  errorScreen;
	
	/// <summary>
	/// Collapsed window height, captured in Init and used by DetractCalibrationWindow as its tween
	/// target.
	/// </summary>
	protected int calibrationHeightCached;
	protected int calibrationWidthCached;
	
	/// <summary>
	/// Seconds from success to the outro when no tutorial runs; DisplayTutorial waits half of this.
	/// </summary>
	private float calibrationCompleteTime = 2;
	
	/// <summary>
	/// Height that the calibration back sprite tweens to when calibrating starts.
	/// </summary>
	protected int expandWindowHeight = 536;
	protected int expandWindowWidth = 784;
	
	/// <summary>
	/// Chooses the tutorial path in ShowSuccess; CheckFirstTimeCalibration sets it from a
	/// PlayerPrefs key.
	/// </summary>
	protected bool firstTimeCalibration = true;
	protected float expandSpeed = 0.4f;
	
	/// <summary>
	/// Copied to ABTManager.selectedToolType when a select button is pressed.
	/// </summary>
	protected ABTType selectedToolType;

	private float tutCompleteDelay = 1;
	private ABTTutorialBase tutorial;
	private EventDelegate _closedCallback;
	private EventDelegate _outroCallback;
	
	/// <summary>
	/// Values passed to SetCalibrationState; each one picks a handler and is not kept afterwards.
	/// </summary>
	private enum CalibrationState
	{
		INSTRUCTIONS,
		CALIBRATING,
		SUCCESS,
		TUTORIAL,
		TUTORIAL_COMPLETE
	}
	
	/// <summary>
	/// Captured in Setup before the first state change, so later states can restore the original
	/// look.
	/// </summary>
	Color defaultInstructionsColor;
	Color defaultFrameColor;
	Color defaultBackColor;
	/// <summary>
	/// Resting position of the error panel; the show and hide tweens slide it between 100 units
	/// below this point and here.
	/// </summary>
	Vector3 errorCachePosition;
	
	public UILabel debug;
	
	protected virtual void Awake()
	{
		// Hidden at load, so Start, and with it Setup, runs only once something activates the
		// object again.
		gameObject.SetActive(false);	
	}
	
	// Use this for initialization
	private void Start ()
	{
		Setup();
	}
	
	protected virtual void OnDestroy()
	{
		Cleanup();
	}
	
	protected virtual void Setup()
	{
		successLabel.gameObject.SetActive(false);
		
		// The defaults must be read before the SetCalibrationState call below, because
		// OnInstructionState writes them back onto the widgets.
		defaultInstructionsColor = instructionLabel.color;
		instructionLabel.height = 50;
		defaultFrameColor = progressFrame.color;
		defaultBackColor = progressBack.color;
		
		
		SetCalibrationState(CalibrationState.INSTRUCTIONS);
		
		errorScreen.container.SetActive(false);
		movetostartDisplay.SetActive(false);
	
		// Read once here, so every error tween moves relative to the same resting point.
		errorCachePosition = errorScreen.container.transform.localPosition;
		
		for(int i = 0; i< highlightAnimations.Length; i++)
		{
			highlightAnimations[i].gameObject.SetActive(false);
			highlightAnimations[i].touchID = i;
		}
	}
	
	public void Init(EventDelegate outroCallback, EventDelegate closedCallback)
	{
		_outroCallback = outroCallback;
		_closedCallback = closedCallback;
		
		// In finger mode this popup hides itself and PopupTwoFinger takes over. It reports back
		// through OnOutroComplete, so the tool still starts and the outro callback still runs.
		if(PersistentData.abtMode == PersistentData.ABTMode.FINGER)
		{
			gameObject.SetActive(false);
			
			PopupTwoFinger.Init(transform.parent.gameObject, OnOutroComplete);
		}
		else
		{
			AddEventListeners();			
			
			progressBar.fillAmount = 0;
			IntroCalibration();
			
			// Read before any expand tween changes the height, which gives
			// DetractCalibrationWindow its collapse target.
			calibrationHeightCached = calibrationBack.height;
			
			// Repeats the reset from Setup so the highlights are hidden and indexed whichever of
			// Init and Setup runs first.
			for(int i = 0; i< highlightAnimations.Length; i++)
			{
				highlightAnimations[i].gameObject.SetActive(false);
				highlightAnimations[i].touchID = i;
			}
		}	
	}
	
	private void SetCalibrationState(CalibrationState state)
	{
		switch(state)
		{
			case CalibrationState.INSTRUCTIONS:
			OnInstructionState ();
			break;
			case CalibrationState.CALIBRATING:
			OnCalibratingState();
			break;
			case CalibrationState.SUCCESS:
			OnSuccessState();
			break;
			case CalibrationState.TUTORIAL:
			OnTutorialState();
			break;
			case CalibrationState.TUTORIAL_COMPLETE:
			OnTutorialCompleteState();
			break;
		}
	}
	
	/// <summary>
	/// Returns to tool selection: restores the default colours, shows only the instruction text and
	/// shows the select buttons again. In the base, ShowSelectButtons also subscribes the
	/// calibration events again.
	/// </summary>
	protected virtual void OnInstructionState()
	{
		instructionLabel.color = defaultInstructionsColor;
		progressFrame.color = defaultFrameColor;
		progressBack.color = defaultBackColor;
		
		instructionLabel.text = Localization.Localize(instructionsKey);
		
		progressLabel.gameObject.SetActive(false);
		
		progressBar.fillAmount = 0;
		
		instructionLabel.gameObject.SetActive(true);
		progressFrame.gameObject.SetActive(false);
		progressBack.gameObject.SetActive(false);
		progressBar.gameObject.SetActive(false);
		
		backButton.gameObject.SetActive(false);
		
		ShowSelectButtons();
	}
	
	/// <summary>
	/// Entered from a select press; switches to the progress widgets, then starts the window
	/// expansion and the per-frame touch tracker.
	/// </summary>
	protected virtual void OnCalibratingState()
	{
		instructionLabel.color = defaultInstructionsColor;
		progressFrame.color = defaultFrameColor;
		progressBack.color = defaultBackColor;
		
		progressLabel.gameObject.SetActive(true);
		
		instructionLabel.gameObject.SetActive(false);
		progressFrame.gameObject.SetActive(true);
		progressBack.gameObject.SetActive(true);
		progressBar.gameObject.SetActive(true);
		
		progressLabel.pivot = UIWidget.Pivot.Center;
		progressLabel.text = Localization.Localize(calibrationStartKey);
		
		// AddCalibrationListeners removes any existing subscriptions first, so entering this
		// state again does not stack duplicates.
		AddCalibrationListeners();
		ExpandCalibrationWindow();
		HideSelectButtons();
		
		// Started by name so that OnBackButtonClick can stop it with StopCoroutine(string); the
		// loop never ends on its own.
		StartCoroutine("DisplayPowerbrickInput");	
	}
	
	protected virtual void OnSuccessState()
	{
		progressLabel.color = successColor;
		progressFrame.color = successColor;
		progressBack.color = successBackColor;
		progressBar.color = successBackColor;
		
		string replacementString = Localization.Localize (successKey);
		
		// The localized success text contains the literal PLACEHOLDER1, which is replaced with the
		// localized name of ABTManager.activeTool, so that tool must be set when success fires.
		progressLabel.text = replacementString.Replace("PLACEHOLDER1", Localization.Localize(ABTManager.activeTool.abtName));
		progressLabel.pivot = UIWidget.Pivot.Center;
		calibrationFrame.color = successColor;
		
		// Fades out the move-to-start hint that ExpandCalibrationWindow faded in.
		ElletecHelper.Tween<TweenAlpha>(movetostartDisplay.gameObject, 1, 0, 0.2f, null, null, 0, true);
		
		SuccessAudio();
	}
	
	protected virtual void OnTutorialState()
	{
		progressLabel.color = defaultInstructionsColor;
		progressFrame.color = defaultFrameColor;
		progressBack.color = defaultBackColor;
		
		// The bar stays hidden while the tutorial plays; OnCalibratingState turns it back on.
		progressBar.gameObject.SetActive(false);
		
		progressLabel.text = Localization.Localize(tutorialKey);
		progressLabel.pivot = UIWidget.Pivot.Center;
	}
	
	protected virtual void OnTutorialCompleteState()
	{
		progressLabel.color = successColor;
		progressFrame.color = successColor;
		progressBack.color = successBackColor;
		
		progressLabel.pivot = UIWidget.Pivot.Center;
	}
	
	private void HandleOnToolCalibrating (ABTToolBase abt, float calibrationConfidence, float calibrationTotal)
	{
		// Example: confidence 4 of a total of 10 shows "40%" while the fill is (4 + 1) / 10 = 0.5,
		// so the bar reads one step ahead of the label. The string is not rounded, so 1 of 3 shows
		// 33.33333%.
		string percentString = ((calibrationConfidence / calibrationTotal) * 100).ToString();
		
		progressLabel.text = percentString + "%";
		
		progressBar.fillAmount = (calibrationConfidence + 1) / calibrationTotal;
	}
	
	private void OnCalibrationStarted(ABTToolBase abt)
	{
		CalibrationStarted();
	}
	
	/// <summary>
	/// Hook for subclasses; the base only left-aligns the progress label once a tool reports that
	/// calibration has begun.
	/// </summary>
	protected virtual void CalibrationStarted()
	{
		progressLabel.pivot = UIWidget.Pivot.Left;
	}
	
	IEnumerator DisplayPowerbrickInput()
	{
		while(true)
		{
			string touchDebug = string.Empty;
			
			for(int i =0; i<Input.touches.Length;i++)
			{
				touchDebug += "touch: " + Input.touches[i].fingerId;
				
				// A new touch shows its highlight, and the next block positions it in the same
				// frame, so it appears under the finger at once.
				if(Input.touches[i].phase == TouchPhase.Began)
				{
					ABTHighlighAnimation highlight = FindCorrespondingHighlight(Input.touches[i].fingerId);
					
					if(highlight != null)
						highlight.gameObject.SetActive(true);
					touchDebug += " Began";
				}
					
				if(Input.touches[i].phase == TouchPhase.Began ||
					Input.touches[i].phase == TouchPhase.Stationary ||
					Input.touches[i].phase == TouchPhase.Moved)
				{
					ABTHighlighAnimation highlight = FindCorrespondingHighlight(Input.touches[i].fingerId);
						
					if(highlight!= null)
					{
						// Divides screen pixels by the screen-to-NGUI ratio, then subtracts half
						// the screen size to move the origin from the bottom-left corner to the
						// centre. For example, with ratio 2 and screenWidth 1024, touch x 1024
						// gives 512 - 512 = 0.
						Vector2 pos = new Vector2((Input.touches[i].position.x / PersistentData.screenToNGUIW)- (PersistentData.screenWidth/2f), (Input.touches[i].position.y / PersistentData.screenToNGUIH)-(PersistentData.screenHeight/2f));
						highlight.transform.localPosition = pos;
					}
				}
				
				if(Input.touches[i].phase == TouchPhase.Ended ||
					Input.touches[i].phase == TouchPhase.Canceled)
				{
					ABTHighlighAnimation highlight = FindCorrespondingHighlight(Input.touches[i].fingerId);
					
					if(highlight != null)
						highlight.gameObject.SetActive(false);					
					touchDebug+= " End";
				}
					
				touchDebug += "\n";
			}
			
			touchDebug+="TOUCH COUNT: " + Input.touches.Length;
			
			if(PersistentData.debugBuild && debug != null)
				debug.text = touchDebug;
				
			// Resumes after each rendered frame, so the highlights follow the touches frame by
			// frame until the coroutine is stopped.
			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// Linear search with no early exit, so with duplicate ids the last match wins; it returns null
	/// when no highlight has this id.
	/// </summary>
	ABTHighlighAnimation FindCorrespondingHighlight(int touchID)
	{
		ABTHighlighAnimation highlight = null;
		
		for(int i =0; i<highlightAnimations.Length; i++)
		{
			if(touchID == highlightAnimations[i].touchID)
			{
				highlight = highlightAnimations[i];
			}
		}
		
		return highlight;
	}
	
	private void HandleOnCalibrationReset(ABTToolBase abt)
	{
		SetCalibrationState(CalibrationState.INSTRUCTIONS);
	}
	
	/// <summary>
	/// Fades the help callout out and the move-to-start hint in while the back sprite grows to
	/// expandWindowHeight. The back button is wired only in OnExpandComplete, after the growth
	/// finishes.
	/// </summary>
	protected virtual void ExpandCalibrationWindow()
	{
		if(questionCallout != null)
		{
			ElletecHelper.Tween<TweenAlpha>(questionCallout.gameObject, 1, 0, 0.2f, null, null, 0, true);
		}
		
		ElletecHelper.Tween<TweenAlpha>(movetostartDisplay.gameObject, 0, 1, 0.4f, null, null, 0, true);
		ElletecHelper.TweenHeight<TweenHeight>(expandSpeed, calibrationBack.gameObject, calibrationBack.height, expandWindowHeight, 0, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(OnExpandComplete));
	}
	
	protected virtual void DetractCalibrationWindow ()
	{
		if(questionCallout != null)
		{
			ElletecHelper.Tween<TweenAlpha>(questionCallout.gameObject, 0, 1, 0.2f, null, null, 0, true);
		}
		
		ElletecHelper.Tween<TweenAlpha>(movetostartDisplay.gameObject, 1, 0, 0.2f, null, null, 0, true);
		
		// Tweens from the current height, so a collapse that starts mid-expansion runs from
		// wherever the window is back to the cached height.
		ElletecHelper.TweenHeight<TweenHeight>(expandSpeed, calibrationBack.gameObject, calibrationBack.height, calibrationHeightCached, 0, CustomAnimationCurves.Instance.easeInCurve, null);
	}
	
	protected void OnExpandComplete()
	{
		backButton.gameObject.SetActive(true);
			
		// Assigns rather than adds, so repeated expansions leave one handler; OnBackButtonClick
		// clears it again.
		UIEventListener.Get(backButton.gameObject).onPress = OnBackButtonClick;
	}
	
	private void OnBackButtonClick(GameObject go, bool state)
	{	
		// Acts only on press-down with exactly one finger on the screen.
		if(state == true && Input.touchCount == 1)
		{
			// Stops touch tracking and drops the calibration events before resetting the UI and
			// telling the manager to stop, then collapses the window. In the base, the instruction
			// state subscribes the events again through AddSelectButtonListeners.
			StopCoroutine("DisplayPowerbrickInput");
			RemoveCalibrationListeners();
			SetCalibrationState(CalibrationState.INSTRUCTIONS);
			ABTManager.StopCalibration();
			DetractCalibrationWindow ();
			
			UIEventListener.Get(backButton.gameObject).onPress = null;
		}
	}
	
	private void HandleOnCalibrationCancelled(ABTToolBase abt)
	{		
		// A cancelled attempt returns the bar and label to the start prompt without leaving the
		// calibrating state.
		progressBar.fillAmount = 0;
		progressLabel.text = Localization.Localize(calibrationStartKey);
		progressLabel.pivot = UIWidget.Pivot.Center;
	}
	
	private void OnToolRegistered(ABTToolBase abt)
	{
		CalibrationSuccess(abt);
	}
	
	/// <summary>
	/// Reached through ABTManager.OnToolCalibrated; the success overlay fades in after the success
	/// state is applied.
	/// </summary>
	protected virtual void CalibrationSuccess(ABTToolBase abt)
	{
		ShowSuccess();
		ElletecHelper.Tween<TweenAlpha>(successOverlay, 0, 1, 0.4f, null, null, 0, false);
	}
	
	protected virtual void ShowSuccess()
	{
		SetCalibrationState(CalibrationState.SUCCESS);
		
		for(int i = 0; i< highlightAnimations.Length; i++)
		{
			highlightAnimations[i].Success(successColor);
		}
		
		// The tutorial runs only when it is enabled and this is the first calibration; otherwise
		// the popup fades out after calibrationCompleteTime.
		if(useTutorial == false)
		{
			StartCoroutine("CalibrationComplete");	
		}
		else
		{
			if(firstTimeCalibration == true)
			{
				StartCoroutine("DisplayTutorial");	
			}
			else
			{
				StartCoroutine("CalibrationComplete");	
			}
		}
	}
	
	protected virtual void SuccessAudio()
	{
		ElletecAudioController.CreateSound("CalibrationSuccess", "SFX", CalibrationSFX.CalibrationSuccessSFX);
		ElletecAudioController.CreateSound("ab_confirmed", "SFX", CalibrationSFX.ab_confirmed);
	}
	
	IEnumerator CalibrationComplete()
	{
		yield return new WaitForSeconds(calibrationCompleteTime);
		
		OutroCalibration();
	}
	
	int calibrationFailCount;
	
	private void OnCalibrationFailed(ABTToolBase abt)
	{
		// Counts failures across tools. The error shows once the count equals the number of
		// available tools of the selected type; for example, with two such tools the second
		// failure shows it and resets the count to 0.
		calibrationFailCount++;
		
		int totalToolCount = 0;
		
		for(int i=0; i < ABTManager.Instance.availableTools.Count; i++)
		{
			if(ABTManager.Instance.availableTools[i].type == ABTManager.selectedToolType)
			{
				totalToolCount++;
			}
		}
		
		if(calibrationFailCount == totalToolCount)
		{
			ShowError();
			progressLabel.text = "100%";
			calibrationFailCount = 0;
		}
	}
	
	private void ShowError ()
	{
		// Subscribed on each showing and removed in OnErrorContinueClick, so each showing holds
		// one handler.
		UIEventListener.Get(errorScreen.continueButton).onClick += OnErrorContinueClick;
		
		ElletecHelper.Tween<TweenAlpha>(errorScreen.container,0,1, 0.4f, CustomAnimationCurves.Instance.easeInCurve, null, 0, true);
		// Slides up 100 units into the resting position while fading in.
		ElletecHelper.Tween<TweenPosition>(errorScreen.container, errorCachePosition - new Vector3(0,100,0), errorCachePosition, 0.4f, CustomAnimationCurves.Instance.easeInCurve, null, 0);
	}
	
	private void OnErrorContinueClick(GameObject button)
	{
		HideError();
		UIEventListener.Get(errorScreen.continueButton).onClick -= OnErrorContinueClick;
		ResetCalibration();
	}
	
	private void ResetCalibration ()
	{
		// Restarts calibration in the manager; the popup stays in the calibrating state, so
		// progress events keep updating the bar.
		ABTManager.StartCalibration();
	}
	
	private void HideError()
	{
		ElletecHelper.Tween<TweenAlpha>(errorScreen.container,1,0, 0.4f, CustomAnimationCurves.Instance.easeInCurve, null, 0, true);
		// The panel is deactivated only after the slide-down completes, so the fade-out stays
		// visible until then.
		ElletecHelper.Tween<TweenPosition>(errorScreen.container, errorCachePosition, errorCachePosition - new Vector3(0,100,0), 0.4f, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(OnHideErrorComplete), 0);
	}
	
	private void OnHideErrorComplete()
	{
		errorScreen.container.SetActive(false);
	}
	
	IEnumerator DisplayTutorial()
	{
		// Waits half the completion delay, which is 1 second with the default of 2.
		yield return new WaitForSeconds(calibrationCompleteTime / 2);
		
		ElletecHelper.Tween<TweenAlpha>(successOverlay, 1, 0, 0.4f,null, null, 0, true);
		
		Tutorial();
	}
	
	protected virtual void Tutorial()
	{
		SetCalibrationState(CalibrationState.TUTORIAL);
		
		ElletecHelper.Tween<TweenAlpha>(successOverlay, 1, 0, 0.4f, null, null, 0, true);
		// The calibration display fades out while the tutorial fades in, and its frame is switched
		// off when that fade ends.
		ElletecHelper.FadeUIPanels(calibrationDisplay, 1,0,0.3f, null, new EventDelegate(OnCalibrationDisplayOutroComplete), 0);
		
		// The tutorial prefab loads from Resources as a child of this popup. The field is set
		// before the fade-in completes, which matters because OnTutorialIntroComplete reads it.
		tutorial = ElletecHelper.InstantiatePrefabFromResources<ABTTutorialBase>(tutorialResourcePath, gameObject);
		
		ElletecHelper.Tween<TweenAlpha>(tutorial.gameObject, 0,1, 0.4f, null, new EventDelegate(OnTutorialIntroComplete), 0, true);
	}
	
	private void OnCalibrationDisplayOutroComplete()
	{
		calibrationFrame.gameObject.SetActive(false);
	}

	private void OnTutorialIntroComplete()
	{
		tutorial.Init(HandleTutorialComplete);
	}
	
	private void HandleTutorialComplete()
	{
		StartCoroutine("TutorialComplete");
	}
	
	IEnumerator TutorialComplete()
	{	
		// Success styling is applied at once, then the popup waits tutCompleteDelay seconds before
		// fading out.
		SetCalibrationState(CalibrationState.TUTORIAL_COMPLETE);
		
		yield return new WaitForSeconds(tutCompleteDelay);
		
		OutroCalibration();
	}
	
	private void IntroCalibration ()
	{
		ElletecHelper.FadeUIPanels(gameObject, 0,1,0.5f, null, new EventDelegate(OnIntroComplete), 0);
	}
	
	protected virtual void OnIntroComplete()
	{
	}
	
	/// <summary>
	/// Normal exit: fades the popup out, then starts the tool and runs the outro callback.
	/// </summary>
	protected virtual void OutroCalibration()
	{
		ElletecHelper.FadeUIPanels(gameObject, 1,0,0.5f, null, new EventDelegate(OnOutroComplete), 0);
	}
	
	/// <summary>
	/// Shared by the fade-out and the finger-mode popup; _outroCallback comes from Init.
	/// </summary>
	protected virtual void OnOutroComplete()
	{
		ABTManager.Instance.StartTool();
		
		_outroCallback.Execute();
	}
	
	/// <summary>
	/// Close exit: fades out and runs only the closed callback, without starting a tool.
	/// </summary>
	private void CloseCalibration()
	{
		ElletecHelper.FadeUIPanels(gameObject, 1,0,0.5f, null, new EventDelegate(OnCloseComplete), 0);
	}
	
	private void OnCloseComplete()
	{
		_closedCallback.Execute();
	}
	
	/// <summary>
	/// Acts on press-down. The type is handed to the manager before StartCalibration, and then the
	/// popup enters the calibrating state.
	/// </summary>
	protected virtual void OnSelectButtonClick(GameObject go, bool state)
	{
		if(state == true)
		{
			ABTManager.selectedToolType = selectedToolType;
			ABTManager.StartCalibration();
			SetCalibrationState(CalibrationState.CALIBRATING);
		}
	}
	
	protected virtual void OnCloseButtonClick (GameObject button)
	{
		CloseCalibration();
	}
	
	private void OnQuestionButtonClick(GameObject button)
	{
		ShowCalibrationHelp();
	}
	
	private void OnABTCalloutButtonClick(GameObject button)
	{
		ShowABTCalloutHelp ();
	}
	
	private void ShowCalibrationHelp()
	{
		// The help prefab loads asynchronously, but OnHelpOpened hides the popup's buttons at
		// once; the loaded help receives OnHelpClosed to restore them.
		ElletecHelper.InstantiatePrefabAsync<ABTCalibrationHelp>(helpScreenPath, gameObject, OnCalibrationHelpLoaded);
		OnHelpOpened();
	}
	
	private void OnCalibrationHelpLoaded(ABTCalibrationHelp obj)
	{
		obj.Init(OnHelpClosed);
	}
	
	private void ShowABTCalloutHelp ()
	{
		ElletecHelper.InstantiatePrefabAsync<ABTCalibrationHelp>(abtHelpScreenPath, gameObject, OnABTCalloutHelpLoaded);
		OnHelpOpened();
	}
	
	private void OnABTCalloutHelpLoaded(ABTCalibrationHelp obj)
	{
		obj.Init(OnHelpClosed);
	}
	
	private void OnHelpOpened()
	{
		// Removing the handlers as well as hiding the buttons keeps the += in OnHelpClosed from
		// adding duplicates.
		UIEventListener.Get(closeButton.gameObject).onClick -= OnCloseButtonClick;
		UIEventListener.Get(questionButton.gameObject).onClick -= OnQuestionButtonClick;
		closeButton.SetActive(false);
		questionButton.SetActive(false);
		
		if(questionCallout != null)
		{
			questionCallout.SetActive(false);
			UIEventListener.Get(questionCallout.gameObject).onClick -= OnABTCalloutButtonClick;
		}
	}
	
	private void OnHelpClosed()
	{
		UIEventListener.Get(closeButton.gameObject).onClick += OnCloseButtonClick;
		UIEventListener.Get(questionButton.gameObject).onClick += OnQuestionButtonClick;
		closeButton.SetActive(true);
		questionButton.SetActive(true);
		
		if(questionCallout != null)
		{
			questionCallout.SetActive(true);
			UIEventListener.Get(questionCallout.gameObject).onClick += OnABTCalloutButtonClick;
		}
	}
	
	private void HideSelectButtons()
	{
		RemoveSelectButtonlisteners();
		for(int i =0; i < calibrationTools.Length; i++)
		{
			calibrationTools[i].selectButton.gameObject.SetActive(false);
		}
	}
	
	private void ShowSelectButtons()
	{
		AddSelectButtonListeners();
		for(int i =0; i < calibrationTools.Length; i++)
		{
			calibrationTools[i].selectButton.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Returns the first tool whose type matches, or null.
	/// </summary>
	protected CalibrationTool GetTool(ABTType toolType)
	{
		CalibrationTool tool = null;
		
		for(int i =0; i < calibrationTools.Length; i++)
		{
			if(calibrationTools[i].type == toolType)
			{
				tool = calibrationTools[i];
				break;
			}
		}
		
		return tool;
	}
	
	/// <summary>
	/// Returns the first tool whose type differs from the given one, or null when every tool has
	/// that type.
	/// </summary>
	protected CalibrationTool GetInactiveTool(ABTType toolType)
	{
		CalibrationTool tool = null;
		
		for(int i =0; i < calibrationTools.Length; i++)
		{
			if(calibrationTools[i].type != toolType)
			{
				tool = calibrationTools[i];
				break;
			}
		}
		
		return tool;
	}
	
	/// <summary>
	/// The first call for a key stores it in PlayerPrefs, so later calls with the same key set
	/// firstTimeCalibration to false.
	/// </summary>
	protected void CheckFirstTimeCalibration(string key)
	{
		if(PlayerPrefs.HasKey(key))
		{
			firstTimeCalibration = false;
		}
		else
		{
			PlayerPrefs.SetString(key, key);
			firstTimeCalibration = true;
		}
	}
	
	private void AddEventListeners()
	{
		UIEventListener.Get(closeButton.gameObject).onClick += OnCloseButtonClick;
		UIEventListener.Get(questionButton.gameObject).onClick += OnQuestionButtonClick;
		
		if(questionCallout != null)
		{
			UIEventListener.Get(questionCallout.gameObject).onClick += OnABTCalloutButtonClick;		
		}
	}
	
	protected virtual void AddSelectButtonListeners()
	{
		// The base adds the calibration event handlers here, and RemoveSelectButtonlisteners
		// removes nothing; AddCalibrationListeners clears earlier subscriptions before adding.
		AddCalibrationListeners();
	}
	
	protected virtual void RemoveSelectButtonlisteners()
	{
	}

	/// <summary>
	/// These events are static and keep this instance referenced until the handlers are removed;
	/// Cleanup removes them on destroy.
	/// </summary>
	private void AddCalibrationListeners()
	{
		RemoveCalibrationListeners();
		ABTToolBase.OnToolCalibrating += HandleOnToolCalibrating;
		ABTToolBase.OnCalibrationCancelled += HandleOnCalibrationCancelled;
		ABTToolBase.OnCalibrationStarted += OnCalibrationStarted;
		ABTToolBase.OnCalibrationFailed += OnCalibrationFailed;
		ABTManager.OnToolCalibrated += OnToolRegistered;
	}
	
	private void RemoveCalibrationListeners()
	{
		ABTToolBase.OnToolCalibrating -= HandleOnToolCalibrating;
		ABTToolBase.OnCalibrationCancelled -= HandleOnCalibrationCancelled;
		ABTToolBase.OnCalibrationStarted -= OnCalibrationStarted;
		ABTToolBase.OnCalibrationFailed -= OnCalibrationFailed;
		ABTManager.OnToolCalibrated -= OnToolRegistered;
	}
	
	private void RemoveEventListeners()
	{
		RemoveSelectButtonlisteners();
		RemoveCalibrationListeners();
		
		UIEventListener.Get(closeButton.gameObject).onClick -= OnCloseButtonClick;
		UIEventListener.Get(questionButton.gameObject).onClick -= OnQuestionButtonClick;
	
		if(questionCallout != null)
		{
			UIEventListener.Get(questionCallout.gameObject).onClick -= OnABTCalloutButtonClick;
		}
	}
	
	/// <summary>
	/// Runs from OnDestroy, so the static events and button listeners no longer point at a
	/// destroyed popup.
	/// </summary>
	private void Cleanup()
	{
		RemoveEventListeners();
	}
}
