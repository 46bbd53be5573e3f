/*
 * Animates an orientation picker panel and its background in and out, and reports the chosen
 * deflector orientation to a callback. Start hides both panels at zero alpha and moves the picker
 * 50 units lower. Init caches the panel's current local position as its shown position and plays
 * the intro, whose slide-up tween adds the button listeners when it completes. Outro removes the
 * listeners before fading out, so the buttons respond only while the panel is fully introduced.
 */
using System;
using UnityEngine;

public class ABTDeflectorOrientationPopup : MonoBehaviour {
	public GameObject verticalButton;
	public GameObject horizontalButton;
	public GameObject orientationScreen;
	public GameObject background;

	private Vector3 cacheScreenPosition;
	private Action<DeflectorOrientation> OnClickCallback;
	private float animationSpeed = 0.6f;

	void Start() {
		orientationScreen.GetComponent<UIPanel>().alpha = 0;
		background.GetComponent<UIPanel>().alpha = 0;
		Vector3 hidePosition = new Vector2(orientationScreen.transform.localPosition.x, orientationScreen.transform.localPosition.y - 50);
		orientationScreen.transform.localPosition = hidePosition;
	}

	public void Init(Action<DeflectorOrientation> callback) {
		cacheScreenPosition = orientationScreen.transform.localPosition;
		OnClickCallback = callback;
		Intro();
	}
		
	public void Intro() {
		// Starts 50 units below the current position, so a panel at y 0 rises from y -50 back to
		// the cached y over 0.6 seconds; building it from a Vector2 sets z to 0.
		Vector3 hidePosition = new Vector2(orientationScreen.transform.localPosition.x, orientationScreen.transform.localPosition.y - 50);
		orientationScreen.transform.localPosition = hidePosition;
		ElletecHelper.Tween<TweenPosition>(orientationScreen, hidePosition, cacheScreenPosition, animationSpeed, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(AddEventListeners), 0);
		ElletecHelper.Tween<TweenAlpha>(orientationScreen, 0, 1, animationSpeed, null, null, 0, true);
		ElletecHelper.Tween<TweenAlpha>(background, 0, 1, animationSpeed, null, null, 0, true);
	}
		
	public void Outro() {
		RemoveEventListeners();
		Vector3 hidePosition = new Vector2(cacheScreenPosition.x, cacheScreenPosition.y - 50);
		ElletecHelper.Tween<TweenPosition>(orientationScreen, orientationScreen.transform.localPosition, hidePosition, animationSpeed, CustomAnimationCurves.Instance.easeInCurve, null, 0);
		ElletecHelper.Tween<TweenAlpha>(orientationScreen, 1, 0, animationSpeed, null, null, 0, true);
		ElletecHelper.Tween<TweenAlpha>(background, 1, 0, animationSpeed, null, null, 0, true);
	}
		
	/// <summary>
	/// Both handlers ignore the clicked object and do nothing if Init has not supplied a callback.
	/// </summary>
	private void OnVerticalButtonClicked(GameObject button) {
		if (OnClickCallback != null) {
			OnClickCallback(DeflectorOrientation.VERTICAL);
		}
	}
		
	private void OnHorizontalButtonClicked(GameObject button) {
		if (OnClickCallback != null) {
			OnClickCallback(DeflectorOrientation.HORIZONTAL);
		}
	}
		
	private void AddEventListeners() {
		UIEventListener.Get(verticalButton.gameObject).onClick += OnVerticalButtonClicked;
		UIEventListener.Get(horizontalButton.gameObject).onClick += OnHorizontalButtonClicked;
	}
		
	private void RemoveEventListeners() {
		UIEventListener.Get(verticalButton.gameObject).onClick -= OnVerticalButtonClicked;
		UIEventListener.Get(horizontalButton.gameObject).onClick -= OnHorizontalButtonClicked;
	}
}
