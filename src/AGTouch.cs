/*
 * Holds one touch point as a position kept in both 2D and 3D form, its touch phase and an
 * EndedFromMove flag, plus static helpers that turn phases into names and back.
 */
using System;
using UnityEngine;

public class AGTouch {
	private Vector2 positionAs2d;
	private Vector3 positionAs3d;
	private TouchPhase phase;
	private bool endedFromMove = false;

	public AGTouch() {
		// A new touch starts as Canceled, the same value ToString reports as "Undefined".
		this.phase = TouchPhase.Canceled;
	}

	public Vector2 Position2 {
		set {
			this.positionAs2d = value;
			this.positionAs3d.x = this.positionAs2d.x;
			this.positionAs3d.y = this.positionAs2d.y;
			// Setting the 2D form forces z to zero, so Position3 read afterwards always lies on
			// the z = 0 plane.
			this.positionAs3d.z = 0;
		}

		get {
			return this.positionAs2d;
		}
	}

	public Vector3 Position3 {
		set {
			this.positionAs3d = value;
			// Only x and y are copied, so z lives only in the 3D field and is dropped when
			// Position2 is read.
			this.positionAs2d.x = this.positionAs3d.x;
			this.positionAs2d.y = this.positionAs3d.y;
		}

		get {
			return this.positionAs3d;
		}
	}

	public TouchPhase Phase {
		set {
			this.phase = value;
		}

		get {
			return this.phase;
		}
	}
	
	public bool EndedFromMove {
		set {
			this.endedFromMove = value;
		}
		
		get {
			return this.endedFromMove;
		}
	}
	
	public bool Equals(AGTouch other) {
		var thisPos = this.Position2;
		var otherPos = other.Position2;
		// Compares phase and exact x and y floats; z and EndedFromMove are ignored, and a null
		// other throws when its Position2 is read.
		return this.Phase == other.Phase && thisPos.x.Equals(otherPos.x) && thisPos.y.Equals(otherPos.y);
	} 
	
	public static string ToString(TouchPhase phase) {
		switch (phase) {
			case TouchPhase.Began:	
				return "Began";
			case TouchPhase.Ended:
				return "Ended";
			case TouchPhase.Stationary:
				return "Stationary";
			case TouchPhase.Moved:
				return "Moved";
			default:
				// Canceled lands here too, so ToString and ToTouchPhase do not round-trip it.
				return "Undefined";
		}
	}
	
	public static TouchPhase ToTouchPhase(string phaseAsString) {
		switch (phaseAsString) {
			case "Began":	
				return TouchPhase.Began;
			case "Ended":
				return TouchPhase.Ended;
			case "Stationary":
				return TouchPhase.Stationary;
			case "Moved":
				return TouchPhase.Moved;
			default:
				// Assertion.Assert throws InvalidOperationException for false, so an unrecognised
				// name ends in that exception.
				Assertion.Assert(false, "Can't identify what phase: " + phaseAsString);
				return TouchPhase.Canceled;
		}
	}
}
