/*
 * Runs a pulsing highlight: while the object is enabled, a target ring scales up from zero, then
 * two outer rings repeatedly grow from 0.6 scale to full size while fading out. Ring 2 runs a
 * quarter second behind ring 1, and both repeat every 1.05 seconds. This continues until
 * StopAnimations clears the flag and stops the coroutines, which also happens on disable.
 */
using System.Collections;
using UnityEngine;

public class ABTHighlighAnimation : MonoBehaviour {
	private const float animateRingTime = 1f;
	private const float animateRingRepeatRate = 0.05f;
	private const float animateRingDelay = 0.25f;

	public GameObject targetRing;
	public GameObject ring1;
	public GameObject ring2;
	[HideInInspector]
	public int touchID = -1;

	private bool animating;
	private Vector2 ringStartScale = new Vector2(0.6f, 0.6f);

	void Awake() {
		Init();
	}

	void OnEnable() {
		StartAnimations();
	}

	void OnDisable() {
		StopAnimations();
	}

	/// <summary>
	/// animating only becomes true once the target ring's intro tween finishes, so this guard
	/// prevents a second start while the pulses are running.
	/// </summary>
	public void StartAnimations() {
		if (!animating) {
			AnimateTargetRing();
		}
	}

	public void StopAnimations() {
		animating = false;
		// Coroutines are stopped by name, which works because they were started with the string
		// overload.
		StopCoroutine("AnimateRing1");
		StopCoroutine("AnimateRing2");
	}

	/// <summary>
	/// Recolours all three rings without stopping the pulse.
	/// </summary>
	public void Success(Color successColor) {
		targetRing.GetComponent<UISprite>().color = successColor;
		ring1.GetComponent<UISprite>().color = successColor;
		ring2.GetComponent<UISprite>().color = successColor;
	}

	private void Init() {
		targetRing.transform.localScale = Vector3.zero;
		ring1.transform.localScale = Vector3.zero;
		ring2.transform.localScale = Vector3.zero;
	}

	void AnimateTargetRing() {
		ElletecHelper.Tween<TweenScale>(targetRing, targetRing.transform.localScale, Vector3.one, 0.2f, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(OnTargetRingIntroComplete), 0);
	}

	void OnTargetRingIntroComplete() {
		animating = true;
		StartCoroutine("AnimateRing1");
		StartCoroutine("AnimateRing2");
	}

	IEnumerator AnimateRing1() {
		do {
			ElletecHelper.Tween<TweenScale>(ring1, ringStartScale, Vector3.one, animateRingTime, CustomAnimationCurves.Instance.easeInCurve, null, 0);
			ElletecHelper.Tween<TweenAlpha>(ring1, 1, 0, animateRingTime, null, null, 0, true);
			yield return new WaitForSeconds(animateRingTime + animateRingRepeatRate);
		} while (animating);
	}

	IEnumerator AnimateRing2() {
		yield return new WaitForSeconds(animateRingDelay);
		do {
			ElletecHelper.Tween<TweenScale>(ring2, ringStartScale, Vector3.one, animateRingTime, CustomAnimationCurves.Instance.easeInCurve, null, 0);
			ElletecHelper.Tween<TweenAlpha>(ring2, 1, 0, animateRingTime, null, null, 0, true);
			yield return new WaitForSeconds(animateRingTime + animateRingRepeatRate);
		} while (animating);
	}
}
