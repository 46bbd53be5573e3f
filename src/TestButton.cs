using UnityEngine;

/// <summary>
/// This is here to test if clicking works.
/// </summary>
public class TestButton : MonoBehaviour {
	
	#region Event Handlers
	
	/// <summary>
	/// Debug log used to confirm that a click reached this object.
	/// </summary>
	private void OnClickedHandler() {
		
		Debug.Log("Clicked!");
	}
	
	#endregion
}
