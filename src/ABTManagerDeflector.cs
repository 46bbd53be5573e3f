/*
 * Deflector manager that shows the active tool's virtual object when the tool starts and exposes
 * its tracking state, world position and z rotation. The tracking flag is reset on every
 * registration change. It follows tracking loss and regain only once StartTool has set showEffect.
 */
using UnityEngine;

public class ABTManagerDeflector : ABTManager {
	[HideInInspector]
	public bool showEffect;

	private ABTToolBase activeToolObject;
	private bool _tracking;

	public bool ToolTracking {
		get {
			return _tracking;
		}
	}

	public Vector2 ToolPosition {
		get {
			return ABTManager.activeTool.virtualTool.transform.position;
		}
	}

	/// <summary>
	/// eulerAngles reports degrees from 0 to 360, so a rotation of -10 degrees reads as 350.
	/// </summary>
	public float ToolRotation {
		get {
			return ABTManager.activeTool.virtualTool.transform.eulerAngles.z;
		}
	}

	public override void StartTool() {
		base.StartTool();
		EnableActiveTool();
	}

	private void EnableActiveTool() {
		activeToolObject = ABTManager.activeTool;
		activeToolObject.virtualTool.gameObject.SetActive(true);
		showEffect = true;

		// With more than one touch down, the rotation is adjusted and tracking is treated as
		// already active.
		if (Input.touchCount > 1) {
			ABTManager.activeTool.AdjustRotation();
			_tracking = true;
		}
	}

	private void DisableActiveTool() {
		if (activeToolObject == null) {
			return;
		}
		activeToolObject.virtualTool.gameObject.SetActive(false);
		activeToolObject = null;
	}

	public override void Init() {
	}

	public override void OnToolRegistered() {
		base.OnToolRegistered();
		_tracking = false;
	}

	public override void OnToolUnregistered() {
		base.OnToolUnregistered();
		_tracking = false;
	}

	protected override void OnTrackingLost() {
		base.OnTrackingLost();
		if (showEffect) {
			_tracking = false;
		}
	}

	protected override void OnTrackingRegained() {
		base.OnTrackingRegained();
		if (showEffect) {
			_tracking = true;
		}
	}
}
