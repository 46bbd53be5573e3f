/*
 * Passes debug text on to the referenced SimpleOnGUIText component.
 */
using UnityEngine;

public class DebugInstructionText : MonoBehaviour {
	
	[SerializeField] private SimpleOnGUIText simpleOnGUIText;
	
	public void SetText(string text) {
		simpleOnGUIText.SetText(text);
	}
}
