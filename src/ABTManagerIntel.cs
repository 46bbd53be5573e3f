/*
 * Intel manager that picks a virtual tool and an effect prefab by the active intel item's type and
 * attaches them to the registered physical tool. Init must run before StartTool, which
 * instantiates both prefabs once from the chosen entry's paths: the tool goes under the tool's
 * virtual object and the effect under the tool itself. StartTool also slides in a close button.
 * The effect is hidden while tracking is lost, and UpdateTool moves both instances to a newly
 * reported tool.
 */
using UnityEngine;
using System;

[Serializable]
public class VirtualIntelTool {
	public IntelType toolType;
	public string toolPath;
	public string effectPath;
}
	
public class ABTManagerIntel : ABTManager {

	[HideInInspector]
	public IntelType targetIntelType;

	public GameObject closeButton;
	public VirtualIntelTool[] virtualTools;

	private GameObject activeVirtualTool;
	private GameObject activeToolEffect;
	private VirtualIntelTool targetVirtualTool;
	private Vector3 closeButtonCachePosition;

	protected override void Awake() {
		base.Awake();
		SetupCloseButton();
	}

	void Start() {
		AddListeners();
	}

	protected override void OnDestroy() {
		Cleanup();
		base.OnDestroy();
	}

	public override void Init() {
		targetIntelType = AgentIntelManager.activeIntelItem.itemIntelType;
		targetVirtualTool = GetTargetVirtualIntel();
	}

	public override void OnToolRegistered() {
		base.OnToolRegistered();
	}

	public override void OnToolUnregistered() {
		base.OnToolUnregistered();
	}
		
	/// <summary>
	/// The effect is hidden before the base class shows the error header.
	/// </summary>
	protected override void OnTrackingLost() {
		if (activeToolEffect != null) {
			activeToolEffect.SetActive(false);
		}
		base.OnTrackingLost();
	}
		
	protected override void OnTrackingRegained() {
		if (activeToolEffect != null) {
			activeToolEffect.SetActive(true);
		}
		base.OnTrackingRegained();
	}

	/// <summary>
	/// The null guard makes repeat starts reuse the existing instances instead of creating more.
	/// </summary>
	public override void StartTool() {
		if (activeVirtualTool == null) {
			ShowCloseButton();
			activeVirtualTool = ElletecHelper.InstantiatePrefabFromResources<Transform>(targetVirtualTool.toolPath, ABTManager.activeTool.virtualTool.gameObject).gameObject;
			activeToolEffect = ElletecHelper.InstantiatePrefabFromResources<Transform>(targetVirtualTool.effectPath, ABTManager.activeTool.gameObject).gameObject;
		}
		base.StartTool();
	}

	/// <summary>
	/// Assigning parent keeps the world placement, so local position and rotation are captured
	/// first and restored afterwards, keeping the same offsets under the new parent.
	/// </summary>
	public override void UpdateTool(ABTToolBase tool) {
		if (tool != ABTManager.activeTool) {
			Vector3 tempTarget = activeVirtualTool.transform.localPosition;
			Vector3 tempEffect = activeToolEffect.transform.localPosition;

			Quaternion tempRotTarget = activeVirtualTool.transform.localRotation;
			Quaternion tempRotEffect = activeToolEffect.transform.localRotation;

			activeVirtualTool.transform.parent = tool.virtualTool.transform;
			activeToolEffect.transform.parent = tool.gameObject.transform;

			activeVirtualTool.transform.localPosition = tempTarget;
			activeVirtualTool.transform.localRotation = tempRotTarget;
			activeToolEffect.transform.localPosition = tempEffect;
			activeToolEffect.transform.localRotation = tempRotEffect;
		}
	}

	/// <summary>
	/// The button starts inactive and shifted right by its target widget's width; ShowCloseButton
	/// slides it back to the cached spot.
	/// </summary>
	private void SetupCloseButton() {
		closeButtonCachePosition = closeButton.transform.localPosition;
		float widgetWidth = closeButton.GetComponent<UIImageButton>().target.width;
		closeButton.transform.localPosition = new Vector3(closeButtonCachePosition.x + widgetWidth, closeButtonCachePosition.y, closeButtonCachePosition.z);
		closeButton.SetActive(false);
	}

	/// <summary>
	/// Reads the table through Instance rather than this; later matching entries win, and null is
	/// returned when none match.
	/// </summary>
	private VirtualIntelTool GetTargetVirtualIntel() {
		VirtualIntelTool result = null;
		ABTManagerIntel manager = (ABTManager.Instance as ABTManagerIntel);
		for (int i = 0; i < manager.virtualTools.Length; i++) {
			if (manager.virtualTools[i].toolType == targetIntelType) {
				result = manager.virtualTools[i];
			}
		}
		return result;
	}

	/// <summary>
	/// The prompt is shown before Unload destroys this manager.
	/// </summary>
	private void OnCloseButtonClick(GameObject button) {
		ABTIntelFinderController.Instance.ShowPrompt();
		ABTManager.Unload();
	}

	private void AddListeners() {
		if (closeButton == null) {
			return;
		}
		UIEventListener.Get(closeButton.gameObject).onClick += OnCloseButtonClick;
	}

	private void RemoveListeners() {
		if (closeButton == null) {
			return;
		}
		UIEventListener.Get(closeButton.gameObject).onClick -= OnCloseButtonClick;
	}

	private void ShowCloseButton() {
		closeButton.SetActive(true);
		ElletecHelper.Tween<TweenPosition>(closeButton, closeButton.transform.localPosition, closeButtonCachePosition, 0.6f, CustomAnimationCurves.Instance.easeInCurve, null, 0);
	}

	private void HideCloseButton() {
		ElletecHelper.Tween<TweenPosition>(closeButton, closeButton.transform.localPosition, closeButtonCachePosition, 0.6f, null, null, 0);
	}

	private void Cleanup() {
		RemoveListeners();
	}
}
