/*
 * Turns the mouse into touch data: each Update call, while activated, reads mouse buttons 0 and 1
 * into a two-slot AGTouch array. Each slot gets a Began, Moved, Stationary, Ended or Canceled
 * phase, and the slots share a drag vector and a quick-tap flag. A press that raycasts from the UI
 * camera onto a UI-tagged collider cancels both slots, and they stay canceled until no held button
 * is over such a collider. Releasing a button casts a ray from the main camera and fires
 * TriggerHandler on sensor-tagged colliders, using 2D, 3D or both raycasts as chosen at
 * construction.
 */
using UnityEngine;

/// <summary>
/// 	This script allows developers to test input from the PC's mouse
/// 	The mouse will be interpreted as single touch input and translated
/// 	into input the Unity's Touch class.
/// </summary>
public class AGClickTouchProducer : AGTouchProducer {

	/// <summary>
	/// Slot i holds the state of mouse button i, so the two slots cover buttons 0 and 1.
	/// </summary>
	AGTouch[] touchArray;

	private bool activated;

	private bool mode2DActivated;
	private bool mode3DActivated;
	
	public AGClickTouchProducer(bool mode2D, bool mode3D)
	{
		mode2DActivated = mode2D;
		mode3DActivated = mode3D;
		// Keeps the field's starting dead zone so that a release can restore it after a drag has
		// lowered it.
		initialDeadZone = deadZone;
		quickTapVelocity = 0.5f;
		touchArray = new AGTouch[2];
		for(int i=0; i<touchArray.Length; i++)
			touchArray[i] = new AGTouch();
		Activate ();
	}

	// Interface methods 
	public AGTouch[] GetTouches()
	{
		return touchArray;
	}

	#region Private Members
	
	void UpdatePhase()
	{
		// While a press is on the UI, each held button is checked again, and any hit returns early
		// with both slots left Canceled for this frame.
		if(uiTouched)
		{
			for(int i=0; i<touchArray.Length; i++)
			{
				UpdatePositions(i);
				if(Input.GetMouseButtonDown(i) || Input.GetMouseButton(i))
				{
					if(DetectUI(i))
						return;
				}
			}
			uiTouched = false;
		}
		
		// The quick-tap flag lasts quickTapVelocity seconds after the last press; for a press at
		// 2.0 it clears on the first frame after 2.5.
		if(quickTapActivated && Time.time - lastQuickTapTime > quickTapVelocity)
			quickTapActivated = false;
		
		for(int i=0; i<touchArray.Length; i++)
		{
			UpdatePositions(i);
			
			if(Input.GetMouseButtonDown(i))
			{
				if(DetectUI(i))
				{
					continue; // simulate no touch
				}
				else
				{
					dragInput = Vector2.zero;
					touchArray[i].Phase = TouchPhase.Began;
					touchArray[i].EndedFromMove = false;
					DetectQuickTap(Time.time);
				}
			}
			else if(Input.GetMouseButtonUp(i))
			{
				deadZone = initialDeadZone;
				dragInput = Vector2.zero;
				ResolveEndedFromMoveFlag( touchArray[i] );
				// Ended lasts a single frame, because on the next frame with the button up this
				// slot falls to the Canceled branch.
				touchArray[i].Phase = TouchPhase.Ended;
				// Position2 is passed with z set to 0 as the screen point for the sensor raycast.
				TriggerSensors(new Vector3(touchArray[i].Position2.x, touchArray[i].Position2.y, 0));
			}
			else if(Input.GetMouseButton(i))
			{
				dragInput = new Vector2(Input.GetAxis( mouse_x ), Input.GetAxis( mouse_y ));
				// A move of (0.3, 0.4) has magnitude 0.5, which is under the 0.7 dead zone, so it
				// reads as Stationary with no drag.
				if(dragInput.magnitude < deadZone)
				{
					dragInput = Vector2.zero;
					ResolveEndedFromMoveFlag( touchArray[i] );
					touchArray[i].Phase = TouchPhase.Stationary;
				}
				else
				{
					// Lowering the dead zone to -10000 lets every magnitude pass, so the rest of
					// this press stays Moved until a release restores initialDeadZone.
					deadZone = -10000;
					// With deadZone at -10000 the length becomes (m + 10000) / 10001, so a move of
					// magnitude 1 stays 1 and a move of 0.8 becomes about 0.99998, keeping its
					// direction.
					dragInput = dragInput.normalized * ( (dragInput.magnitude - deadZone) / (1 - deadZone) );
					touchArray[i].Phase = TouchPhase.Moved;
				}
			}
			else
			{
				// With no activity on this button the slot is Canceled, and GetTouchCount treats
				// Canceled as no touch.
				touchArray[i].Phase = TouchPhase.Canceled;
			}
		}
	}
	
	private string mouse_x = "Mouse X";
	private string mouse_y = "Mouse Y";
	private Vector2 dragInput;
	private float deadZone = 0.7f;
	private float initialDeadZone;

