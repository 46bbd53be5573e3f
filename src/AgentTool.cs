/*
 * Base behaviour for a draggable search tool that the player moves over a page to find the active
 * intel item. Each frame while the drag handle is held, Update measures the distance from tool to
 * item. That distance sets the glow blink rate and the warmer/colder voice hints, and close enough
 * it starts the found sequence. The found sequence runs IntelScanBehaviour and then the
 * OnIntelFound and StartIntelFound hooks, which subclasses override; the subclass must end by
 * calling EndIntelFound, which collects the intel and hands the tool back to AgentToolController
 * to be closed. IntroTool and OutroTool slide the tool between its dock slot and the play area,
 * and a finished outro destroys the object.
 */
using UnityEngine;
using System;
using System.Collections;

public class AgentTool : MonoBehaviour {

	public delegate void IntroCompleteCallback();
	public delegate void OutroCompleteCallback();

	public bool debug;
	public UIPanel currentPanel;
	public IntelType searchType;
	public GameObject tool;
	public UIDragObject draggableContainer;
	public UIPanel proximityGlow;
	public UISprite glowSprite;
	public UIPanel backgroundEffect;
	public GameObject effectsRendererCamera;
	public AgentToolPositions toolPositions;

	public string blinkSFXPath;
	public string foundSFXPath;

	public float scanRange = 20f;
	public float minBlinkSpeed = 0.15f;
	public float foundTimer = 2f;
	public float foundPlayTime = 5f;

	private Vector3 mainPosition;
	private Vector3 offscreenPosition;
	private IntroCompleteCallback OnIntroCompleteCallback;
	private OutroCompleteCallback OnOutroCompleteCallback;

	/// <summary>
	/// Used as the y component of the drag clip range set in SetDragAreaBounds.
	/// </summary>
	private float paddingOffsetYForTool = -50f;
	private float boundsPaddingX = 500f;
	private float boundsPaddingY = 600f;
	/// <summary>
	/// topOffset and bottomOffset are extra height kept above and below the intel image when
	/// SetFoundAreaBounds narrows the clip area.
	/// </summary>
	private float topOffset = 35f;
	private float bottomOffset = 115f;
	/// <summary>
	/// Multiplies world-space distance before it is compared with scanRange and turned into a blink
	/// speed; with 1000 and scanRange 20, detection needs a world distance under 0.02.
	/// </summary>
	private float distanceOffset = 1000f;
	/// <summary>
	/// Seconds per glow fade step, recomputed from distance in ProximityBehaviour, so it shrinks as
	/// the tool gets closer.
	/// </summary>
	private float blinkSpeed = 1f;
	/// <summary>
	/// Last normalized distance seen by SearchHintBehaviour; 0 means no sample has been taken yet.
	/// </summary>
	private float lastMove = 0f;

	/// <summary>
	/// Hint state: gettingWarmer is the direction of the last distance change, and each VOPlayed
	/// flag limits its voice line to one play.
	/// </summary>
	private bool gettingWarmer = false;
	private bool warmerVOPlayed = false;
	private bool coolerVOPlayed = false;
	/// <summary>
	/// findingIntel stops IntelScanBehaviour from starting twice; intelFound stops
	/// AgentIntelManager.IntelFound from firing twice.
	/// </summary>
	private bool findingIntel = false;
	private bool intelFound = false;
	/// <summary>
	/// Current blink direction, which is kept while the glow alpha is strictly between 0 and 1.
	/// </summary>
	private bool fadeIn = false;


	void Awake(){

		// Outside debug the tool starts hidden, and IntroTool activates it.
		if(!debug){
			gameObject.SetActive(false);
		}

		SetDragAreaBounds();
		OnToolSelected();
	}

	protected virtual void Update(){

		// Distance is only sampled while the drag handle is pressed, so hints and detection react
		// to dragging and not to idle frames.
		if(draggableContainer.mPressed){
			SearchForIntel(Vector3.Distance(tool.transform.position, AgentIntelManager.activeIntelItem.transform.position));
		}
	}

