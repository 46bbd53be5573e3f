/*
 * Runs calibration for two intel tools, PROJECTOR and WINDOW: pressing a tool's button makes it
 * the selected tool and the other the inactive one. The expand and detract overrides resize and
 * fade both tools through that pair. The instruction state re-enables both select buttons before
 * the base handles it. On success the icon for the active intel item's type is shown and the
 * success overlay follows tracking updates. Once the outro completes, jitter detection is started
 * on the tool manager.
 */
using UnityEngine;

public class ABTCalibrationIntel : ABTCalibrationBase
{
    [Space(15)]
    [Header("Tool Stats Properties")]
    public UISprite agentVisionIcon;
    public UISprite scannerIcon;
    public UISprite telephotoIcon;

    /// <summary>
    /// Null until OnSelectButtonClick handles a press on either select button; the expand and
    /// detract overrides dereference both.
    /// </summary>
    CalibrationTool selectedTool;
    CalibrationTool inactiveTool;
    
    float fadeSpeed = 0.2f;

    /// <summary>
    /// Key handed to CheckFirstTimeCalibration in Awake.
    /// </summary>
    private string firstTimeKey = "IntelTutorialComplete";

    protected override void Awake ()
    {
        // All three icons start hidden; each SetActiveIcon call shows at most one, and other intel
        // types show none.
        agentVisionIcon.gameObject.SetActive(false);
        scannerIcon.gameObject.SetActive(false);
        telephotoIcon.gameObject.SetActive(false);
        CheckFirstTimeCalibration(firstTimeKey);
        base.Awake ();
    }

	protected override void OnDestroy ()
	{
		// The static event would otherwise keep this handler after the object is destroyed.
		ABTToolBase.OnTrackingUpdate -= HandleOnTrackingUpdate;
		base.OnDestroy ();
	}

    protected override void Setup()
    {
        // Unlike the deflector and twist setups, this override assigns no selectedToolType;
        // OnSelectButtonClick sets it when a button is pressed.
        calibrationWidthCached = 393;

        base.Setup();
    }

    protected override void OnInstructionState()
    {
        GetTool(ABTType.PROJECTOR).selectButton.gameObject.SetActive(true);
        GetTool(ABTType.WINDOW).selectButton.gameObject.SetActive(true);

        base.OnInstructionState();
    }

    protected override void ExpandCalibrationWindow ()
    {
        // The selected frame snaps to the cached width of 393 from Setup and then tweens to the
        // expanded width; the inactive frame jumps there directly.
        selectedTool.calibrationFrame.width = calibrationWidthCached;
        inactiveTool.calibrationFrame.width = expandWindowWidth;

        ElletecHelper.TweenHeight<TweenHeight>(expandSpeed, selectedTool.calibrationFrame.gameObject, selectedTool.calibrationFrame.height, expandWindowHeight, 0f, CustomAnimationCurves.Instance.easeInCurve);
        ElletecHelper.TweenHeight<TweenHeight>(expandSpeed, inactiveTool.calibrationFrame.gameObject, inactiveTool.calibrationFrame.height, expandWindowHeight, 0f, CustomAnimationCurves.Instance.easeInCurve);
        
        ElletecHelper.TweenWidth<TweenWidth>(expandSpeed, selectedTool.calibrationFrame.gameObject, selectedTool.calibrationFrame.width, expandWindowWidth, 0f, CustomAnimationCurves.Instance.easeInCurve);

        ElletecHelper.Tween<TweenAlpha>(selectedTool.toolImage.gameObject, 1f, 0f, fadeSpeed);
        ElletecHelper.Tween<TweenAlpha>(selectedTool.title.gameObject, 1f, 0f, fadeSpeed);
        ElletecHelper.Tween<TweenAlpha>(selectedTool.subTitle.gameObject, 1f, 0f, fadeSpeed);

        ElletecHelper.Tween<TweenAlpha>(inactiveTool.toolImage.gameObject, 1f, 0f, fadeSpeed);
        ElletecHelper.Tween<TweenAlpha>(inactiveTool.title.gameObject, 1f, 0f, fadeSpeed);
        ElletecHelper.Tween<TweenAlpha>(inactiveTool.subTitle.gameObject, 1f, 0f, fadeSpeed);

        base.ExpandCalibrationWindow();
    }
    
