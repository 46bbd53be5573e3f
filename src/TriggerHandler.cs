/*
 * Fires a trigger in two ways: first it raises OnTriggered for code subscribers, then it sends
 * each receiver's function name as a message to that receiver's GameObject.
 */
using UnityEngine;

/// <summary>
/// Triggers game objects/events when it is trigger through the GetMouseDown(){} inputs
/// </summary>
public class TriggerHandler : MonoBehaviour {

	[System.Serializable]
	private class EventReceiver
	{
		public GameObject receiverObject;
		public string functionName = "Name of the function to be called";
	}

	public delegate void OnTriggerHandler();
	public event OnTriggerHandler OnTriggered;

	[SerializeField] private EventReceiver[] eventReceivers;

	void OnDestroy()
	{
		// Clearing the event on destroy drops the subscriber references it held.
		OnTriggered = null;
	}

	public void Trigger()
	{
		if(OnTriggered != null)
			OnTriggered();

		for(int i=0; i<eventReceivers.Length; i++)
		{
			GameObject receiverObject = eventReceivers[i].receiverObject;
			string functionName = eventReceivers[i].functionName;
			// Receivers with no object or an empty function name are skipped.
			if(receiverObject != null && functionName.Length > 0)
			{
				// With DontRequireReceiver, a target that has no matching method is skipped
				// without an error.
				receiverObject.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

}
