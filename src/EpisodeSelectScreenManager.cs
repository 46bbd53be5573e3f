/*
 * Drives the episode select screen. It keeps the selected episode index, moves it through swipe
 * calls on the center view, and polls the native downloader every frame to pick which single
 * download dialog to show for that episode. Init wires the dialog buttons to StartDownload and the
 * native download calls, starts the header, footer and center view, and slides the screen in.
 * StartDownload needs a local-network connection and enough free space; otherwise it shows an
 * error dialog and returns false. While an error dialog is active, Update leaves the dialogs as
 * they are until that dialog's continue button hides it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EpisodeSelectScreenManager : MenuHandlerBaseClass {
	
	/// <summary>
	/// Set in Start and cleared in OnDestroy, so it is null while no such screen exists.
	/// </summary>
	public static EpisodeSelectScreenManager instance = null;
	
    /// <summary>
    /// Seconds the swipe lock stays on after a page change before ReactivatePageSwipeDelayed
    /// releases it.
    /// </summary>
    private const float	swipeReactivationTime = 0.5f;
	
	public EpisodeSelectHeader				header;
	public EpisodeSelectFooter				footer;
	public EpisodeSelectCenterView			centerScreen;
	
	public EpisodeSelectDownloadWelcome 	downloadWelcome;
	public EpisodeSelectDownloadStart 		downloadStart;
	public EpisodeSelectDownloadQueue 		downloadQueue;
	public EpisodeSelectDownloadProgress 	downloadProgress;
	public EpisodeSelectDownloadInstall 	downloadInstall;
	public EpisodeSelectDownloadUpdate 		downloadUpdate;
	public EpisodeSelectDownloadWifiError 	downloadWifiError;
	public EpisodeSelectDownloadStorageError downloadStorageError;
	
	public string 							gameTitleAudio;
	public string[]							episodeTitleAudioClipResourcePath;
	public string							TabletPopupResourcePath;
	
	public static bool						gameTitlePlayed = false;
	
	[HideInInspector]
	public int								activeEpisodeIndexID	= 0;
	
	/// <summary>
	/// True during the swipe lock; Update hides every dialog while it is set.
	/// </summary>
	private bool							animating				= false;
	/// <summary>
	/// Kept between -1 and 1; a swipe in one direction blocks the other direction until
	/// ResetEpisodeSwipeDirection sets it back to 0.
	/// </summary>
	private int								episodeSwipeDirection	= 0;
	/// <summary>
	/// Keeps the reminder from being scheduled on every frame that the welcome dialog shows.
	/// </summary>
	private bool							notificationScheduled	= false;
	
	private void Start() {
		instance = gameObject.GetComponent<EpisodeSelectScreenManager>();
		Init();
		ElletecAudioController.StopLayer("MUSICBED");
	}
	
	private void OnDestroy() {
		// Clears the static reference so callers see null once this screen is destroyed.
		instance = null;
		PersistentData.Instance.CleanUpMemory();
	}
	
	private void Update() {
		// While a page change animates, all dialogs and the footer overlay are hidden and no
		// download status is polled.
		if (animating) {
			ShowDownloadDialog(null);
			return;
		}
		header.SwapActivePortrait(activeEpisodeIndexID);
		// stop if error dialogs are showing
		if (downloadWifiError.gameObject.activeSelf || downloadStorageError.gameObject.activeSelf) {
			return;
		}
		// A null id means index 0 or an out-of-range index; then only the one-time welcome dialog
		// can appear.
		string episodeId = GetAssetBundleEpisodeId();
		// stop if Episode 1 or header
		if (string.IsNullOrEmpty(episodeId)) {
			// is this the first time the user visits this screen?
			if (!PersistentData.EpisodeDownloadWelcomeShown) {
				// show the download welcome dialog for the first time
				ShowDownloadDialog(downloadWelcome);
				// schedule the notification
				if (!notificationScheduled) {
					notificationScheduled = true;
					ScheduleNotification();
				}
			}
			return;
		}
		// stop if there is no download URL for this episode
		string url = AssetBundleManager.GetUrlForEpisodeId(episodeId);
		if (string.IsNullOrEmpty(url)) {
			return;
		}
		string urlForUpdate = AssetBundleManager.GetUpdateUrlForEpisodeId(episodeId);
		// Any non-null update URL, even an empty one, takes priority over the normal download
		// status.
		if (urlForUpdate != null) {
			// show the update dialog since this episode has an Update download URL
			ShowDownloadDialog(downloadUpdate);
			return;
		}
		// The status is read from the native downloader on every frame, so the dialogs follow
		// download progress without callbacks; a status outside these cases leaves the current
		// dialog as it is.
		switch (Trigger.Download.NativeDownload.GetStatus(url)) {
		case Trigger.Download.NativeDownload.Status.STATUS_NEVER_DOWNLOADED:
			// show the start download dialog since this URL has never been downloaded
			ShowDownloadDialog(downloadStart);
			// Sets the name key for the selected episode on each frame that the start dialog
			// shows.
			downloadStart.SetEpisodeNameKey(GetEpisodeNameKey(episodeId));
			break;
		case Trigger.Download.NativeDownload.Status.STATUS_QUEUED_BY_OS:
			// show the download queued dialog since this URL is queued by the OS
			ShowDownloadDialog(downloadQueue);
			downloadQueue.progressBar.SetProgress(Trigger.Download.NativeDownload.GetProgress(url));
			break;
		case Trigger.Download.NativeDownload.Status.STATUS_IN_PROGRESS:
			// show the download in progress dialog since this URL is currently downloading
			ShowDownloadDialog(downloadProgress);
			downloadProgress.progressBar.SetProgress(Trigger.Download.NativeDownload.GetProgress(url));
			break;
		case Trigger.Download.NativeDownload.Status.STATUS_DOWNLOADED:
			// attempt to install since the download finished
			Trigger.Download.NativeDownload.StartInstall(url);
			ShowDownloadDialog(downloadInstall);
			downloadInstall.progressBar.SetProgress(Trigger.Download.NativeDownload.GetProgress(url));
			break;
		case Trigger.Download.NativeDownload.Status.STATUS_INSTALLING:
			// show the install in progress dialog since this URL is currently installing
			ShowDownloadDialog(downloadInstall);
			downloadInstall.progressBar.SetProgress(Trigger.Download.NativeDownload.GetProgress(url));
			break;
		case Trigger.Download.NativeDownload.Status.STATUS_INSTALLED:
			// do nothing since this is installed
			ShowDownloadDialog(null);
			break;
		}
	}
	
	/** Public Methods **/
	public void TurnOnScreen() {
		centerScreen.FadeInScreen();
		footer.SlideUp();
		header.SlideDown();
	}

	public override void OutroMenu(EventDelegate callback) {
		centerScreen.FadeOutScreen(callback);
		footer.SlideDown();
		header.SlideUp();
	}

	public void AdvanceToNextPage() {
		// Forward moves are allowed from a neutral or forward state; e.g. after one forward swipe
		// the direction is 1, further forward swipes still work, but AdvanceToPreviousPage refuses
		// until a reset.
		if (!animating && episodeSwipeDirection >= 0) {
			animating						= true;
			activeEpisodeIndexID 			= centerScreen.AdvanceToNextPage();
			footer.SwapTextLabels(activeEpisodeIndexID);
			// Started by name, so this string must match the coroutine method's name.
			StartCoroutine("ReactivatePageSwipeDelayed");

			if (episodeSwipeDirection != 1) {
				++episodeSwipeDirection;
			}
		}
	}
	
	public void AdvanceToPreviousPage() {
		if (!animating && episodeSwipeDirection <= 0) {
			animating						= true;
			activeEpisodeIndexID 			= centerScreen.AdvanceToPreviousPage();
			footer.SwapTextLabels(activeEpisodeIndexID);
			StartCoroutine("ReactivatePageSwipeDelayed");

			if (episodeSwipeDirection != -1) {
				--episodeSwipeDirection;
			}		
		}
	}
	
	public void PlayEpisodeTitleClip(){
		// An empty entry means no title clip for that episode; the index must be within the bounds
		// of the path array.
		if (episodeTitleAudioClipResourcePath[activeEpisodeIndexID] != string.Empty)
		{
			ElletecAudioController.StopLayer(Enums.SoundLayers.VO.ToString());
			ElletecAudioController.CreateSound("gameTitleVO", Enums.SoundLayers.VO.ToString(), episodeTitleAudioClipResourcePath[activeEpisodeIndexID]);
		}
	}
	
	public void ResetEpisodeSwipeDirection() {
		episodeSwipeDirection = 0;
	}
	
	/** Private Methods **/
	private void Init() {
		// A stored lastEpisodePlayed of 3 gives index 2, which GetAssetBundleEpisodeId maps to
		// episode3.
		activeEpisodeIndexID	= GameDataManager.Instance.lastEpisodePlayed - 1;
		
		// hookup delegates to download dialogs
		downloadWelcome.onOkayClick += () => {
			// close dialog
			ShowDownloadDialog(null);
			// never show welcome dialog again
			PersistentData.EpisodeDownloadWelcomeShown = true;
			// start downloading all episodes
			string[] episodeIds = { "episode2", "episode3", "episode4",
				"episode5", "episode6", "episode7",
				"episode8" };
			// Queues every downloadable episode not yet fetched, and stops at the first
			// StartDownload failure because that call has already shown an error dialog.
			foreach (string episodeId in episodeIds) {
				string url = AssetBundleManager.GetUrlForEpisodeId(episodeId);
				if (!string.IsNullOrEmpty(url) && Trigger.Download.NativeDownload.GetStatus(url) == Trigger.Download.NativeDownload.Status.STATUS_NEVER_DOWNLOADED) {
					if (!StartDownload(episodeId)) {
						break;
					}
				}
			}};
		downloadWelcome.onCancelClick += () => {
			// close dialog
			ShowDownloadDialog(null);
			// never show welcome dialog again
			PersistentData.EpisodeDownloadWelcomeShown = true;
		};
		
		downloadStart.onEpisodeClick += () => {
			string episodeId = GetAssetBundleEpisodeId();
			// start downloading this episode
			StartDownload(episodeId);
		};
		
		// Starts the selected episode first and queues the others only if that succeeds; the
		// selected id is skipped in the loop.
		downloadStart.onAllEpisodesClick += () => {
			string episodeId = GetAssetBundleEpisodeId();
			// start downloading this episode
			if (StartDownload(episodeId)) {
				// start downloading all other episodes
				string[] episodeIds = { "episode2", "episode3", "episode4",
					"episode5", "episode6", "episode7",
					"episode8" };
				foreach (string episodeIdInner in episodeIds) {
					if (!episodeIdInner.Equals(episodeId)) {
						string url = AssetBundleManager.GetUrlForEpisodeId(episodeIdInner);
						if (!string.IsNullOrEmpty(url) && Trigger.Download.NativeDownload.GetStatus(url) == Trigger.Download.NativeDownload.Status.STATUS_NEVER_DOWNLOADED) {
							if (!StartDownload(episodeIdInner)) {
								break;
							}
						}
					}
				}
			}
		};
		
		downloadQueue.onCancelClick += () => {
			string episodeId = GetAssetBundleEpisodeId();
			string url = AssetBundleManager.GetUrlForEpisodeId(episodeId);
			// cancel the download
			Trigger.Download.NativeDownload.CancelDownload(url);
		};
		
		// Resets the whole native download session rather than cancelling only the selected URL.
		downloadProgress.onCancelClick += () => {
			// reset the download session
			Trigger.Download.NativeDownload.ResetSession();
		};
		
		// Deletes the existing download before requesting the new one, using the normal episode
		// URL rather than the update URL.
		downloadUpdate.onUpdateClick += () => {
			string episodeId = GetAssetBundleEpisodeId();
			string url = AssetBundleManager.GetUrlForEpisodeId(episodeId);
			// delete downloaded apk
			Trigger.Download.NativeDownload.DeleteDownload(url);
			// start updated download
			StartDownload(episodeId);
		};
		
		// Once the error dialog is hidden, Update picks dialogs again on the next frame.
		downloadWifiError.onContinueClick += () => {
			// hide the wifi error dialog
			downloadWifiError.gameObject.SetActive(false);
		};
		
		downloadStorageError.onContinueClick += () => {
			// hide the storage error dialog
			downloadStorageError.gameObject.SetActive(false);
		};

		centerScreen.Init();
		footer.Init(activeEpisodeIndexID);
		header.Init();

		TurnOnScreen();
		
		// Show Tablet Only Screen if we are not on tablet.
		if (!PersistentData.IsTablet() && PlayerPrefs.GetInt("TabletOnly") != 1)
		{
			// Shown once on non-tablet devices; the TabletOnly preference flag keeps it from
			// appearing again.
			ElletecHelper.InstantiatePrefabFromResources<Transform>(TabletPopupResourcePath, gameObject);
			PlayerPrefs.SetInt("TabletOnly",1);
		}
	}

	private IEnumerator PlayGameTitleClip() {
		// Waits half a second before playing the title clip, then sets the static flag shared by
		// all instances.
		yield return new WaitForSeconds(0.5f);
		ElletecAudioController.CreateSound("gameTitleVO", Enums.SoundLayers.VO.ToString(), gameTitleAudio);
		gameTitlePlayed = true;
	}
	
	private IEnumerator ReactivatePageSwipeDelayed()
    {
        // Releases the swipe lock set by AdvanceToNextPage and AdvanceToPreviousPage.
        yield return new WaitForSeconds(swipeReactivationTime);
		animating = false;
    }
	
	// download methods
	private bool StartDownload(string episodeId) {
		string url = AssetBundleManager.GetUrlForEpisodeId(episodeId);

		// Only a local-network connection passes here; a mobile-data connection takes the wifi
		// error path.
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
			// we have a wifi connection; check available space to house the file
			if (Trigger.Download.NativeDownload.IsSpaceAvailable(262144000)) {
				// phase 2 should only be ~200MB without extraction, allow 250MB with extraction
				// start the download
				string description = Localization.Localize(GetEpisodeDescKey(episodeId));
				// The episode number replaces PLACEHOLDER1 in the localized title; e.g. episode5
				// gives 5.
				string title = Localization.Localize("local_download").Replace("PLACEHOLDER1", GetEpisodeNumber(episodeId).ToString());
				Trigger.Download.NativeDownload.StartDownload(url, description, title);
				ElletecFlurryManager.logEvent("Download_Ep" + episodeId);
				return true;
			} else {
				// not enough space available, show error dialog
				ShowDownloadDialog(downloadStorageError);
				return false;
			}
		} else {
			// no wifi connection, show error dialog
			ShowDownloadDialog(downloadWifiError);
			return false;
		}
	}
	
	private void ShowDownloadDialog(MonoBehaviour dialog)
	{
		// Activates at most one dialog, the one equal to the argument; null hides all of them.
		downloadWelcome.gameObject.SetActive(dialog == downloadWelcome);
		downloadStart.gameObject.SetActive(dialog == downloadStart);
		downloadQueue.gameObject.SetActive(dialog == downloadQueue);
		downloadProgress.gameObject.SetActive(dialog == downloadProgress);
		downloadInstall.gameObject.SetActive(dialog == downloadInstall);
		downloadUpdate.gameObject.SetActive(dialog == downloadUpdate);
		downloadWifiError.gameObject.SetActive(dialog == downloadWifiError);
		downloadStorageError.gameObject.SetActive(dialog == downloadStorageError);
		// The footer overlay is visible whenever a non-null dialog argument is given.
		footer.notDownloadedOverlay.SetActive(dialog != null);
	}
	
	private string GetAssetBundleEpisodeId() {
		// Maps index 1 to 7 onto episode2 to episode8; 0 and any other value return null.
		switch (activeEpisodeIndexID) {
			case 1: return "episode2";
			case 2: return "episode3";
			case 3: return "episode4";
			case 4: return "episode5";
			case 5: return "episode6";
			case 6: return "episode7";
			case 7: return "episode8";
			default: return null;
		}
	}
	
	private int GetEpisodeNumber(string episodeId) {
		// Returns 0 for an unknown id, and that 0 would then go into the download title.
		switch (episodeId) {
			case "episode2": return 2;
			case "episode3": return 3;
			case "episode4": return 4;
			case "episode5": return 5;
			case "episode6": return 6;
			case "episode7": return 7;
			case "episode8": return 8;
			default: return 0;
		}
	}
	
	private string GetEpisodeNameKey(string episodeId) {
		switch (episodeId) {
			case "episode2": return "ep_downlaod_2";
			case "episode3": return "ep_download_3";
			case "episode4": return "ep_download_4";
			case "episode5": return "ep_download_5";
			case "episode6": return "ep_download_6";
			case "episode7": return "ep_download_7";
			case "episode8": return "ep_download_8";
			default: return null;
		}
	}
	
	private string GetEpisodeDescKey(string episodeId) {
		// Unknown ids and episode6 to episode8 fall back to the profile_screen_ep_title_1 key.
		switch (episodeId) {
			case "episode2": return "profile_screen_ep_title_2";
			case "episode3": return "profile_screen_ep_title_3";
			case "episode4": return "profile_screen_ep_title_4";
			case "episode5": return "profile_screen_ep_title_5";
			case "episode6": return "profile_screen_ep_title_1";
			case "episode7": return "profile_screen_ep_title_1";
			case "episode8": return "profile_screen_ep_title_1";
			default: return "profile_screen_ep_title_1";
		}
	}
	
	private void ScheduleNotification() {
		string description = Localization.Localize("local_phase2");
		System.DateTime desiredDateTime = new System.DateTime(2015, 6, 1, 12, 0, 0, System.DateTimeKind.Local).ToUniversalTime();
		System.DateTime epochDateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		// Converts a fixed local time to UTC and then to seconds since the Unix epoch, which is
		// passed to the native reminder.
		double timestamp = (desiredDateTime - epochDateTime).TotalSeconds;
		Trigger.Reminder.NativeReminder.ScheduleNotification(description, timestamp);
	}
}
