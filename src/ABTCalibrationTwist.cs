/*
 * Runs calibration for the single ANTIMATTER twist tool. Pressing its select button starts a
 * place-and-hold sound, which ShowSuccess stops before fading out the twist graphic and
 * subscribing to twist and tracking events. Twist updates then move and show the success overlay,
 * and lost or regained tracking fades two info overlays out or in. OnDestroy removes all three
 * handlers.
 */
using UnityEngine;

public class ABTCalibrationTwist : ABTCalibrationBase
{
	[Header("Twist Specific Properties")]
	[Space(15)]
	public GameObject twistABT;
	public GameObject infoOverlay1;
	public GameObject infoOverlay2;

	/// <summary>
	/// Read by CheckFirstTimeCalibration during Setup, rather than in Awake as in the other
	/// calibrations.
	/// </summary>
	private string firstTimeKey = "TwistTutorialComplete";
	float fadeSpeed = 0.2f;

	protected override void Setup ()
	{
		selectedToolType = ABTType.ANTIMATTER;

        // Kept hidden until the first twist update after success places and shows it.
        successOverlay.SetActive(false);
        CheckFirstTimeCalibration(firstTimeKey);

		base.Setup ();
	}

	protected override void OnDestroy ()
	{
		ABTToolTwist.OnTwistUpdate -= HandleOnTwistUpdate;
		ABTToolBase.OnTrackingLost -= HandleOnTrackingLost;
		ABTToolBase.OnTrackingRegained -= HandleOnTrackingRegained;
		base.OnDestroy ();
	}

	/// <summary>
	/// Left empty, so none of the base intro-complete behaviour runs.
	/// </summary>
	protected override void OnIntroComplete ()
	{
		
	}

	protected override void CalibrationStarted ()
	{
		base.CalibrationStarted ();
	}

	protected override void ExpandCalibrationWindow ()
	{
		// Only height is tweened for the single tool, with no width change.
		CalibrationTool tool = GetTool(selectedToolType);

		ElletecHelper.TweenHeight<TweenHeight>(expandSpeed, tool.calibrationFrame.gameObject, tool.calibrationFrame.height, expandWindowHeight, 0f, CustomAnimationCurves.Instance.easeInCurve);

		ElletecHelper.Tween<TweenAlpha>(tool.toolImage.gameObject, 1f, 0f, fadeSpeed);
        ElletecHelper.Tween<TweenAlpha>(tool.title.gameObject, 1f, 0f, fadeSpeed);
        ElletecHelper.Tween<TweenAlpha>(tool.subTitle.gameObject, 1f, 0f, fadeSpeed);

        base.ExpandCalibrationWindow();
    }

    protected override void DetractCalibrationWindow ()
    {
		CalibrationTool tool = GetTool(selectedToolType);

		ElletecHelper.TweenHeight<TweenHeight>(expandSpeed, tool.calibrationFrame.gameObject, tool.calibrationFrame.height, calibrationHeightCached, 0f, CustomAnimationCurves.Instance.easeInCurve);

		ElletecHelper.Tween<TweenAlpha>(tool.toolImage.gameObject, 0f, 1f, fadeSpeed);
        ElletecHelper.Tween<TweenAlpha>(tool.title.gameObject, 0f, 1f, fadeSpeed);
        ElletecHelper.Tween<TweenAlpha>(tool.subTitle.gameObject, 0f, 1f, fadeSpeed);

		base.DetractCalibrationWindow();
    }

	protected override void ShowSuccess ()
	{
		// Stops the sound started by the select-button press before the base success runs.
		ElletecAudioController.StopSound("antimatterPlaceAndHold");
		base.ShowSuccess ();
		ElletecHelper.Tween<TweenAlpha>(twistABT, 1f, 0f, 0.4f);
		// Unsubscribing all three first leaves one subscription each if success is shown more than
		// once.
		ABTToolTwist.OnTwistUpdate -= HandleOnTwistUpdate;
		ABTToolBase.OnTrackingLost -= HandleOnTrackingLost;
		ABTToolBase.OnTrackingRegained -= HandleOnTrackingRegained;
		ABTToolTwist.OnTwistUpdate += HandleOnTwistUpdate;
		ABTToolBase.OnTrackingLost += HandleOnTrackingLost;
		ABTToolBase.OnTrackingRegained += HandleOnTrackingRegained;

	}

	protected override void SuccessAudio ()
	{
		// Does not call the base; plays these two sounds instead.
		ElletecAudioController.CreateSound("CalibrationSuccess", "SFX", "General/Audio/Tools/LUAPowerbrickIdea1", null, null, false, 1f, true, null);
		ElletecAudioController.CreateSound("ab_confirmed_antimatter", "SFX", "General/Audio/Tools/ab_confirmed_antimatter", null, null, false, 1f, true, null);
	}

	void HandleOnTrackingLost ()
	{
		// Both info overlays fade out over 0.4 while tracking is lost and fade back in when it
		// returns.
		ElletecHelper.Tween<TweenAlpha>(infoOverlay1, 1f, 0f, 0.4f);
		ElletecHelper.Tween<TweenAlpha>(infoOverlay2, 1f, 0f, 0.4f);
	}

	void HandleOnTrackingRegained ()
	{
		ElletecHelper.Tween<TweenAlpha>(infoOverlay1, 0f, 1f, 0.4f);
		ElletecHelper.Tween<TweenAlpha>(infoOverlay2, 0f, 1f, 0.4f);
	}

	protected override void OnSelectButtonClick (GameObject go, bool state)
	{
		// The sound starts only on press-down; the release is still passed to the base handler.
		if(state)
		{
			ElletecAudioController.CreateSound("antimatterPlaceAndHold", "SFX", "General/Audio/Tools/ab_antimatter_placeandhold", null, null, false, 1f, true, null);
		}

		base.OnSelectButtonClick (go, state);
	}

	protected override void AddSelectButtonListeners ()
	{
		// Only the ANTIMATTER button is wired, and assigning onPress replaces any earlier handler.
		UIEventListener.Get(GetTool(ABTType.ANTIMATTER).selectButton.gameObject).onPress = OnSelectButtonClick;
	}

	protected override void RemoveSelectButtonlisteners ()
	{
		UIEventListener.Get(GetTool(ABTType.ANTIMATTER).selectButton.gameObject).onPress = null;
	}

	protected override void Tutorial ()
	{
		base.Tutorial();
	}

	void HandleOnTwistUpdate (float acumAngle, Vector2 pos)
	{
		// Each update moves the overlay to the reported position and activates it.
		successOverlay.transform.localPosition = pos;
		successOverlay.SetActive(true);
	}
}
