/*
 * Holds one static prompt reference: RegisterPrompt replaces it, UnregisterActivePrompt clears it,
 * and the hide and show calls forward to it only while it is set.
 */
using UnityEngine;

public class ComicMenuManager : MonoBehaviour {
	private static ABTPromptBase activePrompt;
	private static bool promptOpen;
	
	public static void RegisterPrompt(ABTPromptBase prompt) {
		activePrompt = prompt;
	}
	
	public static void UnregisterActivePrompt() {
		activePrompt = null;
	}
	
	public static void HideActivePrompt() {
		if(activePrompt != null) {
			activePrompt.OutroPrompt();
		}
	}
	
	public static void ShowActivePrompt() {
		if(activePrompt != null)  {		
			activePrompt.ShowPrompt();	
		}
	}
}
