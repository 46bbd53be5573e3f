/*
 * Intel tutorial with the same flow as the deflector one: it shows the instruction image for the
 * active tool type, and the step completes when a tracked position lands inside that image's box
 * collider. After that, the image is recoloured and tracking updates are no longer handled.
 */
using UnityEngine;

public class ABTTutorialIntel : ABTTutorialBase {
	public ToolInstructionObject[] instructionObject;
	public Color successColor;

	private GameObject instructionImage;
	private BoxCollider destinationArea;

	void Awake() {
		for (int i = 0; i < instructionObject.Length; i++) {
			instructionObject[i].instructionImage.SetActive(false);
		}
	}

	/// <summary>
	/// Unsubscribing on destroy keeps the static event from calling into a destroyed tutorial;
	/// removing a handler that is not attached has no effect.
	/// </summary>
	void OnDestroy() {
		ABTToolBase.OnTrackingUpdate -= HandleOnTrackingUpdate;
	}

	protected override void OnInit() {
		instructionImage = GetInstructionObject();
		instructionImage.SetActive(true);
		destinationArea = instructionImage.GetComponent<BoxCollider>();
		ABTToolBase.OnTrackingUpdate += HandleOnTrackingUpdate;
		ElletecAudioController.CreateSound("ab_move_tool", "SFX", "General/Audio/Tools/ab_move_tool", null, null, false, 1f, true);
	}

	private void HandleOnTrackingUpdate(Vector2 pos, Quaternion rot) {
		if (pos.x > destinationArea.transform.localPosition.x - destinationArea.size.x) {
			if (pos.x < destinationArea.transform.localPosition.x + destinationArea.size.x) {
				if (pos.y > destinationArea.transform.localPosition.y + destinationArea.center.y - destinationArea.size.y) {
					if (pos.y < destinationArea.transform.localPosition.y + destinationArea.center.y + destinationArea.size.y) {
						Complete();
					}
				}
			}
		}
	}

	protected override void OnComplete() {
		instructionImage.GetComponent<UISprite>().color = successColor;
		ABTToolBase.OnTrackingUpdate -= HandleOnTrackingUpdate;
	}

	/// <summary>
	/// Later matching entries override earlier ones, and no match returns null.
	/// </summary>
	private GameObject GetInstructionObject() {
		GameObject result = null;
		for (int i  = 0; i < instructionObject.Length; i++) {
			if (instructionObject[i].toolType == ABTManager.activeTool.type) {
				result = instructionObject[i].instructionImage;
			}
		}
		return result;
	}
}