	public void IntroTool(IntroCompleteCallback callback){
		OnIntroCompleteCallback = callback;
		// The start position is in world space, and its localPosition equivalent is saved as the
		// off position so OutroTool can slide back to it.
		tool.transform.position = GetToolStartPosition();
		toolPositions.toolOffPosition = tool.transform.localPosition;
		gameObject.SetActive(true);
		// Slides only vertically, keeping the slot's x, up to the on position's y over 0.6 s;
		// OnIntroComplete runs at the end.
		ElletecHelper.Tween<TweenPosition>(tool.gameObject, tool.transform.localPosition, new Vector2(tool.transform.localPosition.x, toolPositions.toolOnPosition.y), .6f, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(OnIntroComplete));
	}

	public void OutroTool(OutroCompleteCallback callback){
		TurnOffEffects();
		// The tool is moved to its dock start position only to read that point in local
		// coordinates, then put back before the return tween starts.
		Vector2 oldPos = tool.transform.position;
		tool.transform.position = GetToolStartPosition();
		toolPositions.toolOffPosition = tool.transform.localPosition;
		tool.transform.position = oldPos;
		OnOutroCompleteCallback = callback;
		ElletecHelper.Tween<TweenPosition>(tool.gameObject, tool.transform.localPosition, toolPositions.toolOffPosition, .6f, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(OnOutroComplete));
	}

	protected virtual void Init(){

		if(debug){
			TurnOnEffects();
		}
	}

	private void CheckToolType(){

		// A tool of the wrong type still slides in, but its glow turns red and a try-another voice
		// line follows after 4.5 s; SearchForIntel ignores it.
		if(searchType != AgentIntelManager.activeIntelItem.itemIntelType){
			glowSprite.color = Color.red;
			Invoke("WrongToolCallout", 4.5f);
		}
	}

	private void OnToolSelected(){

	}

	private void WrongToolCallout(){

		if(UnityEngine.Random.value > .5f){
			ElletecAudioController.CreateSound("intelintro", "VO", "General/Audio/Tools/inteltryanother", null);
		}else{
			ElletecAudioController.CreateSound("intelintro", "VO", "General/Audio/Tools/inteltryanother2", null);
		}
	}

	/// <summary>
	/// Sizes the clip area from the screen's UI height and aspect plus fixed padding. Example:
	/// activeHeight 768 at aspect 1.5 gives a width of 1152 and a clip of 1652 by 1368, centred at
	/// (0, -50).
	/// </summary>
	private void SetDragAreaBounds(){

		float activeScreenHeight = PersistentData.Instance.comicUIRoot.activeHeight;
		float activeScreenWidth = activeScreenHeight * PersistentData.Instance.guiCamera.aspect;

		currentPanel.clipRange = new Vector4(0f, paddingOffsetYForTool, (activeScreenWidth + boundsPaddingX), (activeScreenHeight + boundsPaddingY));
	}

	/// <summary>
	/// Narrows the clip area to a window around the found intel image; nothing changes if the item
	/// has no image.
	/// </summary>
	private void SetFoundAreaBounds(){

		if(AgentIntelManager.activeIntelItem.intelImage != null){
			// The image position is converted to screen pixels, taken relative to the screen
			// centre, then scaled into UI units by activeHeight / Screen.height.
			Vector3 itemPosition = PersistentData.Instance.guiCamera.WorldToScreenPoint(AgentIntelManager.activeIntelItem.intelImage.transform.position);
			Vector2 center = new Vector2(Screen.width/2, Screen.height/2);

			float pixelToUI = PersistentData.Instance.comicUIRoot.activeHeight / (float)Screen.height;
			Vector2 intelLocation = new Vector2((itemPosition.x - center.x) * pixelToUI, (itemPosition.y - center.y) * pixelToUI);
			// Example: an image 200 tall gets a window 350 tall whose centre sits 40 below the
			// image position ((115 - 35) / 2). With a centred image, the window reaches 115 below
			// its bottom edge and 35 above its top.
			float newHeight = AgentIntelManager.activeIntelItem.intelImage.height+(bottomOffset+topOffset);
			float newOffset = intelLocation.y-(bottomOffset-topOffset)/2;

			currentPanel.clipRange = new Vector4(intelLocation.x, newOffset, AgentIntelManager.activeIntelItem.intelImage.width, newHeight);
		}
	}