	private Camera uiCamera;
	public void SetUICamera(Camera uiCamRef)
	{
		uiCamera = uiCamRef;
	}

	/// <summary>
	/// Gets the number of active touches.
	/// </summary>
	/// <returns>The touch count.</returns>
	public int GetTouchCount()
	{
		// Began, Moved, Stationary and Ended slots all count, so a just-released button still
		// counts during its Ended frame.
		int touchCount = 0;
		for(int i=0; i<touchArray.Length; i++)
		{
			if(touchArray[i].Phase != TouchPhase.Canceled)
				touchCount++;
		}
		return touchCount;
	}

	public Vector2 GetDragInput()
	{
		return dragInput;
	}

	public bool HasQuickTapped()
	{
		return quickTapActivated;
	}

	#endregion


	#region Public Methods

	public void Activate()
	{
		activated = true;	
	}
	
	public void Deactivate()
	{
		activated = false;
	}

	/// <summary>
	/// Must run once per frame, because the mouse down and up checks only hold during the frame in
	/// which the change happens.
	/// </summary>
	public void Update()
	{
		if(activated)
			UpdatePhase();
	}

	#endregion
	
	/// <summary>
	/// Determines if the touch can end from move based
	/// on the current touch's phase
	/// </summary>
	/// <param name="touch">Touch.</param>
	void ResolveEndedFromMoveFlag(AGTouch touch)
	{
		if(touch.Phase == TouchPhase.Moved)
		{
			// The touch was moved and has just stopped 
			// due to hitting a deadzone;
			// flag it to let the released phase know that it comes
			// from a stationary/moved phase
			touch.EndedFromMove = true;	
		}
	}

	private void UpdatePositions(int mouseBtnIndex)
	{
		touchArray[mouseBtnIndex].Position2 = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		touchArray[mouseBtnIndex].Position3 = Input.mousePosition;
	}

	float quickTapVelocity = 0.5f;
	float lastQuickTapTime = 0;
	bool quickTapActivated = false;
	private void DetectQuickTap(float tapTime)
	{
		// A press within quickTapVelocity seconds of the previous press sets the flag; presses at
		// 1.0 and 1.3 give 0.3, which is within 0.5.
		if(tapTime - lastQuickTapTime <= quickTapVelocity)
		{
			quickTapActivated = true;
			lastQuickTapTime = Time.time;
		}
		else
		{
			quickTapActivated = false;
		}
		lastQuickTapTime = Time.time;
	}

	private bool uiTouched;
	/// <summary>
	/// Returns true only when a UI camera is set and its ray through the button's position hits a
	/// collider tagged InputUITag; in that case it cancels both slots and clears the quick-tap
	/// timing.
	/// </summary>
	private bool DetectUI(int mouseBtnIndex)
	{
		if(uiCamera != null)
		{
			Ray ray = uiCamera.ScreenPointToRay(touchArray[mouseBtnIndex].Position3);

			RaycastHit rayHit;
			if(Physics.Raycast(ray, out rayHit, Mathf.Infinity)) 
			{
				if(rayHit.collider != null && rayHit.collider.tag == StringConstants.InputUITag)
				{
					for(int i=0; i<touchArray.Length; i++)
						touchArray[i].Phase = TouchPhase.Canceled;
					
					uiTouched = true;
					
					lastQuickTapTime = 0;
					quickTapActivated = false;
					return true;
				}
			}
		}
		return false;
	}

	private void TriggerSensors(Vector3 touchPoint)
	{
		if(Camera.main == null)
			return;

		Ray ray = Camera.main.ScreenPointToRay(touchPoint);

		// Set when a 2D sensor fires, so the 3D pass runs only when no 2D sensor fired for this
		// release.
		bool rayHit = false;
		// 2D mode raycast
		if(mode2DActivated)
		{
			// Every sensor-tagged collider along the ray is triggered, not just the nearest one.
			RaycastHit2D[] hit2D = Physics2D.GetRayIntersectionAll(ray, Mathf.Infinity);
			if(hit2D != null && hit2D.Length > 0)
			{
				for(int i=0; i<hit2D.Length; i++)
				{
					if(hit2D[i].collider.tag == StringConstants.InputTriggerSensor)
					{
						TriggerHandler th = hit2D[i].collider.GetComponent<TriggerHandler>();
						th.Trigger();
						rayHit = true;
					}
				}
			}
		}

		// 3D mode raycast
		if(mode3DActivated && !rayHit)
		{
			RaycastHit[] hit = Physics.RaycastAll(ray, Mathf.Infinity);
			if(hit != null && hit.Length > 0)
			{
				for(int i=0; i<hit.Length; i++)
				{
					if(hit[i].collider.tag == StringConstants.InputTriggerSensor)
					{
						TriggerHandler th = hit[i].collider.GetComponent<TriggerHandler>();
						th.Trigger();
					}
				}
			}
		}
	}

}
