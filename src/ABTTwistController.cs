/*
 * Runs the hidden-group twist flow. When ComicPage announces an available hidden group, it listens
 * for skip and start and shows the prompt. Pressing the prompt loads the twist ABT manager and
 * then the calibration screen, each asynchronously and in that order. Finishing calibration
 * initialises the manager, while closing it unloads the manager and offers the prompt again. The
 * manager's completion callback hides the prompt, shows the page menu and unloads.
 */
using UnityEngine;

/// <summary>
/// Controls the ABT twists.
/// Receives a completion callback from the ABT manager.
/// Started by the <c>ComicPage</c> class.
/// </summary>
public class ABTTwistController : MonoBehaviour {

	public static ABTTwistController Instance;

	public ABTTwistPrompt prompt;

  public int TwistPage = 0;

  private const string TWIST_CALIBRATION_RESOURCE = "General/Prefabs/PowerBricks/Calibration/ABTCalibrationTwist";
  private const string TWIST_MANAGER_RESOURCE_URL = "General/Prefabs/PowerBricks/Managers/ABT Manager Twist";

  private ABTManagerTwist abtManager;
  private ABTCalibrationBase calibration;

	void Awake() {
		Instance = this;
	}

  void Start() {
    Init();
  }

  void OnDestroy() {
    RemoveEventListeners();
    ComicPage.HiddenGroupAvailable -= OnHiddenGroupAvailable;
  }

  public void ShowPrompt() {
    prompt.ShowPrompt();
  }

  public void LoadABTManager() {
    prompt.ResetPrompt();
    ElletecHelper.InstantiatePrefabAsync<ABTManagerTwist>(TWIST_MANAGER_RESOURCE_URL, PersistentData.panelContainer, OnABTManagerLoaded);
  }

  private void OnABTManagerLoaded(ABTManagerTwist obj) {
    abtManager = obj;
    // Wires the manager's completion back to OnHiddenGroupComplete.
    abtManager.completeCallback = new EventDelegate(OnHiddenGroupComplete);

    ElletecHelper.InstantiatePrefabAsync<ABTCalibrationBase>(TWIST_CALIBRATION_RESOURCE, PersistentData.panelContainer, OnCalibrationLoaded);
  }

  private void OnCalibrationLoaded(ABTCalibrationBase obj) {
    calibration = obj;
    calibration.gameObject.SetActive(true);
    calibration.Init(new EventDelegate(OnCalibrationComplete), new EventDelegate(OnCalibrationClosed));

    // The manager begins input tracking while the calibration screen is up; its full Init waits
    // for calibration to complete.
    abtManager.TrackFirstTimeInput();
  }

  public void UnloadABTManager() {
    ABTManager.Unload();
  }

  private void Init() {
    AddEventListeners();
  }

  private void OnCalibrationClosed() {
    ABTManager.Unload();
    Instance.ShowPrompt();

    // Component first, then its GameObject; Unity defers destruction, so calibration.gameObject is
    // still valid here.
    Destroy(calibration);
    Destroy(calibration.gameObject);
    calibration = null;
  }

  private void OnCalibrationComplete() {
    abtManager.Init();

    Destroy(calibration);
    Destroy(calibration.gameObject);
    calibration = null;
  }

	private void AddEventListeners() {
    ComicPage.HiddenGroupAvailable += OnHiddenGroupAvailable;
	}

	private void RemoveEventListeners() {
		ComicPage.HiddenGroupSkipped -= OnHiddenGroupSkipped;
		ComicPage.HiddenGroupStarted -= OnHiddenGroupStarted;
	}

  private void OnHiddenGroupAvailable() {
    // Skip and start handlers are attached only once a hidden group is available, and
    // RemoveEventListeners detaches them.
    ComicPage.HiddenGroupSkipped += OnHiddenGroupSkipped;
    ComicPage.HiddenGroupStarted += OnHiddenGroupStarted;

    prompt.gameObject.SetActive(true);
    prompt.ShowPrompt();
  }

  private void OnHiddenGroupStarted() {
  }

  private void OnHiddenGroupSkipped() {
    // The prompt plays its outro and is disabled only when the outro callback fires.
    prompt.OutroPrompt(new EventDelegate(OnPromptOutroComplete));
    RemoveEventListeners();
  }

  private void OnPromptOutroComplete() {
    prompt.DisablePrompt();
  }

  private void OnHiddenGroupComplete() {
    prompt.DisablePrompt();
    PageSelectGUIManager.instance.ShowMenu();
    UnloadABTManager();
    RemoveEventListeners();
  }
}