    protected override void DetractCalibrationWindow ()
    {
        // Heights go back to calibrationHeightCached; the selected frame's width tweens to the
        // cached width, starting from the inactive frame's current width.
        ElletecHelper.TweenHeight<TweenHeight>(expandSpeed, selectedTool.calibrationFrame.gameObject, selectedTool.calibrationFrame.height, calibrationHeightCached, 0f, CustomAnimationCurves.Instance.easeInCurve);
        ElletecHelper.TweenHeight<TweenHeight>(expandSpeed, inactiveTool.calibrationFrame.gameObject, inactiveTool.calibrationFrame.height, calibrationHeightCached, 0f, CustomAnimationCurves.Instance.easeInCurve);

        ElletecHelper.TweenWidth<TweenWidth>(expandSpeed, selectedTool.calibrationFrame.gameObject, inactiveTool.calibrationFrame.width, calibrationWidthCached, 0f, CustomAnimationCurves.Instance.easeInCurve);

		ElletecHelper.Tween<TweenAlpha>(selectedTool.toolImage.gameObject, 0f, 1f, fadeSpeed);
        ElletecHelper.Tween<TweenAlpha>(selectedTool.title.gameObject, 0f, 1f, fadeSpeed);
        ElletecHelper.Tween<TweenAlpha>(selectedTool.subTitle.gameObject, 0f, 1f, fadeSpeed);

        ElletecHelper.Tween<TweenAlpha>(inactiveTool.toolImage.gameObject, 0f, 1f, fadeSpeed);
        ElletecHelper.Tween<TweenAlpha>(inactiveTool.title.gameObject, 0f, 1f, fadeSpeed);
        ElletecHelper.Tween<TweenAlpha>(inactiveTool.subTitle.gameObject, 0f, 1f, fadeSpeed);

        base.DetractCalibrationWindow();
    }

    protected override void CalibrationSuccess (ABTToolBase abt)
    {
        // The icon is chosen before subscribing, and removing before adding leaves one
        // subscription if success repeats.
        SetActiveIcon(AgentIntelManager.activeIntelItem.itemIntelType);

        ABTToolBase.OnTrackingUpdate -= HandleOnTrackingUpdate;
        ABTToolBase.OnTrackingUpdate += HandleOnTrackingUpdate;
        base.CalibrationSuccess (abt);
    }

    void HandleOnTrackingUpdate (Vector2 trackingPos, Quaternion trackingRot)
	{
		// Places the overlay 200 units higher on y than the tracked point, with z at 0: tracking
		// (-40, 10) gives (-40, 210, 0).
		successOverlay.transform.localPosition = trackingPos + new Vector2(0, 200);
	}

    void SetActiveIcon(IntelType type)
    {
        switch(type)
        {
            case IntelType.NIGHTVISION:
                agentVisionIcon.gameObject.SetActive(true);
                break;

            case IntelType.SCANNER:
                scannerIcon.gameObject.SetActive(true);
                break;

            case IntelType.TELEPHOTO:
                telephotoIcon.gameObject.SetActive(true);
                break;
        }
    }
    
    protected override void OnSelectButtonClick (GameObject go, bool state)
    {
        // Only a press-down changes the selection; a release keeps the current pair and still
        // reaches the base handler.
        if(state)
        {
            if(go == GetTool(ABTType.PROJECTOR).selectButton.gameObject)
            {
                selectedToolType = ABTType.PROJECTOR;
                selectedTool = GetTool(ABTType.PROJECTOR);
                inactiveTool = GetTool(ABTType.WINDOW);
            }
            else if(go == GetTool(ABTType.WINDOW).selectButton.gameObject)
            {
                selectedToolType = ABTType.WINDOW;
                selectedTool = GetTool(ABTType.WINDOW);
                inactiveTool = GetTool(ABTType.PROJECTOR);
            }
        }

        base.OnSelectButtonClick (go, state);
    }

    protected override void AddSelectButtonListeners ()
    {
        // onPress is assigned rather than added to, so repeated calls leave one handler per
        // button.
        UIEventListener.Get(GetTool(ABTType.PROJECTOR).selectButton.gameObject).onPress = OnSelectButtonClick;
        UIEventListener.Get(GetTool(ABTType.WINDOW).selectButton.gameObject).onPress = OnSelectButtonClick;
    }

    protected override void RemoveSelectButtonlisteners ()
    {
        UIEventListener.Get(GetTool(ABTType.PROJECTOR).selectButton.gameObject).onPress = null;
        UIEventListener.Get(GetTool(ABTType.WINDOW).selectButton.gameObject).onPress = null;
    }

    protected override void OnOutroComplete ()
    {
        // Starts jitter detection before the base outro completion runs.
        ABTManager.StartJitterDetection();
        base.OnOutroComplete ();
    }
}
