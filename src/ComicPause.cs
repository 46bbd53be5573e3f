/*
 * Keeps a manual pause flag for the comic and passes pause and resume on to layer pausing in
 * PersistentData, to the pause screen and to two events. The static Pause and Resume go through
 * the one registered instance. OnPauseButtonClick ignores a request that matches the current
 * state, so repeated calls do nothing. Operating-system pause notices raise the events only while
 * no manual pause is active.
 */
using UnityEngine;

public class ComicPause : MonoBehaviour {
	private const string instructionsScreenResourcePath	= "General/Prefabs/General/GUI/Insructions Screen Prefabs/InstructionScreenManager";

	private static ComicPause instance;
	public static ComicPause Instance {
		get {
			if(instance != null) {
				return instance;
			}
			return null;
		}
	}

	private bool isPaused;

	private void Awake() {
		instance = this;
	}
	
	private void OnDestroy() {
		if(instance == this) {
			instance = null;
		}
		if (ApplicationPaused != null) ApplicationPaused = null;
		if (ApplicationResumed != null) ApplicationResumed = null;
		PersistentData.UnPauseLayers();
	}

	public event System.Action ApplicationPaused;
	public event System.Action ApplicationResumed;

	private void OnApplicationPause(bool pauseStatus)
	{
		if (!isPaused) {
			if (pauseStatus) {
				if (ApplicationPaused != null) ApplicationPaused();
			} else {
				if (ApplicationResumed != null) ApplicationResumed();
			}
		}
	}
	
	public void OnPauseButtonClick(bool status) {
		if (status != isPaused) {
			if (isPaused) {
				isPaused = false;
				PersistentData.UnPauseLayers();
				OnApplicationPause(false);
			} else {
				// Called before isPaused is set and, when resuming, after it is cleared; otherwise
				// OnApplicationPause would skip raising the events.
				OnApplicationPause(true);
				PersistentData.PauseLayers();
				isPaused = true;
				PauseScreen.InitializeComicPause(GetComponent<ComicPauseScreen>());
			}
		}
	}
	
	/// <summary>
	/// Clears the flag and unpauses layers without raising ApplicationResumed.
	/// </summary>
	public void Reset() {
		if (isPaused) {
			isPaused = false;
			PersistentData.UnPauseLayers();
		}
	}
	
	public static void Pause() {
		if (instance != null) {
			instance.OnPauseButtonClick(true);
		}
	}
	
	public static void Resume() {
		if (instance != null) {
			instance.OnPauseButtonClick(false);
		}
	}
	
	public static void Instructions() {
		ElletecHelper.InstantiatePrefabFromResources<Transform>(instructionsScreenResourcePath, PageSequenceController.Instance.gameObject);
	}
	
	public bool IsPaused() {
		return isPaused;
	}
}
