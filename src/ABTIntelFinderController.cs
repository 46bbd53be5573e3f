/*
 * Offers a found-intel prompt and, when it is pressed, loads the ABT manager and calibration
 * screen that match the active intel item's builder type. After each comic panel group completes,
 * if an intel item is active, the prompt is shown and the controller waits for that intel to be
 * cleared. Clearing hides the prompt and unloads the manager. Loading chains two async prefab
 * loads, manager first and calibration second, so the manager reference exists before calibration
 * starts it. Closing calibration unloads the manager and shows the prompt again; completing it
 * only destroys the calibration screen.
 */
using UnityEngine;
using System;

/// <summary>
/// Inspector entry that links one builder type to the resource paths of its manager and calibration
/// prefabs.
/// </summary>
[Serializable]
public class IntelFinderResources {
  public ABTGadgetBuilderType type;
  public string abtManagerPath = "General/Prefabs/PowerBricks/Managers/ABT Manager Intel";
  public string calibrationPath = "General/Prefabs/PowerBricks/Calibration/ABTCalibrationIntel";
}

public class ABTIntelFinderController : MonoBehaviour {

	public static ABTIntelFinderController Instance;

	public ABTIntelFinderPrompt intelPrompt;
  public IntelFinderResources[] abtResources;

  private ABTManagerIntel intelManager;
  private ABTCalibrationBase calibration;

	void Awake() {
		Instance = this;
	}

  void Start() {
    Init();
  }

  void OnDestroy() {
    RemoveIntelEventListeners();
    ComicPage.OnPanelGroupComplete -= CheckForAvailableIntel;
  }

  public void ShowPrompt() {
    intelPrompt.ShowPrompt();
  }

  public void LoadABTManager() {
    string resPath = GetABTManagerResoursePath(AgentIntelManager.activeIntelItem.customBuilderType);
    ElletecHelper.InstantiatePrefabAsync<ABTManagerIntel>(resPath, PersistentData.panelContainer, OnABTManagerLoaded);
	}

  /// <summary>
  /// Runs when the manager prefab is ready and reads activeIntelItem again, so the active item must
  /// stay the same across both loads.
  /// </summary>
  void OnABTManagerLoaded(ABTManagerIntel obj) {
    intelManager = obj;

    string resPath = GetCalibrationScreenResoursePath(AgentIntelManager.activeIntelItem.customBuilderType);
    ElletecHelper.InstantiatePrefabAsync<ABTCalibrationBase>(resPath, PersistentData.panelContainer, OnCalibrationLoaded);
  }

  void OnCalibrationLoaded(ABTCalibrationBase obj) {
    calibration = obj;
    calibration.gameObject.SetActive(true);
    calibration.Init(new EventDelegate(OnCalibrationComplete), new EventDelegate(OnCalibrationClosed));

    intelManager.Init();
  }

  public void UnloadABTManager() {
    ABTManager.Unload();
  }

  private void OnCalibrationClosed() {
    ABTManager.Unload();
    Instance.ShowPrompt();

    // The component is destroyed first, then its GameObject; Unity defers destruction, so
    // calibration.gameObject can still be read on the next line.
    Destroy(calibration);
    Destroy(calibration.gameObject);
    calibration = null;
  }

  private void OnCalibrationComplete() {
    Destroy(calibration);
    Destroy(calibration.gameObject);
    calibration = null;
  }

  private void Init() {
    LoadIntelPrompt();
    AddIntelEventListeners();
	}

	private void LoadIntelPrompt() {
  }

	private void AddIntelEventListeners() {
    ComicPage.OnPanelGroupComplete += CheckForAvailableIntel;
	}

	private void RemoveIntelEventListeners() {
    AgentIntelManager.OnIntelCleared -= HandleOnIntelCleared;
	}

  private void CheckForAvailableIntel() {
    if (AgentIntelManager.activeIntelItem != null) {
      intelPrompt.ShowPrompt();
      AgentIntelManager.OnIntelCleared += HandleOnIntelCleared;
      intelPrompt.gameObject.SetActive(true);
    }
  }

  void HandleOnIntelCleared(AgentIntel intel) {
    intelPrompt.DisablePrompt();
    AgentIntelManager.OnIntelCleared -= HandleOnIntelCleared;

    UnloadABTManager();
    RemoveIntelEventListeners();
  }

  /// <summary>
  /// Scans every entry and keeps the path of the last one whose type matches; with no match the
  /// result stays string.Empty.
  /// </summary>
  private string GetABTManagerResoursePath(ABTGadgetBuilderType builderType) {
    string resPath = string.Empty;
    for (int i = 0; i < abtResources.Length; i++) {
      if (abtResources[i].type == builderType) {
        resPath = abtResources[i].abtManagerPath;
      }
    }
    return resPath;
  }

  private string GetCalibrationScreenResoursePath(ABTGadgetBuilderType builderType) {
    string resPath = string.Empty;
    for (int i = 0; i < abtResources.Length; i++) {
      if (abtResources[i].type == builderType) {
        resPath = abtResources[i].calibrationPath;
      }
    }
    return resPath;
  }
}
