/*
 * Fades this object's UIPanel in over two seconds, then closes it on a tap or once the linked
 * parallax page is dragged far enough. Closing is a one-second fade-out, a first-time-done flag in
 * GameDataManager, then destruction. SetParallaxPage must be called before the first FixedUpdate,
 * because FixedUpdate reads that page.
 */
using System;
using UnityEngine;

public class InstructionsDegreePanel : MonoBehaviour
{
	private UIPanel thisPanel;

	private bool instructionsActive;

	private ParallaxPage parallaxPage;

	private float tweenSpeed = 2f;

	private void Start()
	{
		this.thisPanel = base.GetComponent<UIPanel>();
		this.thisPanel.alpha = 0f;
		this.BeginInstructions();
	}

	private void FixedUpdate()
	{
		// Fires past a quarter of rotationClamp in either direction: with a clamp of 40, beyond 10
		// or below -10. Until the fade-in ends, RunCloseProtocol does nothing, so this check
		// simply repeats next step.
		if (Mathf.Abs(this.parallaxPage.GetDistanceCovered()) > this.parallaxPage.rotationClamp / 4f)
		{
			this.RunCloseProtocol();
		}
	}

	public void SetParallaxPage(ParallaxPage p)
	{
		this.parallaxPage = p;
	}

	private void BeginInstructions()
	{
		ElletecHelper.Tween<TweenAlpha>(base.gameObject, 0f, 1f, this.tweenSpeed, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(this.SetInstructionsActive), 0f, true);
	}

	private void RunCloseProtocol()
	{
		if (this.instructionsActive)
		{
			ElletecHelper.Tween<TweenAlpha>(base.gameObject, 1f, 0f, this.tweenSpeed / 2f, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(this.InstructionsEnd), 0f, true);
			this.instructionsActive = false;
		}
	}

	private void SetInstructionsActive()
	{
		this.instructionsActive = true;
	}

	private void InstructionsEnd()
	{
		GameDataManager.Instance.FirstTimeDegreePageDone();
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void OnTap(TapGesture gesture)
	{
		if (this.instructionsActive)
		{
			this.RunCloseProtocol();
		}
	}
}
