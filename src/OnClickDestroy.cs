/*
 * Destroys the target object when the assigned button is clicked. The handler is attached in Start
 * and never removed.
 */
using UnityEngine;

public class OnClickDestroy : MonoBehaviour
{
	public GameObject button;
	public GameObject targetGameobject;
	
	void Start()
	{
		UIEventListener.Get( button ).onClick += OnButtonClick;
	}
	
	void OnButtonClick( GameObject go )
	{
		Destroy( targetGameobject );
	}
}
