/*
 * Loads a calibration prefab asynchronously as a hidden child of this object when the component
 * starts, then shows and initialises it on request through StartCalibration. The calibration
 * reports back through one of two delegates: completion runs the stored caller callback, while
 * closing unloads the ABT manager. Both paths destroy the calibration instance and clear the
 * reference.
 */
using System;
using UnityEngine;

public class ABTDeflectorController : MonoBehaviour {

	public static ABTDeflectorController Instance;

	public Action<Boolean> completeCallback;
	public string calibrationResource = "General/Prefabs/PowerBricks/Calibration/ABTCalibrationDeflector";

	private ABTCalibrationBase calibration;
	private Action calibrationCallback;

	void Awake() {
		Instance = this;
	}

	void Start() {
		Init();
	}

	void OnDestroy() {
		Instance = null;
		UnloadABTManager();
		RemoveEventListeners();
	}

	private void LoadCalibration() {
		ElletecHelper.InstantiatePrefabAsync<ABTCalibrationBase>(calibrationResource, gameObject, OnCalibrationLoaded);
	}

	private void OnCalibrationLoaded(ABTCalibrationBase obj) {
		calibration = obj;
		calibration.gameObject.SetActive(false);
	}

	/// <summary>
	/// Requires the async load to have finished, since calibration is null until
	/// OnCalibrationLoaded runs and is null again after either delegate destroys it.
	/// </summary>
	public void StartCalibration(Action callback) {
		calibrationCallback = callback;
		calibration.gameObject.SetActive(true);
		calibration.Init(new EventDelegate(OnCalibrationComplete), new EventDelegate(OnCalibrationClosed));
	}

	public void UnloadABTManager() {
	}
		
	private void OnCalibrationClosed() {
		ABTManager.Unload();
		Destroy(calibration.gameObject);
		calibration = null;
	}

	private void OnCalibrationComplete() {
		calibrationCallback();
		Destroy(calibration.gameObject);
		calibration = null;
	}
		
	private void Init() {
		AddEventListeners();
		LoadCalibration();
	}

	private void AddEventListeners() {
	}

	private void RemoveEventListeners() {
	}
}
