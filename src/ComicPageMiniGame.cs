using UnityEngine;

//the page of an episode's mini-game. It comes in over the page before it, which stays behind it as
//its background, and offers the game (in place of the mini-game's own InstructionsScreen, which
//removes itself when this page is there) and a skip to the next page.
public class ComicPageMiniGame : ComicPage {

	public float introTime = 1.6f;
	public UIImageButton playButton;
	public UIImageButton skipButton;

	// the page waits for play or skip instead of a page turn
	public override void StartPage(OnGestureSuccess callback) {
		UIEventListener.Get(playButton.gameObject).onClick = OnPlayButtonClicked;
		UIEventListener.Get(skipButton.gameObject).onClick = OnSkipButtonClicked;
	}

	// the page and its background fade out and the game counts down; when it is done the comic
	// goes on with the next page
	private void OnPlayButtonClicked(GameObject button) {
		UIEventListener.Get(playButton.gameObject).onClick = null;
		UIEventListener.Get(skipButton.gameObject).onClick = null;
		PageSequenceController.Instance.OutroMiniGameMenu();
		MiniGame.Instance.Initialize();
		MiniGame.Instance.StartCountDown(OnMiniGameComplete);
	}

	private void OnMiniGameComplete(bool success) {
		PageSequenceController.Instance.NextPage();
	}

	private void OnSkipButtonClicked(GameObject button) {
		UIEventListener.Get(playButton.gameObject).onClick = null;
		UIEventListener.Get(skipButton.gameObject).onClick = null;
		PageSequenceController.Instance.SkipMinigame();
	}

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
