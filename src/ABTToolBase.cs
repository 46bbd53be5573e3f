/*
 * Recognises a physical tool laid on the touch screen by the pattern of its contact points,
 * calibrates it, and then tracks its position and rotation every frame. Init turns the local point
 * cloud into all pairwise edges, scales them to pixels, sorts them longest first and marks the
 * longest third as hypotenuses. Each frame the calibration or input coroutine reads the live
 * touches and builds the same sorted edge set from them. Each touch edge is matched to an unused
 * cloud edge by length, within forgiveness, and by hypotenuse flag. Matched edges set the tracking
 * object's position and angle, counts of matching frames decide calibration, and a record of
 * touch-count changes flags jitter, which can hand over to the alternate tool.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class ABTPoint{

	/// <summary>
	/// GetEdgeCombinations sets this to the point's index in pointCloud; for touch edges it holds
	/// the touch index.
	/// </summary>
	[HideInInspector]
	public int pointID = -1;
	public Vector2 pointPosition = Vector2.zero;

	public ABTPoint(int _pointID, Vector2 _pointPosition){
		pointID = _pointID;
		pointPosition = _pointPosition;
	}
}

public class ABTEdge: IEquatable<ABTEdge>, IComparable<ABTEdge>{
	public bool isHypotenuse;

	public ABTPoint pointA;
	public ABTPoint pointB;

	public float edgeDistance;

	public ABTEdge(float _edgeDistance = 0){
		edgeDistance = _edgeDistance;
	}

	/// <summary>
	/// Compares the other edge's distance to this one, reversing the usual order, so List.Sort puts
	/// the longest edges first.
	/// </summary>
	public int CompareTo(ABTEdge otherEdge)
	{
		if (otherEdge == null)
			return 1;
		else
			return otherEdge.edgeDistance.CompareTo(this.edgeDistance);
	}

	/// <summary>
	/// Equality uses only edgeDistance, so two edges of the same length are equal whatever their
	/// endpoints.
	/// </summary>
	public bool Equals(ABTEdge otherEdge){
		if(otherEdge == null){
			return false;
		}else{
			return this.edgeDistance.Equals(otherEdge.edgeDistance);
		}
	}

	public override bool Equals(System.Object obj){
		if (obj == null)
			return false;
		ABTEdge objAsPart = obj as ABTEdge;
		if (objAsPart == null)
			return false;
		else
			return Equals(objAsPart);
	}

	public override int GetHashCode(){
		return base.GetHashCode();
	}
}

/// <summary>
/// point1 and point2 index into pointCloud; orientation pairs match a cloud edge in either order.
/// </summary>
[Serializable]
public class TargetEdgeID{
	[HideInInspector]
	public int id;
	public int point1;
	public int point2;

	public TargetEdgeID() {}
}

public class ABTToolBase : MonoBehaviour {
	static public event Action<ABTToolBase> OnToolInitialized;

	static public event Action OnToolRegistered;
	static public event Action OnTrackingLost;
	static public event Action OnTrackingRegained;

	static public event Action<Vector2, Quaternion> OnTrackingUpdate;
	static public event Action<ABTToolBase, float, float> OnToolCalibrating;
	static public event Action<ABTToolBase> OnCalibrationStarted;
	static public event Action<ABTToolBase> OnCalibrationCancelled;
	static public event Action<ABTToolBase> OnCalibrationReset;
	static public event Action<ABTToolBase> OnCalibrationFailed;

	/// <summary>
	/// Number of cloud edges that must match for a calibration frame to count; Init sets it to the
	/// point count and CalculateEdges may lower it.
	/// </summary>
	private int pointMatch = 3;

	public string abtName;
	public ABTType type;

	public Vector2 trackingPositionOffset = Vector2.zero;
	/// <summary>
	/// Allowed difference, in the pixel units of edgeDistance, between a touch edge and a cloud
	/// edge; finger mode raises it to 1000.
	/// </summary>
	public float forgiveness = 40;

	[HideInInspector]
	public List<ABTPoint> pointCloud = new List<ABTPoint>();		//The list of controll points in local reference of the tool

	[HideInInspector]
	public List<TargetEdgeID> targetEdges = new List<TargetEdgeID>();		//The edges coordinates that determin the position of the tool

	[HideInInspector]
	public List<TargetEdgeID> orientationEdges = new List<TargetEdgeID>();		//The edges coordinates that determin the orientation of the tool

	protected List<ABTEdge> pointCombinations = new List<ABTEdge>();
	protected List<ABTEdge> pointCombinationsRemaining = new List<ABTEdge>();
	protected List<ABTEdge> edgeList;
	protected List<ABTEdge> activePositionEdges = new List<ABTEdge>();
	protected List<ABTEdge> activeOrientationEdges = new List<ABTEdge>();

	public GameObject virtualTool;		//visual object that tracks the pointcloud of the tool
	public GameObject errorHandler;

	public float rotationOffset;
	public bool isPrimaryTool;
	public ABTToolBase alternateTool;
	[HideInInspector]
	public bool isAlternateTool;

	public GameObject twoFingerDisplay;
	/// <summary>
	/// With a duration of 50, success needs RoundToInt(50 * 0.8) = 40 confident frames out of the
	/// first 50 frames that had touches.
	/// </summary>
	float calibrationThreshold = 0.8f;	//.8 = 80%
	/// <summary>
	/// Number of touchless frames tolerated after tracked input; CheckForInput calls LostTracking
	/// on the sixth such frame, because the count is tested before it is increased.
	/// </summary>
	int errorTolerance = 5;
	float calibrationDuration = 50f;
	[HideInInspector]
	public bool errorActive;
	protected TouchMode mode;

	protected GameObject trackingObject;
	int calibrationConfidence;
	int toleranceCount;
	int toolMaxInput;
	bool prevFrameInput;
	protected bool twoFingerEnabled;
	bool calibrating;
	bool touchMatch;
	int calibrationTime;

	/// <summary>
	/// One flag per sampled frame; DetectJitter evaluates the whole collection when the last slot
	/// is written.
	/// </summary>
	bool[] jitterCollection = new bool[60];
	int jitterQueue;
	bool jitterDetection = true;
	/// <summary>
	/// A full collection with at least this many flagged frames opens the jitter help.
	/// </summary>
	float jitterThreshold = 6;

	bool prevFrameDetected;
	int prevFrameTouchCount;
	bool isCalibrating;

	protected float _lastAngle;
	protected Vector2 _lastPosition = new Vector2(0,0);
	float cacheRotation;
	bool trackingWasLost;

	//Implementation
	//==============================================================================================================================
	#region Implementation
	protected virtual void Awake(){
		if(errorHandler != null){
			errorHandler.SetActive(false);
		}

		// Marking the alternate tool early means its own CheckTouchesForJitter skips jitter
		// tracking.
		if(alternateTool != null){
			alternateTool.isAlternateTool = true;
		}
	}

	void Start(){
		Init();
	}

	public void StartCalibration(){
		// Started by name so that StopCoroutine("UpdateCalibration") in StopCalibration can end
		// it, which also skips the StartABTInput at its tail.
		StartCoroutine("UpdateCalibration");
		isCalibrating = true;
	}

	public void StopCalibration(){
		StopCoroutine("UpdateCalibration");
		calibrating = false;
	}

	/// <summary>
	/// Runs CalibratingInput once per frame, after rendering, until success or failure clears
	/// calibrating; it then switches to normal input only if the manager's active tool is this one.
	/// </summary>
	IEnumerator UpdateCalibration(){
		calibrating = true;

		do{
			yield return new WaitForEndOfFrame ();
			if(calibrating){
				CalibratingInput();
			}
		}while(calibrating);

		if(ABTManager.activeTool == this){
			StartABTInput();
		}
	}

	public void StartABTInput(){
		StartCoroutine("UpdateInput");
	}

	/// <summary>
	/// Loops with no exit of its own, checking input once per frame.
	/// </summary>
	IEnumerator UpdateInput(){
		while(true){
			yield return new WaitForEndOfFrame ();
			CheckForInput();
		}
	}

	protected virtual void Init(){
		// In finger mode a non-primary tool returns before any setup; the primary tool starts
		// two-finger input here, and because UpdateInput yields first, CalculateEdges below has
		// run before the first check.
		if(PersistentData.abtMode == PersistentData.ABTMode.FINGER){
			if(!isPrimaryTool){
				return;
			}

			ABTManager.RegisterPrimaryTool(this);
			twoFingerEnabled = true;
			StartABTInput();
		}

		ABTManager.InitializeTool(this);
		pointMatch = pointCloud.Count;

		CalculateEdges();
		CreateTrackingObject();

		if(errorHandler != null){
			errorHandler.transform.localScale = Vector3.one * 0.5f;
		}

		if(twoFingerDisplay != null){
			twoFingerDisplay.transform.localScale = Vector3.one * 0.5f;
			twoFingerDisplay.SetActive(false);
		}

		if(alternateTool != null){
			alternateTool.isAlternateTool = true;
		}

		ABTManager.StartJitterDetection();
	}

	void CreateFingerEdge(){
		pointMatch = 2;
		pointCombinations = new List<ABTEdge>();

		ABTEdge fEdge = new ABTEdge(0);
		fEdge.pointA = new ABTPoint(0, Vector2.zero);
		fEdge.pointB = new ABTPoint(1, Vector2.one);

		pointCombinations.Add(fEdge);
		forgiveness = 1000;
	}

	void CalculateEdges(){
		// DPI / 2.54 is pixels per centimetre, so cloud positions are read as centimetres; at 254
		// DPI a 2 cm edge becomes 200 pixels.
		float dpiToCM = PersistentData.DPI / 2.54f;
		toolMaxInput = pointCloud.Count;

		// Finger mode then replaces the cloud edges with one edge, from (0,0) to (1,1), that needs
		// 2 matches; with forgiveness 1000, almost any two-finger spread fits it.
		GetEdgeCombinations();
		if(twoFingerEnabled){
			CreateFingerEdge();
		}

		for(int i = 0; i < pointCombinations.Count; i++){
			Vector2 pA = pointCombinations[i].pointA.pointPosition * dpiToCM;
			Vector2 pB = pointCombinations[i].pointB.pointPosition * dpiToCM;
			pointCombinations[i].edgeDistance = Vector2.Distance(pA, pB);
		}

		pointCombinations.Sort();

		// Integer division marks the longest third: 4 points give 6 edges and 2 hypotenuses, 3
		// points give 1, and a single edge gives none.
		for(int i = 0; i < pointCombinations.Count; i++){
			if(i < pointCombinations.Count / 3){
				pointCombinations[i].isHypotenuse = true;
			}
		}

		if(twoFingerEnabled){
			return;
		}

		// Tools with more than 3 points need one edge fewer, so 5 points need 4 of 10 edges, and
		// such tools switch to RELAXED touch counting.
		if(pointCloud.Count > 3){
			pointMatch = pointCloud.Count -1;
		}

		if(pointCloud.Count > pointMatch){
			mode = TouchMode.RELAXED;
		}
	}

	void GetEdgeCombinations(){
		for(int i = 0; i < this.pointCloud.Count; i++){
			pointCloud[i].pointID = i;
		}

		for(int i = 0; i < this.pointCloud.Count; i++){
			for(int k = i + 1; k < this.pointCloud.Count; k++){	
				ABTEdge edge = new ABTEdge(0);
				edge.pointA = this.pointCloud[i];
				edge.pointB = this.pointCloud[k];
				this.pointCombinations.Add(edge);
			}
		}

		// With exactly one orientation edge, its angle in the cloud's local space is subtracted
		// from rotationOffset, so that edge's own slant cancels out when tracking.
		if(orientationEdges.Count == 1 && !twoFingerEnabled){
			for(int o = 0; o < this.orientationEdges.Count; o++){
				rotationOffset += -GetAngleOfLineBetweenTwoPoints(this.pointCloud[this.orientationEdges[o].point1], this.pointCloud[this.orientationEdges[o].point2]);
			}
		}
	}

	public void SetOrientation(Vector2 posOffset, float rotOffset){
		trackingPositionOffset = posOffset;
		rotationOffset = rotOffset;
		// The cached value is the base that AdjustRotation flips by 180 degrees.
		cacheRotation = rotationOffset;
		
		if(virtualTool != null){
			virtualTool.transform.localPosition = new Vector3(trackingPositionOffset.x, trackingPositionOffset.y, virtualTool.transform.localPosition.z);
		}
	}

	void CalibratingInput(){
		activePositionEdges = new List<ABTEdge>();
		activeOrientationEdges = new List<ABTEdge>();
		edgeList = new List<ABTEdge> ();

		List<Touch> abtInputs = new List<Touch> ();
		int cacheLength = Input.touches.Length;
		// Two-finger mode only reads the first two touches.
		if(twoFingerEnabled && cacheLength > 2){
			cacheLength = 2;
		}

		for(int i = 0; i < cacheLength; i++){
			if(Input.touches[i].phase != TouchPhase.Canceled && Input.touches[i].phase != TouchPhase.Ended){
				abtInputs.Add(Input.touches[i]);
			}
		}

		CheckTouchesForJitter(abtInputs);

		// calibrationTime counts only frames with at least one live touch; the first such frame
		// raises OnCalibrationStarted.
		if(abtInputs.Count > 0){
			calibrationTime++;
			if(!touchMatch){
				if(OnCalibrationStarted != null){
					OnCalibrationStarted(this);
				}
				touchMatch = true;
			}

			// A frame adds confidence only when the touch count suits the mode and enough cloud
			// edges were matched.
			if (TouchesMatched (abtInputs.Count)) {
				toleranceCount = 0;
				ParseTouchesToEdges (abtInputs);
				CompareEdgeList ();

				if(EdgesMatched()){
					calibrationConfidence++;
				}
			}

			if(calibrationTime < calibrationDuration){
				if(OnToolCalibrating != null){
					OnToolCalibrating(this, calibrationTime, calibrationDuration);
				}
			}

			// For example, 40 confident frames out of 50 register the tool, while 39 raise
			// OnCalibrationFailed; either way, clearing calibrating ends UpdateCalibration's loop.
			if(calibrationTime >= calibrationDuration){
				Debug.Log(calibrationConfidence + " - " + Mathf.RoundToInt(calibrationDuration * calibrationThreshold));
				if(calibrationConfidence >= Mathf.RoundToInt(calibrationDuration * calibrationThreshold)){
					calibrating = false;
					isCalibrating = false;
					calibrationConfidence = 0;
					calibrationTime = 0;
					RegisterTool();
					ResetCollection();
				}else{
					calibrating = false;
					calibrationConfidence = 0;
					calibrationTime = 0;
					if(OnCalibrationFailed != null){
						OnCalibrationFailed(this);
					}
					ResetCollection();
				}
			}
		}else if(touchMatch){
			if(calibrationConfidence < calibrationDuration){
				calibrationConfidence = 0;
				calibrationTime = 0;
				if(OnCalibrationCancelled != null){
					OnCalibrationCancelled(this);
				}
				ResetCollection();
			}
			touchMatch = false;
		}
	}

	void CheckForInput(){
		activePositionEdges = new List<ABTEdge>();
		activeOrientationEdges = new List<ABTEdge>();
		edgeList = new List<ABTEdge> ();

		// LostTracking clears prevFrameInput, so it fires once per loss, and toleranceCount only
		// resets on a matched frame.
		if(Input.touches.Length == 0 && prevFrameInput){
			if(toleranceCount >= errorTolerance){
				LostTracking();
				ResetCollection();
			}
			toleranceCount++;
		}

		List<Touch> abtInputs = new List<Touch> ();
		int cacheLength = Input.touches.Length;
		if(twoFingerEnabled && cacheLength > 2){
			cacheLength = 2;
		}
		for(int i = 0; i < cacheLength; i++){
			if(Input.touches[i].phase != TouchPhase.Canceled && Input.touches[i].phase != TouchPhase.Ended){
				abtInputs.Add(Input.touches[i]);
			}
		}

		// When another tool holds the manager, this one still reads touches but stops before
		// jitter checks and tracking.
		if(ABTManager.toolActive && ABTManager.activeTool != this){
			return;
		}

		CheckTouchesForJitter(abtInputs);

		if (TouchesMatched (abtInputs.Count)) {
			prevFrameInput = true;
			toleranceCount = 0;
			ParseTouchesToEdges (abtInputs);
			CompareEdgeList ();

			if(trackingWasLost){
				RegainedTracking();
			}

			UpdateTrackingObjectOrientation ();
		}
	}

	/// <summary>
	/// Applies only to a primary tool that has an alternate, while the manager allows it. A frame
	/// is flagged when the touch count changes right after a steady frame, or when a matching count
	/// differs from the last frame's count; a steady matching count records false.
	/// </summary>
	void CheckTouchesForJitter(List<Touch> touches){
		if(ABTManager.Instance.jitterDetection && !isAlternateTool && alternateTool != null){
			if(touches.Count > 0){
				if(prevFrameDetected && prevFrameTouchCount != touches.Count){
					DetectJitter(true);
				}
				prevFrameDetected = false;
			}

			if(TouchesMatched(touches.Count)){
				if(prevFrameTouchCount == touches.Count){
					DetectJitter(false);
					prevFrameDetected = true;
				}else{
					DetectJitter(true);
					prevFrameDetected = false;
				}
			}

			prevFrameTouchCount = touches.Count;
		}
	}

	void DetectJitter(bool detected){
		if(!jitterDetection){
			return;
		}

		// Once the collection is full, its flagged frames are counted. Reaching the threshold
		// opens help and turns detection off, so nothing more is written; falling short starts the
		// collection over.
		jitterCollection[jitterQueue] = detected;
		jitterQueue++;
		if(jitterQueue == jitterCollection.Length){
			float count = 0; 
			string debugStr = string.Empty;
			for(int i = 0; i < jitterCollection.Length; i++){
				if(jitterCollection[i]){
					count++;
				}
				debugStr += jitterCollection[i] + ", ";
			}

			Debug.Log(debugStr);

			if(count >= jitterThreshold){
				JitterDetected();
			}else{
				ResetCollection();
			}
		}
	}

	void ResetCollection(){
		jitterCollection = new bool[30];
		jitterQueue = 0;
		prevFrameDetected = false;
	}

	void JitterDetected(){
		if(ABTDeflectorController.Instance != null){
			PopupJitterHelp.Init(ABTDeflectorController.Instance.transform.parent.gameObject, OnJitterHelpComplete, OnJitterHelpCancel, ABTManager.selectedToolType);
		}else{
			PopupJitterHelp.Init(PersistentData.panelContainer, OnJitterHelpComplete, OnJitterHelpCancel, ABTManager.selectedToolType);
		}

		if(isCalibrating){
			ABTManager.StopCalibration();
		}
		ABTManager.Instance.jitterDetection = false;
		jitterDetection = false;
	}

	/// <summary>
	/// Outside calibration, this tool's offsets pass to the alternate tool, which is registered and
	/// started, and this object is destroyed; during calibration, calibration restarts instead.
	/// </summary>
	void OnJitterHelpComplete(){
		if(alternateTool != null && !isCalibrating){
			alternateTool.rotationOffset = rotationOffset;
			alternateTool.trackingPositionOffset = trackingPositionOffset;

			alternateTool.gameObject.SetActive(true);
			ABTManager.Instance.UpdateTool(alternateTool);
			ABTManager.RegisterTool(alternateTool);
			alternateTool.StartABTInput();
			ABTManager.Instance.StartTool();

			Destroy(this.gameObject);
		}else if(alternateTool != null && isCalibrating){
			ABTManager.StartCalibration();
		}
	}

	void OnJitterHelpCancel(){
		if(isCalibrating){
			ABTManager.StartCalibration();
		}
	}

	void ParseTouchesToEdges(List<Touch> abtInputs){
		// A fresh copy of the cloud edges each frame lets every cloud edge be used by at most one
		// touch edge.
		this.pointCombinationsRemaining = new List<ABTEdge>(this.pointCombinations);
		int max = 0;

		max = abtInputs.Count;

		if(max > toolMaxInput){
			max = toolMaxInput;
		}

		// n touches give n(n-1)/2 edges, so 4 touches give 6, sorted longest first like the cloud
		// edges.
		for(int i = 0; i < abtInputs.Count; i++){
			for(int k = i + 1; k < abtInputs.Count; k++){
				float edgeD = Vector2.Distance(abtInputs[i].position, abtInputs[k].position);
				ABTEdge edge = new ABTEdge(edgeD);
				edge.pointA = new ABTPoint(i, abtInputs[i].position);
				edge.pointB = new ABTPoint(k, abtInputs[k].position);
				this.edgeList.Add(edge);
			}
		}

		edgeList.Sort();
	}

	void CompareEdgeList(){
		for(int i = 0; i < edgeList.Count; i ++){
			// Uses the same longest-third rule as the cloud edges, so the flags line up when the
			// touch count equals the point count; in RELAXED mode, 4 touches of a 5-point tool
			// give 2 hypotenuses against the cloud's 3.
			if(i < edgeList.Count / 3){
				edgeList[i].isHypotenuse = true;
			}
			CheckInputAgainstCloud(edgeList[i]);
		}
	}

	/// <summary>
	/// The first remaining cloud edge within forgiveness that has the same flag wins and is
	/// removed; a cloud edge of 200 with forgiveness 40 accepts touch edges strictly between 160
	/// and 240.
	/// </summary>
	protected virtual void CheckInputAgainstCloud(ABTEdge inputEdge){
		for(int i = 0; i < pointCombinationsRemaining.Count; i++){
			if(inputEdge.edgeDistance < pointCombinationsRemaining[i].edgeDistance + forgiveness && inputEdge.edgeDistance > pointCombinationsRemaining[i].edgeDistance - forgiveness){
				if(pointCombinationsRemaining[i].isHypotenuse != inputEdge.isHypotenuse){
					continue;
				}
					
				// Tools with more than 3 points split the roles, so hypotenuses feed position and
				// the other edges feed orientation; smaller tools and finger mode send every match
				// to both.
				if(pointCloud.Count > 3 && !twoFingerEnabled){
					if(inputEdge.isHypotenuse){
						MatchPositionEdges(inputEdge, pointCombinationsRemaining[i]);
					}else{
						MatchOrientationEdges(inputEdge, pointCombinationsRemaining[i]);
					}
				}else{
					MatchPositionEdges(inputEdge, pointCombinationsRemaining[i]);
					MatchOrientationEdges(inputEdge, pointCombinationsRemaining[i]);
				}

				pointCombinationsRemaining.RemoveAt(i);
				break;
			}
		}
	}

	protected void MatchPositionEdges(ABTEdge inputEdge, ABTEdge cloudEdge){
		if(targetEdges.Count > 0){
			activePositionEdges.Add(inputEdge);
		}
	}

	protected void MatchOrientationEdges(ABTEdge inputEdge, ABTEdge cloudEdge){
		for(int i = 0; i < orientationEdges.Count; i++){
			// Keeps the touch edge when the cloud edge's endpoints form a configured orientation
			// pair, in either order.
			if(cloudEdge.pointA.pointID == orientationEdges[i].point1 && cloudEdge.pointB.pointID == orientationEdges[i].point2 ||
				cloudEdge.pointA.pointID == orientationEdges[i].point2 && cloudEdge.pointB.pointID == orientationEdges[i].point1){
				activeOrientationEdges.Add(inputEdge);
			}
		}
	}

	protected virtual void UpdateTrackingObjectOrientation(){
		Vector2 pos = new Vector2();
		Vector3 rot = new Vector3();

		for(int i = 0; i < activePositionEdges.Count; i++){
			if(i == 0){
				// Only the first position edge counts: its midpoint relative to the screen centre,
				// so touches at (100,200) and (300,400) on a 1024x768 screen give (-312,-84)
				// before scaling to UI units.
				pos = new Vector2((activePositionEdges[i].pointA.pointPosition.x + activePositionEdges[i].pointB.pointPosition.x)/2 - Screen.width/2, (activePositionEdges[i].pointA.pointPosition.y + activePositionEdges[i].pointB.pointPosition.y)/2 - Screen.height/2);
			}
		}
		pos = new Vector2(pos.x / PersistentData.screenToNGUIW, pos.y / PersistentData.screenToNGUIH);

		for(int i = 0; i < activeOrientationEdges.Count; i++){
			if(i == 0){
				rot.z =  GetAngleOfLineBetweenTwoPoints(activeOrientationEdges[i].pointA, activeOrientationEdges[i].pointB);
				float aDif = Mathf.Abs(rot.z - _lastAngle);
				// Atan2 yields -180 to 180 degrees, so a jump of 100 to 300 degrees from the last
				// angle is read as the touches swapping order, and the angle is recomputed with
				// the endpoints reversed.
				if(aDif > 100 && aDif < 300){
					rot.z = GetAngleOfLineBetweenTwoPoints(activeOrientationEdges[i].pointB, activeOrientationEdges[i].pointA);
				}
			}
		}

		// Keeps the last position when no position edge matched or the result is exactly zero;
		// both cases return before the rotation update and OnTrackingUpdate.
		if(_lastPosition != Vector2.zero && activePositionEdges.Count == 0){
			trackingObject.transform.localPosition = _lastPosition;
			return;
		}else if(pos == Vector2.zero && activePositionEdges.Count > 0){
			trackingObject.transform.localPosition = _lastPosition;
			return;
		}else{
			trackingObject.transform.localPosition = pos;
		}

		// Without an orientation edge this frame, the previous angle is reused.
		if(activeOrientationEdges.Count == 0 && _lastAngle != 0){
			rot.z = _lastAngle;
		}

		if(OnTrackingUpdate != null) {
			OnTrackingUpdate(pos, Quaternion.AngleAxis(rot.z + rotationOffset, Vector3.forward));
		}

		trackingObject.transform.localRotation = Quaternion.AngleAxis(rot.z + rotationOffset, Vector3.forward);

		_lastAngle = rot.z;
		_lastPosition = pos;
	}

	public void AdjustRotation(){
		// Euler z runs from 0 to 360; when the tool faces between 90 and 270 degrees, the offset
		// becomes the cached rotation minus 180.
		if(trackingObject.transform.localEulerAngles.z < 270){
			if(trackingObject.transform.localEulerAngles.z > 90){
				rotationOffset = cacheRotation - 180;
			}
		}
	}

	protected virtual float GetAngleOfLineBetweenTwoPoints(ABTPoint p1, ABTPoint p2){
		float xDiff = p2.pointPosition.x - p1.pointPosition.x;
		float yDiff = p2.pointPosition.y - p1.pointPosition.y;
		return Mathf.Atan2(yDiff, xDiff) * (180 / Mathf.PI);
	}

	/// <summary>
	/// Two-finger mode accepts exactly 2 touches, SUPERSTRICT needs every point, and RELAXED allows
	/// one missing, so a 5-point tool accepts 4 or 5.
	/// </summary>
	bool TouchesMatched(int numTouches){
		bool matched = false;

		if(twoFingerEnabled && numTouches == 2){
			matched = true;
		}else if(mode == TouchMode.SUPERSTRICT){
			if(numTouches == pointCloud.Count){
				matched = true;
			}
		}else if(mode == TouchMode.RELAXED){
			if(numTouches == pointCloud.Count || numTouches == pointCloud.Count - 1){
				matched = true;
			}
		}

		return matched;
	}

	/// <summary>
	/// Matched edges equal the total minus those remaining; a 5-point tool with 10 edges and
	/// pointMatch 4 may leave at most 6, and a one-edge cloud needs that edge matched.
	/// </summary>
	bool EdgesMatched(){
		bool matched = false;
		if(pointCombinations.Count == 1 && pointCombinationsRemaining.Count == 0){
			matched = true;
		}else if(pointCombinations.Count - pointCombinationsRemaining.Count >= pointMatch){
			matched = true;
		}
		return matched;
	}

	void CreateTrackingObject(){
		trackingObject = new GameObject();
		trackingObject.transform.parent = transform;
		trackingObject.transform.localScale = Vector3.one;
		trackingObject.name = "Tracking Object";
		// Parenting virtualTool under the tracking object makes it follow each tracking update,
		// offset by trackingPositionOffset.
		virtualTool.transform.parent = trackingObject.transform;
		virtualTool.transform.localPosition = new Vector3(trackingPositionOffset.x, trackingPositionOffset.y, virtualTool.transform.localPosition.z);
	}

	public virtual void RegisterTool(){
		calibrating = false;
		// Registers only when the manager has no tool yet; finger mode then fades in the
		// two-finger display.
		if(!ABTManager.ToolRegistered()){
			ABTManager.RegisterTool(this);
			if(OnToolRegistered != null){
				OnToolRegistered();
			}
			if(PersistentData.abtMode == PersistentData.ABTMode.FINGER){
				if(twoFingerDisplay != null){
					ShowTwoFingerDisplay();
				}
			}
		}
	}

	protected virtual void LostTracking(){
		// Setting this makes the next matched frame in CheckForInput call RegainedTracking.
		trackingWasLost = true;
		prevFrameInput = false;
		ABTManager.TrackingLost();
		if(OnTrackingLost != null) {
			OnTrackingLost ();
		}

		if(errorHandler != null && ABTManager.Instance.errorActive && PersistentData.abtMode == PersistentData.ABTMode.NORMAL){
			ShowError();
		}
	}

	protected virtual void RegainedTracking(){
		ABTManager.TrackingRegained();
		if(OnTrackingRegained != null) {
			OnTrackingRegained ();
		}
		trackingWasLost = false;

		if(errorHandler != null && ABTManager.Instance.errorActive && PersistentData.abtMode == PersistentData.ABTMode.NORMAL){
			HideError();
		}
	}

	public void ShowError(){
		// Fades the error in from alpha 0 to 1 over 0.3 seconds; HideError deactivates it with no
		// fade.
		ElletecHelper.Tween<TweenAlpha>(errorHandler, 0, 1, 0.3f);
	}

	public void HideError(){
		errorHandler.SetActive(false);
	}

	public void ShowTwoFingerDisplay(){
		ElletecHelper.Tween<TweenAlpha>(twoFingerDisplay, 0, 1f, 0.3f);
	}

	public void HideTwoFingerDisplay(){
		twoFingerDisplay.SetActive(false);
	}
	#endregion
}
