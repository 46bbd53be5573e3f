/// <summary>
/// Kind of a comic page; the page sequence picks the page transition by it. Stored in the page-sequence
/// data, so new values go at the end. GAMEPLAY marks the pages of a sequence that can hold intel.
/// </summary>
public enum PageType {
	PANEL,
	DIALOGUE,
	MINI_GAME,
	ONE_EIGHTY,
	GAMEPLAY
}
