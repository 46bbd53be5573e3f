/*
 * Plays a comic page as a sequence of panel groups, each instantiated from a Resources prefab
 * named in panelGroupObjects, and then hands control back through a page-turn slider. Two slots in
 * activePanelGroups hold the running group and the next group, which is preloaded but inactive.
 * When a group ends, swipe and tap listeners are attached, and a gesture that matches the group's
 * interactionOnComplete plays its outro, destroys it, moves the preloaded group into the current
 * slot and preloads the one after. A hidden group can be offered after the first group, and a
 * twist sequence swaps it in. InitPanelGroups, and LoadNextPanelGroup if more than one group
 * exists, must run before StartPage, which reads the current slot.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

//comic page windows are made up of multiple ComicPanel objects
public class ComicPage : MonoBehaviour {

	public        PageType                  pageType;
	[HideInInspector]
	public        string                    comicResourcePath;
	/// <summary>
	/// Raised at the start of every advance, before the swipe and tap listeners are removed.
	/// </summary>
	public static event System.Action       OnPanelAdvance;
	/// <summary>
	/// Raised at the end of every OnPanelGroupEnd, whether or not the group was the last one.
	/// </summary>
	public static event PanelGroupComplete  OnPanelGroupComplete;
	[HideInInspector]
	public int pageID = -1;
	[HideInInspector]
	public List<string> panelGroupsInSequence = new List<string> ();
	[HideInInspector]
	public List<PanelGroupObject> panelGroupObjects = new List<PanelGroupObject>();
	public int gestureLayer = 9;

	// Hidden Panels
	[HideInInspector]
	public List<PanelGroupObject> hiddenPanelGroupObjects = new List<PanelGroupObject>();

	// page background intro effect
	public PageBackgroundIntroEffect background;
	/// <summary>
	/// When set, StartPage does not start the first group itself. The group is started from the
	/// intro's completion callback, which StartPage requests only when the background is a
	/// PanBackgroundIntroEffect.
	/// </summary>
	public bool waitForPageEffect;

	// Audio
	const  string                              onTapSoundPath    = "General/Audio/PageInteraction/lego_agents_tap";
	const  string                              onSwipeSoundPath  = "General/Audio/PageInteraction/lego_agents_swipe_small";
	const  string                              instructionScreenPath = "General/Prefabs/General/GUI/Insructions Screen Prefabs/Instructions Page Select/InstructionsPageSelect";
	const  string                              ambientTrackIDBase = "ambientTrack";
	const  float                               ambientTrackTargetVolume = 0.5f;
	const  float                               ambientTrackFadeInSpeed  = 1.0f;
	/// <summary>
	/// An empty path means SetAmbientTrack creates no ambient sound and leaves ambientTrackID null.
	/// </summary>
	public string                              ambientTrackFilePath;

	// Clipping
	[HideInInspector]
	public UIPanel[]          additionalClipPanels;

	// protected data fields:
	protected ComicPanelGroup[]          activePanelGroups = new ComicPanelGroup[2];
	/// <summary>
	/// Objects the page creates for itself (the page-turn slider); Cleanup destroys them and starts
	/// a new list.
	/// </summary>
	protected List<GameObject>           activeGarbageObjects = new List<GameObject>();
	/// <summary>
	/// Index of the group in the CURRENT slot. Cleanup resets it to 0, and so does the last group
	/// ending with PageTurn.
	/// </summary>
	private         int                       currentPanelGroupID;
	private         string                    ambientTrackID;
	protected OnGestureSuccess           gestureSuccessCallback;
	private UIPanel pageContainer;

	// Hidden Panels
	private ComicPanelGroup   hiddenGroup;
	/// <summary>
	/// Set by StartPage and cleared by DisableInteractions; it only gates the HiddenGroupAvailable
	/// event, not the loading of the hidden group.
	/// </summary>
	private bool              canCheckForHiddenGroup;
	/// <summary>
	/// True while a hidden group is on offer; a normal advance in that state is reported as a skip.
	/// </summary>
	private bool              hiddenPanelAvailable;
	/// <summary>
	/// The first group, kept when the hidden group is offered so ResetToInit can put it back in the
	/// CURRENT slot.
	/// </summary>
	private ComicPanelGroup   cacheGroup;
	[HideInInspector]
	public bool               hiddenPanels;
	// to use Gyroscope parallaxer
	private 	GyroParallax		parallaxComponent;
	// Delegates
	public delegate void OnGestureSuccess();
	public delegate void PanelGroupComplete();

	// indices into activePanelGroups
	protected const int NEXT = 1;
	/// <summary>
	/// Slot indices for activePanelGroups: 0 holds the running group, 1 the preloaded next group.
	/// </summary>
	protected const int CURRENT = 0;

	//to choose current panel type
	enum ListPosition {
		NEXT = 0,
		CURRENT = 1
	};

	[HideInInspector]
	public UITexture backgroundTexture;

	/// <summary>
	/// Available fires when the hidden group is offered, Started when it replaces the current
	/// group, Complete when its panels end, Skipped when the player advances normally instead.
	/// </summary>
	public static event System.Action HiddenGroupAvailable;
	public static event System.Action HiddenGroupStarted;
	public static event System.Action HiddenGroupComplete;
	public static event System.Action HiddenGroupSkipped;

	// Use this for initialization
	// cache defined page components
	virtual protected void Awake() {
		// Needs a UIPanel on this object and a non-null additionalClipPanels array.
		SetPageClipping();
	}
	void Start () { }



	virtual protected void OnDestroy(){
		// The listeners are static events, so removing them keeps them from calling into a
		// destroyed page.
		RemovePanelAdvanceListeners();
	}

	// initialize 
	public virtual void Init () {
	}
	public virtual void InitPanelGroups () {
		// load initial panel groups
		LoadInitialPanelGroups();
	}
	private void LoadInitialPanelGroups(){
		// Only the group at currentPanelGroupID (0 on a fresh page) goes into CURRENT here; the
		// NEXT slot is filled by LoadNextPanelGroup.
		if (panelGroupObjects.Count > 0) {	
			ComicPanelGroup group = LoadPanelGroup(currentPanelGroupID);
			activePanelGroups[CURRENT] = group;
		} 
	}
	
	// we will try to load panel in start page - during hunting scene
	public virtual void LoadNextPanelGroup() {
		// With 3 groups and id 0, group 1 is preloaded into NEXT; with a single group, NEXT stays
		// empty.
		if (currentPanelGroupID+1 < panelGroupObjects.Count) {
			ComicPanelGroup group = activePanelGroups[NEXT] = LoadPanelGroup(currentPanelGroupID + 1);
			activePanelGroups [NEXT] = group;
		}
	}
	
	// Use sound
	public virtual void SetAmbientTrack() {
		if (ambientTrackFilePath != string.Empty) {
			ambientTrackID = ambientTrackIDBase + PageSequenceController.Instance.currentPageID;
			// Starting volume is SfxVolume minus 0.5, clamped at zero: 0.8 gives 0.3, while 0.4
			// gives 0.
			float volume = PersistentData.SfxVolume - ambientTrackTargetVolume;
			volume = volume > 0 ? volume : 0;
			string fileName = ElletecHelper.RemoveParentFolders (ambientTrackFilePath);

	     		// The episode asset bundle is tried first; if it yields no clip, the sound is
	     		// created from the bare file name instead.
	     		AudioClip clip = ResolveAudio(ambientTrackFilePath);
			if (clip != null) {
				ElletecAudioController.CreateSound (ambientTrackID, Enums.SoundLayers.BACKGROUND.ToString (), clip, null, gameObject.transform, true, volume, true);
			}
			else {
				ElletecAudioController.CreateSound (ambientTrackID, Enums.SoundLayers.BACKGROUND.ToString (), fileName, null, gameObject.transform, true, volume, true);
			}


			// Fades the track up to the full SfxVolume.
			FadeInAmbientTrack ();
		}
	}
	
	public virtual void StartPage(OnGestureSuccess callback) {

		if (GameDataManager.Instance.CheckFirstTimePageSelect ()) {
			// On the first page select, only the instructions screen is shown and told which page
			// to resume; none of the setup below runs on this call.
			ElletecHelper.InstantiatePrefabFromResources<InstructionsPageSelect> (instructionScreenPath, PageSequenceController.Instance.transform.parent.gameObject).SetResumePage (this);
		} else {
			// set ambient track  when table scene is ready
			SetAmbientTrack ();

			canCheckForHiddenGroup = true;
			gestureSuccessCallback = callback;

			if (panelGroupObjects.Count == 0) {
					// A page without panel groups goes straight to the page-turn slider.
					AddPageSlider ();
			} else {
				if (!waitForPageEffect) {
					activePanelGroups [CURRENT].gameObject.SetActive (true);
					// OnPanelGroupEnd is passed as the end callback, and that is where the advance
					// listeners get added.
					activePanelGroups [CURRENT].StartPanelGroup (OnPanelGroupEnd);
					// run background animation
					if (background != null && background.enabled) {
						background.Intro ();
					}
				} else {
					// run background animation
					if (background != null && background.enabled && background is PanBackgroundIntroEffect) {
						background.Intro (OnBackgroundIntroComplete);
					}
				}
			}
		}
	}

	private void OnBackgroundIntroComplete()
	{
		activePanelGroups[CURRENT].gameObject.SetActive(true);
		activePanelGroups[CURRENT].StartPanelGroup(OnPanelGroupEnd);
	}

	//refactored to include the garbage
	public virtual void EndPage() {
		AddPageSlider();
	}
	
	/** Destroys pages garbage (all the nav-gestures that it creates and itself). Also called when page is transitioned.
	 **/
	public virtual void Cleanup(){
		// Destroys the slider objects and both slot groups, then resets the slots, the listeners
		// and the index so the page can start again from group 0.
		for(int i = 0; i < activeGarbageObjects.Count; i++){
			Destroy(activeGarbageObjects[i]);
		}
		for (int i = 0; i < activePanelGroups.Length; i++) {
			if(activePanelGroups[i] != null){
				Destroy(activePanelGroups[i].gameObject);
			}
		}
		
		activeGarbageObjects = new List<GameObject>();
		activePanelGroups = new ComicPanelGroup[2];
		RemovePanelAdvanceListeners();
		currentPanelGroupID = 0;
	}
	public virtual void DisableInteractions() {
		canCheckForHiddenGroup = false;

		RemovePanelAdvanceListeners();
		
		for (int i = 0; i < activePanelGroups.Length; i++) {
			if(activePanelGroups[i] != null){
				// Calls each group's own Cleanup; the groups themselves are not destroyed here.
				activePanelGroups[i].Cleanup();
			}
		}
	}
    public void FadeOutAmbientTrack(float fadeTime, float fadeTo = 0)
    {
        // Both fade helpers do nothing until SetAmbientTrack has created a track.
        if (ambientTrackID != null) {
            ElletecAudioController.FadeVolume(ambientTrackID, fadeTo, fadeTime);
        }
	}
	public void FadeInAmbientTrack() {
		if (ambientTrackID != null) {
			ElletecAudioController.FadeVolume(ambientTrackID, PersistentData.SfxVolume, ambientTrackFadeInSpeed);
		}
	}


	//load the current (or first) panelGroup and add gestures
	protected virtual ComicPanelGroup LoadPanelGroup (int groupID) {
		// Instantiated as a child of the page and deactivated, so it stays idle until a caller
		// activates it and calls StartPanelGroup.
		ComicPanelGroup group = ElletecHelper.InstantiatePrefabFromResources<ComicPanelGroup>(panelGroupObjects[groupID].panelGroupName, gameObject);
		group.gameObject.SetActive(false);
		return group;
	}

	//advance and handles pagination
	private void AdvancePanelGroup() {
		// Remove swipe handler from instructions screen 
		if(OnPanelAdvance != null){
			OnPanelAdvance();
		}
		RemovePanelAdvanceListeners();
		// Advancing while a hidden group is on offer counts as skipping it.
		CheckForHiddenPanelsSkip();
		CameraPinchToZoom.Instance.StopPinchToZoom ();

		// With 3 groups, id 2 gives 2 + 1 == 3, so the last group moves on without an outro.
		if (currentPanelGroupID+1 == panelGroupObjects.Count) {
			//We are at the end of the page.  Move to next page
			MoveToNextPage();
		} else {
			activePanelGroups[CURRENT].StartPanelOutro ( OnPanelGroupOutroComplete );
		}


	}
	
	private void OnPanelGroupOutroComplete () {
		MoveToNextPage ();
	}
	private void MoveToNextPage () {
		// Destroys the finished group and any loaded hidden group, then advances the index before
		// shifting the slots.
		Destroy(activePanelGroups[CURRENT].gameObject);
		// destroy hidden group if exists
		if (hiddenGroup != null) {
			Destroy(hiddenGroup.gameObject);
			hiddenGroup = null;
		}
		// load the next panel
		currentPanelGroupID++;
		UpdateActivePanelGroups();

	}
	private void UpdateActivePanelGroups(){
		// With 3 groups and id now 1, group 1 moves from NEXT to CURRENT and group 2 is preloaded;
		// at id 2 there is nothing left, so NEXT is cleared.
		activePanelGroups [CURRENT] = activePanelGroups [NEXT];
		activePanelGroups [CURRENT].gameObject.SetActive (true);
		activePanelGroups [CURRENT].StartPanelGroup (OnPanelGroupEnd);

		if (currentPanelGroupID + 1 < panelGroupObjects.Count) {
			activePanelGroups [NEXT] = LoadPanelGroup (currentPanelGroupID + 1);
		}
		else
		{
			activePanelGroups [NEXT] = null;
		}

		// Run after the previous group is destroyed so its unused assets can be released.
		Resources.UnloadUnusedAssets ();
	}


	#region Touch Gestures
	private void HandleOnGestureEvent(Gesture gesture){
		if (gesture is SwipeGesture) {
			SwipeGesture swipe = (SwipeGesture)gesture;
			// A swipe counts only if it began on the object named ComicSwipeGesture and its
			// direction's name matches the group's interactionOnComplete name.
			if(swipe.StartSelection == null)
				return;
			
			if(swipe.StartSelection.name != "ComicSwipeGesture"){
				return;
			}
			
			if (swipe.Direction.ToString() == activePanelGroups[CURRENT].interactionOnComplete.ToString ()) {
				ElletecAudioController.CreateSound ("swipeSound", Enums.SoundLayers.SFX.ToString (), onSwipeSoundPath, null);
				AdvancePanelGroup ();	
			}
		}
	}
	private void OnTapGestureRecognized(){

		// Compares names, like the swipe handler does. After advancing, the ambient track is
		// dimmed toward 0.15 over 1 second, and the SFX layer is stopped before the tap sound is
		// created so the stop does not cut it off.
		if (activePanelGroups [CURRENT].interactionOnComplete.ToString () == ProgressInteraction.Tap.ToString ()) {
			AdvancePanelGroup ();
			FadeOutAmbientTrack(1f,0.15f);
			ElletecAudioController.StopLayer ("SFX");

			ElletecAudioController.CreateSound ("tapSound", Enums.SoundLayers.SFX.ToString (), onTapSoundPath, null);
		}	
	}
	#endregion

	#region Hidden Panels Management
	private void HandleTwistGesture(){
		// return if the twist came too early
		if (hiddenGroup == null)
			return;
		
		MoveToHiddenPanels ();
	}
	private void HandleTwistComplete()
	{
		HandleTwistGesture();
	}
	private void CheckForHiddenPanels(){
		// if they are not set to be used - return from there
		if (!hiddenPanels)
			return;
		
		// The offer happens only when the first group (id 0) ends, and only the first hidden entry
		// is loaded.
		if (currentPanelGroupID == 0 && hiddenPanelGroupObjects.Count > 0) {
			cacheGroup = activePanelGroups[CURRENT];
			hiddenPanelAvailable = true;
			if (HiddenGroupAvailable != null && canCheckForHiddenGroup) {
				HiddenGroupAvailable();
			}
			ABTManagerTwist.OnAntimatterSequenceComplete += HandleTwistComplete;
			hiddenGroup = LoadHiddenPanelGroup(0);
		}
	}
	private void CheckForHiddenPanelsSkip(){
		if (hiddenPanelAvailable) {
			hiddenPanelAvailable = false;
			if (HiddenGroupSkipped != null) {
				HiddenGroupSkipped ();
			}
			ABTManagerTwist.OnAntimatterSequenceComplete -= HandleTwistComplete;
		}
	}


	//load the hidden group
	protected virtual ComicPanelGroup LoadHiddenPanelGroup (int groupID) {
		// Same as LoadPanelGroup, but reads from hiddenPanelGroupObjects.
		ComicPanelGroup group = ElletecHelper.InstantiatePrefabFromResources<ComicPanelGroup>(hiddenPanelGroupObjects[groupID].panelGroupName, gameObject);
		group.gameObject.SetActive(false);
		return group;
	}
	
	private void MoveToHiddenPanels() {
		RemovePanelAdvanceListeners();
		hiddenPanelAvailable = false;
		CameraPinchToZoom.Instance.StopPinchToZoom ();

		// The hidden group is swapped in only after the current group's outro finishes.
		activePanelGroups[CURRENT].StartPanelOutro ( IntroHiddenPanelGroup );
	}
	
	private void IntroHiddenPanelGroup () {
		StartHiddenPanelGroup();
	}
	
	private void StartHiddenPanelGroup () {
		// cacheGroup still holds the first group. The hidden group ends with OnHiddenPanelGroupEnd
		// rather than OnPanelGroupEnd, so no advance listeners are added; CompleteHiddenGroup or
		// ResetToInit continues from there.
		activePanelGroups[CURRENT] = hiddenGroup;
		activePanelGroups[CURRENT].gameObject.SetActive (true);
		
		// dispatch event to change background to alternative
		activePanelGroups[CURRENT].StartPanelGroup ( OnHiddenPanelGroupEnd );
		
		if(HiddenGroupStarted != null){
			HiddenGroupStarted();
		}
		Resources.UnloadUnusedAssets ();
	}
	
	// about to call this to recontinue hidden panels
	public void ResetToInit(){
		// destroy hidden group if exists
		if (hiddenGroup != null) {
			// The hidden group is in the CURRENT slot at this point, so it is destroyed and a
			// fresh copy is loaded for a later twist.
			Destroy(hiddenGroup.gameObject);
			hiddenGroup = null;
		}
		//revert to non hidden panel
		hiddenGroup = LoadHiddenPanelGroup(0);
		activePanelGroups[CURRENT] = cacheGroup;
		// The first group takes back the advance and twist handlers that MoveToHiddenPanels removed.
		RemovePanelAdvanceListeners();
		// Removing first keeps the handlers from being subscribed twice, since adding the same
		// handler twice would make every gesture advance twice.
		AddPanelAdvanceListeners();
		ABTManagerTwist.OnAntimatterSequenceComplete += HandleTwistComplete;
		hiddenPanelAvailable = true;
	}

	#endregion

	#region Gestures Callbacks
	protected virtual void AddPageSlider() {
		// handle the page swipe here on comic pages
		PageTurnSlider slider = PageTurnSlider.CreateInstance(gameObject, PageTurnSlider.SliderTypes.PANEL);
		// A successful page turn calls the callback given to StartPage.
		slider.Init(OnPageTurnSuccess);
		activeGarbageObjects.Add(slider.gameObject);
		slider.gameObject.layer = gestureLayer;
	}
	
	protected virtual void OnPageTurnSuccess () {
			if (gestureSuccessCallback != null) {
				gestureSuccessCallback();
			}
	}
	
	/** Pan gestures are enabled, pinch zoom is visible. Add listeners for swipe and tap gestures. Also, check
	 *  if we need to display an instruction to the user at this point.
	 **/
	protected virtual void OnPanelGroupEnd(){
		if (!PersistentData.IsTablet ()) {
			// interaction tutorials on phone codebase
			CheckForPinchToZoomInstruction();
		}


		// With 3 groups, the end of group 2 resets the index and adds the page slider only when
		// its interaction is PageTurn; earlier groups attach the advance listeners instead.
		if(currentPanelGroupID == panelGroupObjects.Count - 1){
			if (activePanelGroups[CURRENT].interactionOnComplete == ProgressInteraction.PageTurn) {
				currentPanelGroupID = 0;
				EndPage();
			}
		}
		else{
			// When the group ready then can launch the twist interaction
			CheckForHiddenPanels();
			
			AddPanelAdvanceListeners();
		}
		
		DispatchPanelGroupEnd();
	}
	
	private void CheckForPinchToZoomInstruction(){
		//if we reach he end of current panel group - we can offer funny zoom instruction
		if (activePanelGroups [CURRENT].interactionOnComplete != ProgressInteraction.Tap) {
			if(GameDataManager.Instance.CheckFirstTimePanelGroupEnd()) {
				ElletecHelper.InstantiatePrefabFromResources<Transform> ("General/Prefabs/General/GUI/Insructions Screen Prefabs/Instructions Pinch To Zoom/InstructionsPinchToZoom", PageSequenceController.Instance.gameObject);
			}
		}
		CameraPinchToZoom.Instance.StartPinchToZoom();
	}

	private void OnHiddenPanelGroupEnd(){
		// hack : Hidden Group End will clear all gestures but page transition when parallax on
		GestureObjectsGlobalManager.ClearRegisteredGestureObjects ();
		
		CameraPinchToZoom.Instance.StartPinchToZoom();

		if (HiddenGroupComplete != null) {
			HiddenGroupComplete();
		}
	}

	public void CompleteHiddenGroup() {
		// Plays the hidden group's outro, then continues through MoveToNextPage into the group
		// that is preloaded in NEXT.
		activePanelGroups [CURRENT].StartPanelOutro (OnPanelGroupOutroComplete);
	}

	protected void DispatchPanelGroupEnd(){
		if (OnPanelGroupComplete != null) {
			OnPanelGroupComplete ();
		}
	}
	
	#endregion
	
	#region Restrictions caused by Gesture Problems Fix Flash
	private void AddPanelAdvanceListeners(){
		FingerGestures.OnGestureEvent += HandleOnGestureEvent;
		ComicTapGesture.OnComicTapGesture += OnTapGestureRecognized;
	}
	private void RemovePanelAdvanceListeners(){
		FingerGestures.OnGestureEvent -= HandleOnGestureEvent;
		ComicTapGesture.OnComicTapGesture -= OnTapGestureRecognized;
		// Also drops the twist handler, so any call here ends the hidden-group offer as well.
		ABTManagerTwist.OnAntimatterSequenceComplete -= HandleTwistComplete;
	}
	
	#endregion

	IEnumerator FadeOutAmbientTrackCo (string audioID, float fadeTime) {
		float fadeTrackTime = 0;
		while (fadeTrackTime < fadeTime) {
			fadeTrackTime += Time.deltaTime;
			yield return null;
		}
	}

	public GyroParallax GetParallaxComponent () {
		// The component lookup runs only until a GyroParallax is found; later calls return the
		// cached one.
		if (parallaxComponent == null) {
			parallaxComponent = gameObject.GetComponent<GyroParallax>();
		}
		return parallaxComponent;
	}
	public void SetParallaxEnabled(bool setEnabled) {
		if (GetParallaxComponent () != null) {
			GetParallaxComponent ().enabled = setEnabled;
		}
	}

	#region Page Clipping

	void SetPageClipping() {
		pageContainer = GetComponent<UIPanel>();
		float width = 844.80005f;
		float height = 1502.6f;

		pageContainer.clipping = UIDrawCall.Clipping.SoftClip;
		// Soft clipping with the same width and height on the page panel and on every additional
		// panel; the additional panels get 2 more in the third component.
		pageContainer.clipRange = new Vector4(0, 0, height, width);
		pageContainer.clipSoftness = new Vector2(1, 1);

		for(int i = 0; i < additionalClipPanels.Length; i++)
		{
			additionalClipPanels[i].clipping = UIDrawCall.Clipping.SoftClip;
			additionalClipPanels[i].clipRange = new Vector4(0, 0, height + 2, width);
			additionalClipPanels[i].clipSoftness = new Vector2(1, 1);
		}
	}

	#endregion

	private AudioClip ResolveAudio(string audioId)
	{
		AssetBundle bundle = AssetBundleManager.CurrentEpisode;

		if (bundle == null){ return null; }

		Debug.Log("Resolving Audio");

		// Tries the bare id, then the id with .mp3, then with .wav, and keeps the first one that
		// loads; it returns null if none loads, or if no episode bundle is set.
		AudioClip asset =
			(AudioClip)(bundle.Load(audioId, typeof(AudioClip))) ??
			(AudioClip)(bundle.Load(audioId + ".mp3", typeof(AudioClip))) ??
			(AudioClip)(bundle.Load(audioId + ".wav", typeof(AudioClip)));

		return asset;
	}
}
