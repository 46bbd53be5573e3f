using UnityEngine;

//background intro that pans the background in from panOffset to its own position. Pages with
//waitForPageEffect start their first panel group when the pan has finished.
public class PanBackgroundIntroEffect : PageBackgroundIntroEffect {

	public Vector3 panOffset = new Vector3(-300f, 0f, 0f);

	protected override void PlayIntro(EventDelegate onFinished) {
		Vector3 endPosition = transform.localPosition;
		ElletecHelper.Tween<TweenPosition>(gameObject, endPosition + panOffset, endPosition, introTime, CustomAnimationCurves.Instance.easeOutCurve, onFinished);
	}
}
