using UnityEngine;

//a dialogue page animates itself in and out: it fades in over the page before it and fades out over
//the page after it, instead of sliding like the other pages
public class ComicPageDialogue : ComicPage {

	public float fadeTime = 1.0f;

	private System.Action fadeCompleteCallback;

	// puts the page where its intro ends, in the middle of the screen
	public void SetEndPositions() {
		transform.localPosition = new Vector3(PageStartPositions.MAIN_POSITION.x, transform.localPosition.y, transform.localPosition.z);
	}

	public void Intro(System.Action onComplete) {
		Fade(0, 1, onComplete);
	}

	public void Outro(System.Action onComplete) {
		Fade(1, 0, onComplete);
	}

	private void Fade(float from, float to, System.Action onComplete) {
		fadeCompleteCallback = onComplete;
		ElletecHelper.FadeUIPanels(gameObject, from, to, fadeTime, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(OnFadeComplete));
	}

	private void OnFadeComplete() {
		if (fadeCompleteCallback != null) {
			System.Action callback = fadeCompleteCallback;
			fadeCompleteCallback = null;
			callback();
		}
	}
}
