using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//one panel of a ComicPanelGroup: it plays the panel players (PanelManagerBase) under it and its timed
//events (sounds on their layer, narration bubbles, modifiers, sub-animations), and reports when the
//players and the events it waits for have all finished. A panel that holds a TwistObject also runs
//the antimatter mini twist.
public class ComicPanel : MonoBehaviour {

	public event System.Action OnPanelComplete;
	public static event System.Action OnAntimatterMiniTwistStarted;
	public static event System.Action OnAntimatterMiniTwistComplete;

	public List<PanelAnimationEvent> animationEvents = new List<PanelAnimationEvent>();

	private System.Action panelEndCallback;
	private PanelManagerBase[] players = new PanelManagerBase[0];
	private int playersRunning;
	private int eventsRunning;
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
		eventsRunning = 0;
		for (int i = 0; i < animationEvents.Count; i++) {
			StartCoroutine(PlayEvent(animationEvents[i]));
		}
		while (playersRunning > 0 || eventsRunning > 0) {
			yield return null;
		}
		// the modifiers run until the panel ends (ModifierDurationType.UNTIL_PANEL_END)
		for (int i = 0; i < animationEvents.Count; i++) {
			if (animationEvents[i].modifier != null) {
				animationEvents[i].modifier.StopModifier();
			}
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

	// At its start time an event plays its sound on its layer, shows its narration bubble with its
	// text, starts its modifier and plays its sub-animation; one that waits for completion holds the
	// panel until its sound and its sub-animation have finished.
	private IEnumerator PlayEvent(PanelAnimationEvent panelEvent) {
		int parts = 0;
		if (panelEvent.waitForCompletion) {
			eventsRunning++;
		}
		yield return new WaitForSeconds(panelEvent.startTime);

		if (!string.IsNullOrEmpty(panelEvent.audioID)) {
			parts++;
			ElletecAudioController.CreateSound(panelEvent.audioID, panelEvent.audioLayer, panelEvent.audioID, () => parts--, transform, panelEvent.loop);
		}
		if (panelEvent.narrationObject != null) {
			panelEvent.narrationObject.bubbleText.text = Localization.Localize(panelEvent.localizationKey);
			panelEvent.narrationObject.Init();
			panelEvent.narrationObject.Intro();
		}
		if (panelEvent.modifier != null) {
			panelEvent.modifier.StartModifier();
		}
		if (panelEvent.subAnimation != null) {
			parts++;
			panelEvent.subAnimation.PlayAnimation(() => parts--);
		}

		if (panelEvent.waitForCompletion) {
			while (parts > 0 && !panelEvent.loop) {
				yield return null;
			}
			eventsRunning--;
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
