/*
 * Pause screen for the comic that starts disabled with its bottom panel moved down, and turns the
 * quit button into loading the instructions screen behind a section preloader.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComicPauseScreen : PauseScreen {

	protected virtual void Awake() {
	}
	
	// Use this for initialization
	protected virtual void Start () {
		enabled = false;
		bottomPanel.transform.localPosition = Vector3.down * 150.0f;
	}
	
	public void RemovePanels() {
		RemovePanelsFromView();
	}
	
	/// <summary>
	/// Empty override, so panels are never deleted here.
	/// </summary>
	protected override void DeletePanel() {
	}
	
	/** Menu buttons overrides **/
	
	protected override void OnQuitButtonClick(GameObject clickedObject) {
		Preloader.ShowSectionPreloading(new EventDelegate(LoadComicInstructions));
	}

	/// <summary>
	/// Lowers background loading priority while the instructions prefab is created, then marks
	/// preloading complete and raises priority again.
	/// </summary>
	private void LoadComicInstructions() {
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		ComicPause.Instructions();
		Preloader.SectionPreloadingComplete();
		Application.backgroundLoadingPriority = ThreadPriority.High;
	}

	protected override void OnRestartButtonClick(GameObject clickedObject) {
		Preloader.ShowSectionPreloading("Main Menu");
		Dictionary<string, string> trackParams = new Dictionary<string, string>();
		trackParams["Page"] = PersistentData.currentComicEpisodePage.ToString();
	}

	protected override void OnResumeButtonClick(GameObject clickedObject) {
	}
}