	private void OnIntroComplete(){

		if(OnIntroCompleteCallback != null){
			OnIntroCompleteCallback();
		}

		// The type check, the effects and the blink loop start only after the intro tween has
		// finished.
		CheckToolType();
		TurnOnEffects();
		StartCoroutine("proximityBlink");
	}

	private void OnOutroComplete(){

		if(OnOutroCompleteCallback != null){
			OnOutroCompleteCallback();
		}

		AgentToolController.activeTool = null;
		Destroy(gameObject);
	}
	
	private void SearchForIntel(float distance){

		// A tool whose type does not match gets no proximity blink, detection or hints.
		if (searchType == AgentIntelManager.activeIntelItem.itemIntelType) {
			ProximityBehaviour(distance*distanceOffset);

			// The scan starts at most once while findingIntel is set, and only
			// OnToolReturnedToSlot clears it.
			if((distance*distanceOffset) < scanRange && !findingIntel){
				StartCoroutine("IntelScanBehaviour");
			}

			SearchHintBehaviour(distance*distanceOffset);
		}
	}

	private void ProximityBehaviour(float distance){

		// The blink interval is the distance as a fraction of fixedScreenWidth; at half that width
		// away it is 0.5 s, and it never drops below minBlinkSpeed (0.15 s).
		blinkSpeed = distance/PersistentData.fixedScreenWidth;

		if(blinkSpeed < minBlinkSpeed){
			blinkSpeed = minBlinkSpeed;
		}

	}

	private void SearchHintBehaviour(float distance){

		// Hints stop once both lines have played or IntelScanBehaviour has set both flags.
		if(warmerVOPlayed && coolerVOPlayed){
			return;
		}

		float dist = distance/PersistentData.fixedScreenWidth;

		// The first sample only sets the baseline.
		if(lastMove == 0){
			lastMove = dist;
		}

		// PlayHintVO restarts only when the direction flips. Since gettingWarmer starts false, the
		// first move closer starts it but the first move away does not, and an unchanged distance
		// does nothing.
		if(dist < lastMove){

			if(!gettingWarmer){
				StopCoroutine("PlayHintVO");
				StartCoroutine("PlayHintVO");
			}

			gettingWarmer = true;
		}else if(dist > lastMove){
			if(gettingWarmer){
				StopCoroutine("PlayHintVO");
				StartCoroutine("PlayHintVO");
			}

			gettingWarmer = false;
		}

		lastMove = dist;

	}

	private IEnumerator PlayHintVO(){

		// After the 1.5 s wait, the direction held at that moment picks the line, and a direction
		// flip restarts the wait.
		yield return new WaitForSeconds(1.5f);

		if(gettingWarmer && !warmerVOPlayed){

			if(UnityEngine.Random.value > .5f){
				ElletecAudioController.CreateSound("intelhotorcold", "VO", "General/Audio/Tools/intelgettingwarmer", null);
			}else{
				ElletecAudioController.CreateSound("intelhotorcold", "VO", "General/Audio/Tools/intelgettingwarmer2", null);
			}
			warmerVOPlayed = true;

		}else if(!gettingWarmer && !coolerVOPlayed){

			if(UnityEngine.Random.value > .5f){
				ElletecAudioController.CreateSound("intelhotorcold", "VO", "General/Audio/Tools/intelgettingcolder", null);
			}else{
				ElletecAudioController.CreateSound("intelhotorcold", "VO", "General/Audio/Tools/intelgettingcolder2", null);
			}
			coolerVOPlayed = true;
		}

	}

	private IEnumerator IntelScanBehaviour(){

		// The flag is set first so that later frames within range cannot start a second scan.
		findingIntel = true;

		SetProximityGlowFoundState();

		// Both hints are marked as played so SearchHintBehaviour stops, then any pending or
		// playing hint is cancelled.
		warmerVOPlayed = true;
		coolerVOPlayed = true;

		StopCoroutine("PlayHintVO");

		ElletecAudioController.StopSound("intelhotorcold");

		yield return new WaitForSeconds(foundTimer);

		if(!intelFound){

			AgentIntelManager.IntelFound();
			SetFoundAreaBounds();
			OnIntelFound();

		}

		intelFound = true;

		// After foundPlayTime (5 s by default) the subclass's StartIntelFound animation runs, and
		// it must end with EndIntelFound.
		yield return new WaitForSeconds(foundPlayTime);

		StartIntelFound();

	}

