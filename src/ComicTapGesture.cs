/*
 * Tap prompt on ComicGestureBase: tapButton scales and fades in on intro, and a click raises the
 * static OnComicTapGesture event. The click listener is added in Awake and removed through the
 * base OnDestroy hook. The outro deactivates the object once the fade-out finishes.
 */
using UnityEngine;

public class ComicTapGesture : ComicGestureBase
{
	public delegate void TapGesture();
	public static event TapGesture OnComicTapGesture;

	/// <summary>
	/// Intro grows the button from 0.6 to its original scale, and the outro shrinks it back.
	/// </summary>
	private const float startingScale = 0.6F;
	private const float introTime = 0.35F;
	private const float outroTime = 0.25F;
	
	public GameObject tapButton;

	private Vector3 originalScale;

	private void Awake()
	{
		mainObject = tapButton;
		// Captured in Awake, before any tween runs, as the target scale for the intro.
		originalScale = tapButton.transform.localScale;
		AddEventListeners();
	}

	protected override void OnObjectDestroyed()
	{
		RemoveEventListeners();
	}
	
	public override void IntroAnimation()
	{
		// Replaces the base intro rather than calling it, so the object is activated before its
		// tweens start.
		gameObject.SetActive(true);

		ElletecHelper.Tween<TweenScale>(tapButton, new Vector3(startingScale, startingScale, 0), originalScale, introTime, CustomAnimationCurves.Instance.easeInBackCurve, null, 0);
		ElletecHelper.Tween<TweenAlpha>(tapButton, 0, 1, introTime, CustomAnimationCurves.Instance.easeInCurve, null, 0, true);
	}

	public override void OutroAnimation()
	{
		ElletecHelper.Tween<TweenScale>(tapButton, tapButton.transform.localScale, new Vector3(startingScale, startingScale, 0), outroTime, CustomAnimationCurves.Instance.easeInCurve, null, 0);
		ElletecHelper.Tween<TweenAlpha>(tapButton, 1, 0, outroTime, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(OnOutroComplete), 0, true);
	}

	private void OnOutroComplete()
	{
		gameObject.SetActive(false);
	}
	
	private void OnButtonTapped(GameObject button)
	{
        // With no subscribers a tap does nothing, and the page-select GUI is not disabled either.
        if (OnComicTapGesture != null)
        {
            OnComicTapGesture();
            PageSelectGUIManager.instance.TempDisable();
        }
	}

	private void AddEventListeners()
	{
		UIEventListener.Get(tapButton).onClick += OnButtonTapped;
	}

	private void RemoveEventListeners()
	{
		UIEventListener.Get(tapButton).onClick -= OnButtonTapped;
	}
}
