/*
 * Runs calibration for two deflector tools, SPYDER and DRILLEX: pressing a tool's button makes it
 * the selected tool and the other the inactive one. The expand and detract overrides resize both
 * tools' frames and fade their images and labels through that pair, so a press must come before
 * either runs. On success the matching overlay is shown and follows the tracked position and
 * rotation. For SPYDER the outro waits for an orientation popup, which orients the tool before the
 * base outro runs. Closing resumes the mini game and passes false to the deflector controller's
 * completion callback.
 */
using UnityEngine;

public class ABTCalibrationDeflector : ABTCalibrationBase
{
	[Space(15)]
	[Header("Tool Stats Properties")]
	public GameObject SuccessOverlaySpyder;
	public GameObject SuccessOverlayDrillex;

	public GameObject orientationPopup;
	public bool isSpyderGame;

	/// <summary>
	/// Both stay null until OnSelectButtonClick handles a press on one of the two select buttons.
	/// </summary>
	CalibrationTool selectedTool;
	CalibrationTool inactiveTool;
	float fadeSpeed = 0.2f;

	private string firstTimeKey = "DeflectorTutorialComplete";

	protected override void Awake ()
	{
		SuccessOverlaySpyder.SetActive(false);
		SuccessOverlayDrillex.SetActive(false);
		CheckFirstTimeCalibration(firstTimeKey);
		base.Awake ();
	}

	protected override void OnDestroy ()
	{
		ABTToolBase.OnTrackingUpdate -= HandleOnTrackingUpdate;
		base.OnDestroy ();
	}

	protected override void Setup()
	{
		selectedToolType = ABTType.SPYDER;
		// Set before base.Setup runs; ExpandCalibrationWindow snaps the selected frame to this
		// width and DetractCalibrationWindow tweens back to it.
		calibrationWidthCached = 393;
		base.Setup();
	}

	protected override void ExpandCalibrationWindow ()
	{
		// Widths are set at once before tweening: the selected frame starts from the cached width
		// and widens, while the inactive frame jumps straight to the expanded width.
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
		// Heights return to calibrationHeightCached, and the selected frame's width tweens from
		// the inactive frame's current width back to the cached one.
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
		// Removing first keeps a single subscription if success is reported more than once;
		// OnDestroy removes it for good.
		ABTToolBase.OnTrackingUpdate -= HandleOnTrackingUpdate;
		ABTToolBase.OnTrackingUpdate += HandleOnTrackingUpdate;
		SetActiveIcon(ABTManager.activeTool.type);

		base.CalibrationSuccess (abt);
	}

	void HandleOnTrackingUpdate (Vector2 trackingPos, Quaternion trackingRot)
	{
		// Follows the tracked point with no offset and also copies its rotation, whereas the intel
		// overlays only move.
		successOverlay.transform.localPosition = trackingPos + new Vector2(0, 0);
		successOverlay.transform.localRotation = trackingRot;
	}

	protected override void OutroCalibration ()
	{
		// SPYDER defers the base outro until the popup's callback, DRILLEX runs it at once, and
		// any other type runs no outro here.
		if (ABTManager.activeTool.type == ABTType.SPYDER)
		{
			GameObject go = ElletecHelper.InstantiatePrefabFromGameObject<Transform>(orientationPopup, gameObject).gameObject;
			ABTDeflectorOrientationPopup orientationWindow = go.GetComponent<ABTDeflectorOrientationPopup>();
			orientationWindow.Init(DeflectorOrientationComplete);
		}
		else if(ABTManager.activeTool.type == ABTType.DRILLEX)
		{
			base.OutroCalibration();
		}
        
	}

	void DeflectorOrientationComplete(DeflectorOrientation orientation)
	{
		// VERTICAL passes offset (0, 130) with angle 90 and HORIZONTAL passes (30, 40) with angle
		// 0; any other value sets nothing, but the base outro still runs.
		switch(orientation)
		{
			case DeflectorOrientation.VERTICAL:
				ABTManager.activeTool.SetOrientation(new Vector2(0, 130), 90f);
			break;

			case DeflectorOrientation.HORIZONTAL:
				ABTManager.activeTool.SetOrientation(new Vector2(30, 40), 0f);
			break;
		}
		base.OutroCalibration();
	}

	void SetActiveIcon(ABTType type)
	{
		switch(type)
		{
			case ABTType.SPYDER:
				SuccessOverlaySpyder.SetActive(true);
			break;

			case ABTType.DRILLEX:
				SuccessOverlayDrillex.SetActive(true);
			break;
		}
	}

	protected override void OnSelectButtonClick (GameObject go, bool state)
	{
		// Selection changes only on press-down; a release keeps the previous pair but is still
		// passed to the base handler.
		if(state)
		{
			if(go == GetTool(ABTType.SPYDER).selectButton.gameObject)
			{
				selectedToolType = ABTType.SPYDER;
				selectedTool = GetTool(ABTType.SPYDER);
				inactiveTool = GetTool(ABTType.DRILLEX);
			}
			else if(go == GetTool(ABTType.DRILLEX).selectButton.gameObject)
			{
				selectedToolType = ABTType.DRILLEX;
				selectedTool = GetTool(ABTType.DRILLEX);
				inactiveTool = GetTool(ABTType.SPYDER);
			}
		}
		
		base.OnSelectButtonClick (go, state);
	}

	protected override void AddSelectButtonListeners ()
	{
		// Assigning onPress replaces any previous handler, so repeated calls do not stack;
		// RemoveSelectButtonlisteners sets both back to null.
		UIEventListener.Get(GetTool(ABTType.SPYDER).selectButton.gameObject).onPress = OnSelectButtonClick;
		UIEventListener.Get(GetTool(ABTType.DRILLEX).selectButton.gameObject).onPress = OnSelectButtonClick;
	}

	protected override void RemoveSelectButtonlisteners ()
	{
		UIEventListener.Get(GetTool(ABTType.SPYDER).selectButton.gameObject).onPress = null;
		UIEventListener.Get(GetTool(ABTType.DRILLEX).selectButton.gameObject).onPress = null;
	}

	protected override void OnCloseButtonClick (GameObject button)
	{
		// Does not call the base close handler: the mini game continues and the controller's
		// completion callback receives false.
		MiniGame.Instance.Continue();
		ABTDeflectorController.Instance.completeCallback(false);
	}
}
