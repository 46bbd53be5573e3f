/*
 * Twist tutorial that starts hidden, resets the twist tool on init and follows its twist updates.
 * Each update fills a progress sprite and rotates and moves an arrow to the reported screen
 * position. Losing tracking empties the fill, and reaching 50 degrees completes the step and
 * unsubscribes both handlers.
 */
using UnityEngine;

public class ABTTutorialTwist : ABTTutorialBase {
	public GameObject twistInstruction;
	public UISprite twistInstructionFill;
	public Color successColor;

	float cachedArrowAngle;
	float targetAngle = 50f;

	void Awake() {
		gameObject.SetActive(false);
		cachedArrowAngle = twistInstruction.transform.localEulerAngles.z;
	}

	void OnDestroy() {
		ABTToolTwist.OnTwistUpdate -= HandleOnTwistUpdate;
		ABTToolBase.OnTrackingLost -= HandleOnTrackingLost;
	}

	protected override void OnInit() {
		ABTToolTwist.OnTwistUpdate += HandleOnTwistUpdate;
		ABTToolBase.OnTrackingLost += HandleOnTrackingLost;
		ABTToolTwist.GetTwistTool().ResetTwist();
		ElletecAudioController.CreateSound("antimatterNarrator2", "SFX", "General/Audio/Tools/ab_antimatter_narrator2", null, null, false, 1f, true);
	}

	void HandleOnTrackingLost() {
		twistInstructionFill.fillAmount = 0;
	}

	void HandleOnTwistUpdate(float angle, Vector2 screenPos) {
		// For example, 25 degrees gives a half fill. Negative angles clamp to 0 and reset the
		// twist, and the arrow turns by the angle away from its cached rotation.
		float tempAngle = angle/targetAngle;
		if (tempAngle < 0) {
			tempAngle = 0f;
			ABTToolTwist.GetTwistTool().ResetTwist();
		}
		twistInstructionFill.fillAmount = tempAngle;
		Vector3 tempArrowAngle = twistInstruction.transform.localEulerAngles;
		tempArrowAngle.z = cachedArrowAngle - angle;
		twistInstruction.transform.localEulerAngles = tempArrowAngle;
		twistInstruction.transform.localPosition = screenPos;

		if (angle >= targetAngle) {
			Complete();
		}

	}

	protected override void OnComplete() {
		twistInstruction.GetComponent<UISprite>().color = successColor;
		ABTToolTwist.OnTwistUpdate -= HandleOnTwistUpdate;
		ABTToolBase.OnTrackingLost -= HandleOnTrackingLost;
	}
}
