using UnityEngine;

//the page of an episode's mini-game. It comes in over the page before it, which stays behind it as
//its background.
public class ComicPageMiniGame : ComicPage {

	public float introTime = 1.6f;

	// shows the screen at once, in the middle of the screen
	public void ShowMiniGameScreen() {
		transform.localPosition = new Vector3(PageStartPositions.MAIN_POSITION.x, transform.localPosition.y, transform.localPosition.z);
		gameObject.SetActive(true);
	}

	// slides the screen in from the side the reader is moving towards, then runs onComplete
	public void IntroMiniGameScreen(EventDelegate onComplete, PageSequenceController.Directions direction) {
		ShowMiniGameScreen();

		Vector3 endPosition = transform.localPosition;
		Vector3 startPosition = PageStartPositions.NEXT_POSITION;
		if (direction == PageSequenceController.Directions.PREVIOUS) {
			startPosition = PageStartPositions.PREVIOUS_POSITION;
		}
		ElletecHelper.Tween<TweenPosition>(gameObject, new Vector3(startPosition.x, endPosition.y, endPosition.z), endPosition, introTime, CustomAnimationCurves.Instance.easeInCurve, onComplete);
	}
}
