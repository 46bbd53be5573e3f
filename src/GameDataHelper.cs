/*
 * Scene bootstrap component. On Awake it publishes itself as the static Instance, hands any
 * assigned UI root, cameras and tap recognizer to the shared PersistentData object, and activates
 * every object in objectsToInit. HideGUIObjects later deactivates that same list.
 */
using UnityEngine;

public class GameDataHelper : MonoBehaviour {

	public static GameDataHelper Instance;
	public UIRoot comicUIRoot;
	public Camera guiCamera;
	public Camera mainCamera;
	public TapRecognizer tapRecognizerComponent;

	// holders
	public GameObject panelContainer;
	public GameObject[] objectsToInit;
	
	private void Awake(){
		Instance = this;

		// The null checks stop an unassigned inspector field from overwriting a reference that
		// PersistentData already holds.
		if(comicUIRoot != null){
			PersistentData.Instance.comicUIRoot = comicUIRoot;
		}

		if(guiCamera != null){
			PersistentData.Instance.guiCamera = guiCamera;
		}

		if(mainCamera != null){
			PersistentData.Instance.mainCamera = mainCamera;
		}

		InitObjects();


		// init gestures
		if(tapRecognizerComponent != null){
			PersistentData.Instance.tapRecognizerComponent = tapRecognizerComponent;
		}
	}

	private void InitObjects(){
		for(int i=0; i<objectsToInit.Length; i++){
			objectsToInit[i].SetActive(true);
		}
	}

	public void HideGUIObjects(){
		
		for(int i=0; i<objectsToInit.Length; i++){
			objectsToInit[i].SetActive(false);
		}
	}
}
