/*
 * Scene debug switchboard. Awake stores the single static reference and finds the FPS view, the
 * instruction text and an object named DebugVersion. Start shows or hides each one by its flag and
 * can create a star-rating object beside this one. OnDestroy clears the static reference, so Ref
 * is null afterwards.
 */
using UnityEngine;

public class DebugManager : MonoBehaviour {
	
	[SerializeField] public bool manualInitialize 	= true;
	[SerializeField] public bool displayFPS			= true;
	[SerializeField] public bool displayText		= true;
	[SerializeField] public bool displayVersion		= true;
	[SerializeField] public bool createStarRatingsObject	= true;
	
	private static DebugManager instance;
	
	private FrameRateView fpsView;
	private DebugInstructionText debugText;
	
	private GameObject version;
	
	public static DebugManager Ref {
		get { return instance; }
	}
	
	public  bool ManualInitialize {
		get { return manualInitialize; }
	}
	
	#region Unity Messages
	
	private void Awake() {
		instance 	= this;
		
		fpsView 	= GetComponentInChildren<FrameRateView>();
		debugText 	= GetComponentInChildren<DebugInstructionText>();
		// Found by name in the scene; Start throws if no object called DebugVersion exists.
		version		= GameObject.Find("DebugVersion");
	}
	
	private void Start() {
		
		fpsView.gameObject.SetActive(displayFPS);
		debugText.gameObject.SetActive(displayText);
		version.SetActive(displayVersion);
		
		if(createStarRatingsObject) {
			GameObject go = new GameObject("_StarRating");
			go.AddComponent<StarRating>();
			// Parented to this object's parent, so the star-rating object sits as a sibling.
			go.transform.parent = transform.parent;
		}
	}
	
	private void OnDestroy() {
		instance 	= null;
		
		fpsView 	= null;
		debugText	= null;
		version 	= null;
	}
	
	#endregion
	
	public void SetText(string text) {
		// Ignored when debugText was not found or has already been cleared in OnDestroy.
		if(debugText != null) {
			debugText.SetText(text);
		}
	}
}
