using UnityEngine;
using System.Collections;

//one panel of a ComicPanelGroup: it plays the panel players (PanelManagerBase) under it and reports
//when they have all finished. A panel that holds a TwistObject also runs the antimatter mini twist.
public class ComicPanel : MonoBehaviour {

	public event System.Action OnPanelComplete;
	public static event System.Action OnAntimatterMiniTwistStarted;
	public static event System.Action OnAntimatterMiniTwistComplete;

	private System.Action panelEndCallback;
	private PanelManagerBase[] players = new PanelManagerBase[0];
	private int playersRunning;
	private bool miniTwistComplete;

	// Shows the panel and plays it; onPanelEnd is called once it has finished.
	public void StartPanel(System.Action onPanelEnd) {
		panelEndCallback = onPanelEnd;
		gameObject.SetActive(true);

		// Listened to from the start: a player may finish in its first frame.
		players = GetComponentsInChildren<PanelManagerBase>();
		playersRunning = players.Length;
		for (int i = 0; i < players.Length; i++) {
			players[i].onCompleteCallback -= OnPlayerComplete;
			players[i].onCompleteCallback += OnPlayerComplete;
		}
		StartCoroutine(PlayPanel());
	}

	// Stops playing; the panel will not report its end.
	public void StopPanel() {
		StopAllCoroutines();
		panelEndCallback = null;
		ABTToolTwist.OnTwistComplete -= HandleTwistComplete;
	}

	void OnDestroy() {
		ABTToolTwist.OnTwistComplete -= HandleTwistComplete;
	}

	private IEnumerator PlayPanel() {
		// One frame first, so everything in the panel has run Start (TBCPanel and TwistObject
		// subscribe there).
		yield return null;

		// AnimatedPanelManger starts itself in Start; the other players wait for Initialize.
		for (int i = 0; i < players.Length; i++) {
			if (players[i] != null && !(players[i] is AnimatedPanelManger)) {
				players[i].Initialize();
			}
		}
		while (playersRunning > 0) {
			yield return null;
		}

		// The twist objects of the panel register with the twist manager, which twists the
		// character out and then completes the tool's twist; the panel goes on after that.
		if (GetComponentsInChildren<TwistObject>(true).Length > 0) {
			miniTwistComplete = false;
			ABTToolTwist.OnTwistComplete += HandleTwistComplete;
			if (OnAntimatterMiniTwistStarted != null) {
				OnAntimatterMiniTwistStarted();
			}
			while (!miniTwistComplete) {
				yield return null;
			}
			if (OnAntimatterMiniTwistComplete != null) {
				OnAntimatterMiniTwistComplete();
			}
		}

		if (OnPanelComplete != null) {
			OnPanelComplete();
		}
		if (panelEndCallback != null) {
			System.Action callback = panelEndCallback;
			panelEndCallback = null;
			callback();
		}
	}

	private void OnPlayerComplete(GameObject player) {
		playersRunning--;
	}

	private void HandleTwistComplete() {
		ABTToolTwist.OnTwistComplete -= HandleTwistComplete;
		miniTwistComplete = true;
	}
}
