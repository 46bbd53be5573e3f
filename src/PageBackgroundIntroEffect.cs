using UnityEngine;

//intro effect of a comic page background, played when the page starts: the background zooms out
//from startScale to its own scale
public class PageBackgroundIntroEffect : MonoBehaviour {

	public float introTime = 2.0f;
	public float startScale = 1.1f;

	private System.Action introCompleteCallback;

	// onComplete is called when the effect has finished
	public void Intro(System.Action onComplete = null) {
		introCompleteCallback = onComplete;
		PlayIntro(new EventDelegate(OnIntroComplete));
	}

	protected virtual void PlayIntro(EventDelegate onFinished) {
		Vector3 endScale = transform.localScale;
		ElletecHelper.Tween<TweenScale>(gameObject, endScale * startScale, endScale, introTime, CustomAnimationCurves.Instance.easeOutCurve, onFinished);
	}

	private void OnIntroComplete() {
		if (introCompleteCallback != null) {
			System.Action callback = introCompleteCallback;
			introCompleteCallback = null;
			callback();
		}
	}
}
