/// <summary>
/// States of the page-select and intel-tool menus, passed to SelectionGUIStateManager.
/// </summary>
public enum SelectorMenuStates {
	TOOL_SELECTOR_OPEN,
	TOOL_SELECTOR_CLOSED,
	PAGE_SELECTOR_OPEN,
	PAGE_SELECTOR_CLOSED,
	INTEL_FOUND
}
