/*
 * Turns a selector-menu state into page-select menu visibility: an open tool selector hides the
 * menu, a closed one shows it, and every other state changes nothing.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class SelectionGUIStateManager : MonoBehaviour
{
	public static SelectionGUIStateManager Instance;

	/// <summary>
	/// Instance points at whichever component was constructed last.
	/// </summary>
	public SelectionGUIStateManager()
	{
		SelectionGUIStateManager.Instance = this;
	}

	public static void SetPageSelectState(SelectorMenuStates menuState)
	{
		switch (menuState)
		{
		case SelectorMenuStates.TOOL_SELECTOR_OPEN:
			PageSelectGUIManager.instance.HideMenu(null);
			break;
		case SelectorMenuStates.TOOL_SELECTOR_CLOSED:
			PageSelectGUIManager.instance.ShowMenu(null);
			break;
		case SelectorMenuStates.PAGE_SELECTOR_OPEN:
		case SelectorMenuStates.PAGE_SELECTOR_CLOSED:
		case SelectorMenuStates.INTEL_FOUND:
			break;
		default:
			return;
		}
	}
}
