/*
 * Static facade over a single scene manager instance that tracks which physical tool is registered
 * and relays tool events to the current subclass. Tools add themselves to availableTools.
 * Registering one records it as activeTool, stores its type for StartCalibration and
 * StopCalibration, raises the static OnToolCalibrated event and logs an analytics event. Tracking
 * loss and regain show or hide a sliding error header, but only after StartTool has set
 * errorActive. Most static methods dereference Instance and need a live manager; UnregisterTool
 * and Unload check for null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TouchSensors {
	public GameObject Sensor;
	public UILabel labelA;
	public UILabel labelB;
}

public abstract class ABTManager : MonoBehaviour {
	/// <summary>
	/// Being static, these events outlive any one manager instance and keep their subscribers until
	/// those unsubscribe.
	/// </summary>
	public static event Action<ABTToolBase> OnToolCalibrated;
	public static event Action OnToolRegistrationFailed;

	[HideInInspector]
	public List<ABTToolBase> availableTools = new List<ABTToolBase>();

	[HideInInspector]
	public GameObject trackingObject;

	public GameObject errorHeadder;
	public static bool toolActive;
	public static ABTToolBase activeTool = null;
	public static ABTManager Instance;
	public static ABTType selectedToolType;

	[HideInInspector]
	public bool errorActive;

	private Vector3 cacheHeadderPosition;

	private static ABTToolBase _primaryTool;

	public bool jitterDetection;

	protected virtual void Awake() {
		Instance = this;
		errorHeadder.SetActive(false);
		cacheHeadderPosition = errorHeadder.transform.localPosition;
	}

	/// <summary>
	/// Destruction unregisters the active tool and clears the static Instance through Unload.
	/// </summary>
	protected virtual void OnDestroy() {
		Unload();
	}

	public static void InitializeTool(ABTToolBase tool) {
		Instance.availableTools.Add(tool);
	}

	public static void RegisterTool(ABTToolBase tool) {
		activeTool = tool;
		toolActive = true;
		selectedToolType = tool.type;
		Instance.OnToolRegistered();
	}

	public static void RegistrationFailed() {
		Instance.OnRegistrationFailed();
	}

	public static void UnregisterTool() {
		activeTool = null;
		toolActive = false;
		if (Instance != null) {
			Instance.OnToolUnregistered();
		}
	}

	public static bool ToolRegistered() {
		if (activeTool != null) {
			return true;
		}
		return false;
	}

	public static void TrackingLost() {
		Instance.OnTrackingLost();
	}

	public static void TrackingRegained() {
		Instance.OnTrackingRegained();
	}

	public abstract void Init();

	/// <summary>
	/// Clears the tool state even when no manager exists; Unity defers Destroy to the end of the
	/// frame, so Instance is cleared at once while the object itself goes away later.
	/// </summary>
	public static void Unload() {
		UnregisterTool ();
		if (Instance != null) {
			Destroy(Instance.gameObject);
		}
		Instance = null;
	}

	public virtual void StartTool() {
		errorActive = true;
	}

	public static void RegisterPrimaryTool(ABTToolBase tool) {
		Instance.jitterDetection = true;
		_primaryTool = tool;
	}

	public static void StartJitterDetection() {
		Instance.jitterDetection = true;
	}

	/// <summary>
	/// Needs RegisterPrimaryTool to have run first, as _primaryTool is otherwise null.
	/// </summary>
	public static void CalibratePrimaryTool() {
		_primaryTool.RegisterTool();
	}

	/// <summary>
	/// Every available tool whose type matches the last registered type is started, so two tools of
	/// one type both calibrate.
	/// </summary>
	public static void StartCalibration() {
		for (int i = 0; i < Instance.availableTools.Count; i++) {
			if (Instance.availableTools[i].type == selectedToolType) {
				Debug.Log("Start Calibration: " + Instance.availableTools[i].gameObject.name);
				Instance.availableTools[i].StartCalibration();
			}
		}
	}

	public static void StopCalibration() {
		for (int i = 0; i < Instance.availableTools.Count; i++) {
			if (Instance.availableTools[i].type == selectedToolType) {
				Instance.availableTools[i].StopCalibration();
			}
		}
	}

	public virtual void UpdateTool(ABTToolBase tool) {
	}
		
	public virtual void OnToolRegistered() {
		if (OnToolCalibrated != null) {
			OnToolCalibrated(activeTool);
		}

		// Inside a comic page sequence, the episode and the one-based page are logged, so a stored
		// page index of 2 logs Page 3. Otherwise the episode comes from the scene's MiniGame and
		// Page is 0.
		if (PageSequenceController.Instance != null) {
			Dictionary<string, string> toolParams = new Dictionary<string, string>();
			toolParams["Tool"] = activeTool.type.ToString();
			toolParams["Episode"] = PersistentData.currentComicEpisodeID.ToString();
			toolParams["Page"] = (PersistentData.currentComicEpisodePage + 1).ToString();
			ElletecFlurryManager.logEventWithParameters("App_Brick_Tool", toolParams, false);
		} else {
			Dictionary<string, string> toolParams = new Dictionary<string, string>();
			toolParams["Tool"] = activeTool.type.ToString();
			toolParams["Episode"] = FindObjectOfType<MiniGame>().EpisodeID.ToString();
			toolParams["Page"] = 0.ToString();
			ElletecFlurryManager.logEventWithParameters("App_Brick_Tool", toolParams, false);
		}
	}

	public virtual void OnToolUnregistered() {
	}

	public virtual void OnRegistrationFailed() {
		if (OnToolRegistrationFailed != null) {
			OnToolRegistrationFailed();
		}
	}

	protected virtual void OnTrackingLost() {
		if (errorHeadder != null && errorActive) {
			ShowErrorHeadder();
		}
	}
		
	protected virtual void OnTrackingRegained() {
		if (errorHeadder != null && errorActive) {
			HideErrorHeadder();
		}
	}

	/// <summary>
	/// Fades from the current alpha to 1 in 0.1 seconds while sliding up 20 units into its cached
	/// position over 0.4 seconds; HideErrorHeadder plays the reverse.
	/// </summary>
	public void ShowErrorHeadder() {
		float alpha = errorHeadder.GetComponent<UIPanel>().alpha;
		ElletecHelper.Tween<TweenAlpha>(errorHeadder, alpha, 1, 0.1f, CustomAnimationCurves.Instance.easeInCurve, null, 0, true);
		ElletecHelper.Tween<TweenPosition>(errorHeadder, cacheHeadderPosition - new Vector3(0, 20, 0), cacheHeadderPosition, 0.4f, CustomAnimationCurves.Instance.easeInCurve, null, 0);
	}

	public void HideErrorHeadder() {
		float alpha = errorHeadder.GetComponent<UIPanel>().alpha;
		ElletecHelper.Tween<TweenAlpha>(errorHeadder, alpha, 0, 0.1f, CustomAnimationCurves.Instance.easeInCurve, null, 0, true);
		ElletecHelper.Tween<TweenPosition>(errorHeadder, cacheHeadderPosition, cacheHeadderPosition - new Vector3(0, 20, 0), 0.4f, CustomAnimationCurves.Instance.easeInCurve, null, 0);
	}
}
