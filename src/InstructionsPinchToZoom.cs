/*
 * Shows a pinch-to-zoom hint by fading its UIPanel in, and accepts a tap to close once the hint is
 * fully visible. It then fades out at double speed, flags the first-time panel-group end as done
 * and destroys itself.
 */
using System;
using UnityEngine;

public class InstructionsPinchToZoom : MonoBehaviour
{
	private UIPanel thisPanel;

	private bool instructionsActive;

	private float tweenSpeed = 2f;

	private void Start()
	{
		this.thisPanel = base.GetComponent<UIPanel>();
		this.thisPanel.alpha = 0f;
		// When PersistentData.instructionActive is set, the fade-in is deferred until
		// InstructionsToolSelect raises OnInstructionsComplete.
		if (!PersistentData.instructionActive)
		{
			this.BeginInstructions();
		}
		else
		{
			this.RegisterCallbacks();
		}
	}

	private void BeginInstructions()
	{
		ElletecHelper.Tween<TweenAlpha>(base.gameObject, 0f, 1f, this.tweenSpeed, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(this.SetInstructionsActive), 0f, true);
	}

	private void RunCloseProtocol()
	{
		this.instructionsActive = false;
		ElletecHelper.Tween<TweenAlpha>(base.gameObject, 1f, 0f, this.tweenSpeed / 2f, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(this.InstructionsEnd), 0f, true);
	}

	private void SetInstructionsActive()
	{
		this.instructionsActive = true;
	}

	private void InstructionsEnd()
	{
		PersistentData.Instance.CleanUpMemory();
		GameDataManager.Instance.FirstTimePanelGroupEndDone();
		this.UnRegisterCallbacks();
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void OnTap(TapGesture gesture)
	{
		if (this.instructionsActive)
		{
			this.RunCloseProtocol();
		}
	}

	private void RegisterCallbacks()
	{
		InstructionsToolSelect.OnInstructionsComplete += new InstructionsToolSelect.InstructionsComplete(this.BeginInstructions);
	}

	private void UnRegisterCallbacks()
	{
		// Delegate removal matches by target and method, so a fresh delegate removes the earlier
		// one. It is a no-op when Start never subscribed.
		InstructionsToolSelect.OnInstructionsComplete -= new InstructionsToolSelect.InstructionsComplete(this.BeginInstructions);
	}
}