	protected virtual void OnIntelFound(){
	
	}

	protected virtual void StartIntelFound(){

	}

	/// <summary>
	/// Subclasses call this when their found animation ends; the chain then goes through the tool
	/// menu and AgentToolController.CloseTool.
	/// </summary>
	protected void EndIntelFound(){

		AgentIntelManager.CollectIntel();
		IntelToolSelectGUIManager.instance.OpenMenu(new EventDelegate(OnToolMenuReturnAvailable));
	}

	// Callback that happens when the Tool Menu is available for drag
	private void OnToolMenuReturnAvailable(){	
		// CloseTool runs this tool's outro, and OnToolReturnedToSlot runs from the controller's
		// outro callback before this object is destroyed.
		AgentToolController.CloseTool(new AgentToolController.OnCloseComplete(OnToolReturnedToSlot));
	}

	// Callback that is fired when the tool exits and is put back into the dock menu
	private void OnToolReturnedToSlot(){	
		IntelToolSelectGUIManager.instance.SetActiveSpecificTool();
		SelectionGUIStateManager.SetPageSelectState(SelectorMenuStates.INTEL_FOUND);

		AgentIntelManager.ClearActiveIntel();
		intelFound = false;
		findingIntel = false;
	}

	public void OnTurnOffMenuComplete(){
		IntelToolSelectGUIManager.instance.HideExpandCloseButton();
	}

	private void SetProximityGlowFoundState(){

		ElletecAudioController.CreateSound("foundSound", "SFX", foundSFXPath, null);

		// Stopping by name works because proximityBlink restarts itself by name on each pass.
		StopCoroutine("proximityBlink");
		ElletecHelper.Tween<TweenAlpha>(proximityGlow.gameObject, proximityGlow.alpha, 0f, blinkSpeed, null, null, 0, true);
	}

	private IEnumerator proximityBlink(){

		yield return new WaitForSeconds(blinkSpeed);

		// The direction flips only at full or zero alpha; between them the previous direction is
		// kept, so an interrupted fade carries on the same way.
		if(proximityGlow.alpha >= 1f){
			fadeIn = false;
		}
		else if(proximityGlow.alpha <= 0f){
			fadeIn = true;
		}

		if(fadeIn){
			// The blink sound plays each time a fade-in completes.
			ElletecHelper.Tween<TweenAlpha>(proximityGlow.gameObject, proximityGlow.alpha, 1f, blinkSpeed, null, new EventDelegate(OnFadeInComplete), 0, true);
		}else{
			ElletecHelper.Tween<TweenAlpha>(proximityGlow.gameObject, proximityGlow.alpha, 0f, blinkSpeed, null, null, 0, true);
		}

		// Restarts itself by name, so each pass waits with the blinkSpeed current at that moment
		// and StopCoroutine with the same name ends the chain.
		StartCoroutine("proximityBlink");
	}

	private void OnFadeInComplete(){

		ElletecAudioController.CreateSound("blinkSound", "SFX", blinkSFXPath, null);
	}

	private void TurnOnEffects(){

		effectsRendererCamera.SetActive(true);
		backgroundEffect.gameObject.SetActive(true);
	}

	private void TurnOffEffects(){

		effectsRendererCamera.SetActive(false);
		backgroundEffect.gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns the world-space dock slot for this tool's type; any other type gives the origin.
	/// </summary>
	private Vector2 GetToolStartPosition(){

		if(searchType == IntelType.XRAY){
			return IntelToolSelectGUIManager.instance.toolOneStartPosition;
		}

		else if(searchType == IntelType.ANALYZER){
			return IntelToolSelectGUIManager.instance.toolTwoStartPosition;
		}

		else if(searchType == IntelType.ZOOM){
			return IntelToolSelectGUIManager.instance.toolThreeStartPosition;
		}

		return Vector2.zero;
	}


}
