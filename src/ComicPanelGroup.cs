using UnityEngine;

//a panel group is one step of a comic page: its ComicPanels play one after another, then the reader
//moves on with the group's interaction (tap, swipe or page turn)
public class ComicPanelGroup : MonoBehaviour {

	public ProgressInteraction interactionOnComplete = ProgressInteraction.PageTurn;
	public float outroTime = 0.5f;

	// raised when the group starts its outro, so its parts can clean up
	public event System.Action PanelGroupOutro;

	private ComicPanel[] panels = new ComicPanel[0];
	private int currentPanelID;
	private System.Action groupEndCallback;
	private System.Action outroCompleteCallback;

	// Plays the panels in order and calls onGroupEnd after the last one. The panels are hidden until
	// their turn, so each one shows and starts only when the one before has finished.
	public void StartPanelGroup(System.Action onGroupEnd) {
		groupEndCallback = onGroupEnd;
		panels = GetComponentsInChildren<ComicPanel>(true);
		for (int i = 0; i < panels.Length; i++) {
			panels[i].StopPanel();
			panels[i].gameObject.SetActive(false);
		}
		currentPanelID = 0;
		PlayCurrentPanel();
	}

	private void PlayCurrentPanel() {
		if (currentPanelID < panels.Length) {
			panels[currentPanelID].StartPanel(OnPanelEnd);
		} else if (groupEndCallback != null) {
			System.Action callback = groupEndCallback;
			groupEndCallback = null;
			callback();
		}
	}

	private void OnPanelEnd() {
		currentPanelID++;
		PlayCurrentPanel();
	}

	// Stops the panels and fades the group out, then calls onOutroComplete.
	public void StartPanelOutro(System.Action onOutroComplete) {
		Cleanup();
		outroCompleteCallback = onOutroComplete;

		if (PanelGroupOutro != null) {
			PanelGroupOutro();
		}
		ElletecHelper.FadeUIPanels(gameObject, 1, 0, outroTime, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(OnOutroComplete));
	}

	private void OnOutroComplete() {
		if (outroCompleteCallback != null) {
			System.Action callback = outroCompleteCallback;
			outroCompleteCallback = null;
			callback();
		}
	}

	// Stops the panel sequence without destroying anything; the group will not report its end.
	public void Cleanup() {
		groupEndCallback = null;
		for (int i = 0; i < panels.Length; i++) {
			if (panels[i] != null) {
				panels[i].StopPanel();
			}
		}
	}
}
