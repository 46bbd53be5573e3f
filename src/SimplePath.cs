/*
 * Moves the object through a looping list of waypoint transforms by interpolating between a
 * previous and a next position, optionally holding chosen axes fixed. Initialize places it on the
 * first waypoint and targets the second without starting. Update moves it only while activated. On
 * reaching a waypoint it raises onReachedWaypoint on every frame but never advances by itself, so
 * listeners must call Next to continue.
 */
using System;
using UnityEngine;

public class SimplePath : MonoBehaviour {

	[SerializeField] private Transform[] path;
	[SerializeField] private float moveSpeed;
	[SerializeField] private RotateMode rotate = RotateMode.None;
	[SerializeField] private bool constantSpeed = false;
	[SerializeField] private bool startAtAwake = false;
	[SerializeField] private LockedCoordinates lockedAxis;
	
	private bool activated;
	
	private int targetPositionIndex = 0;
	private float lerpTime;
	private Vector3 previousWaypont;
	private Vector3 nextWaypoint;
	private Transform myTransform;
	private bool switchD;

	
	
	public enum RotateMode {
		None,
		Snap,
		Smoot
	}

	[Serializable]
	public class LockedCoordinates {
		public bool x;
		public bool y;
		public bool z;
	}

	public delegate void ReachedWaypointEvent();
	public event ReachedWaypointEvent onReachedWaypoint;

	void Awake () {
		activated = startAtAwake;

		myTransform = transform;
	}

	private void OnDestroy(){
		onReachedWaypoint = null;
	}

	void Update () {

		if(!activated){
			return;
		}

		UpdatePosition();
	}


	public void Initialize(){
		
		lerpTime = 0;
		switchD = false;
		activated = false;
		targetPositionIndex = 0;
		nextWaypoint = path[targetPositionIndex].position;
		myTransform.position = GetLockedVector3(nextWaypoint);

		Next(false);
	}
	
	public void Activate(){
		activated = true;
	}

	public void Deactivate(){
		activated = false;
	}

	
	public void Next(bool activate = true){
		if(activate){
			Activate();
		}

		++targetPositionIndex;

		if(targetPositionIndex >= path.Length){
			targetPositionIndex = 0;
		}

		previousWaypont = nextWaypoint;
		nextWaypoint = path[targetPositionIndex].position;

		// Progress resumes from the current x coordinate only: going from x 0 to 10 while at x 4
		// gives 0.4; if both waypoints share x, InverseLerp returns 0.
		lerpTime = Mathf.Abs(Mathf.InverseLerp(previousWaypont.x, nextWaypoint.x, myTransform.position.x));

		SnapRotate();
	}

	public void SetMoveSpeed(float speed){
		moveSpeed = speed;
	}

	private void UpdatePosition(){

	    if(constantSpeed){
	    	
    		float distance = Vector3.Distance(previousWaypont, nextWaypoint);
    		// Divides distance moved by segment length, so speed 5 on a 10-unit segment adds 0.5
    		// per second; otherwise each segment takes one second.
    		lerpTime += (moveSpeed * Time.deltaTime)/distance;
    	}
    	else{
    		lerpTime += Time.deltaTime;
    	}
    	
		// Vector3.Lerp clamps t to 0..1, so overshoot holds the object at the waypoint.
		myTransform.position =  GetLockedVector3(Vector3.Lerp(previousWaypont, nextWaypoint, lerpTime));
		
		if(lerpTime >= 1){
			if(onReachedWaypoint != null){
				onReachedWaypoint();
			}
		}
	}


	public void SnapRotate(){
		myTransform.rotation = Quaternion.Euler(0,0,0);
		switchD = !switchD;
	}


	/// <summary>
	/// Each locked axis keeps the object's current coordinate, ignoring the given value.
	/// </summary>
	private Vector3 GetLockedVector3(Vector3 position){

		Vector3 lockedVector3 = position;

		if(lockedAxis.x){
			lockedVector3.x = myTransform.position.x;
		}

		if(lockedAxis.y){
			lockedVector3.y = myTransform.position.y;
		}

		if(lockedAxis.z){
			lockedVector3.z = myTransform.position.z;
		}

		return lockedVector3;
	}
}
