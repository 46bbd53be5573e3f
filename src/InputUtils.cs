using UnityEngine;

public static class InputUtils
{

	/// <summary>
	/// This fixes the issue where the delta position variable 
	/// would not be updated if the frame rate is lowered (eg. vector is very large once the frame rate is returned to normal).
	/// </summary>
	/// <returns>The touch delta.</returns>
	/// <param name="aTouch">A touch.</param>
	public static Vector2 FixedTouchDelta(this Touch aTouch) 
	{
		// Rescales the touch movement to this frame's duration, e.g. a frame of 0.016 s against a
		// touch delta time of 0.032 s halves the delta.
		float moveMag = Time.deltaTime / aTouch.deltaTime;
		// A zero touch delta time gives NaN or infinity, and then the raw delta is used unchanged.
		if(moveMag == 0 || float.IsNaN(moveMag) || float.IsInfinity(moveMag))
			moveMag = 1;
		return aTouch.deltaPosition * moveMag;
	}

	public static InputLayer GetInputLayer(string layerName)
	{
		return Utils.GetComponent<InputLayer>(layerName);
	}

}
