/// <summary>
/// What the reader does to move on from a finished panel group. The swipe values carry the names of
/// FingerGestures.SwipeDirection, because ComicPage compares the two by name.
/// </summary>
public enum ProgressInteraction {
	PageTurn,
	Tap,
	Left,
	Right,
	Up,
	Down
}
