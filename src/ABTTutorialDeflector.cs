/*
 * Deflector tutorial that shows the instruction image for the active tool's type and completes
 * when a tracked tool position falls inside that image's box collider. It subscribes to the static
 * tracking update on init and unsubscribes on completion or destruction, so Complete fires once
 * per Init.
 */
using System;
using UnityEngine;

[Serializable]
public class ToolInstructionObject {
	public GameObject instructionImage;
	public ABTType toolType;
}
	
public class ABTTutorialDeflector : ABTTutorialBase {
	public ToolInstructionObject[] instructionObject;
	public Color successColor;

	private GameObject instructionImage;
	private BoxCollider destinationArea;

	void Awake() {
		for (int i = 0; i < instructionObject.Length; i++) {
			instructionObject[i].instructionImage.SetActive(false);
		}
	}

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
		// Accepts positions strictly within size on each side of the collider's local position,
		// with y offset by center.y. For example, position (100, 50) with size (40, 30) and
		// center.y 10 accepts x from 60 to 140 and y from 30 to 90.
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
