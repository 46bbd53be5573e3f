/*
 * Dispatches a named event to configured receivers: each entry whose eventName matches gets its
 * functionName called through SendMessage, and targets lacking that method are skipped without
 * error.
 */
using UnityEngine;

public class EventHandler : MonoBehaviour
{
    [SerializeField] private Receiver[] receivers;

    private void OnDestroy()
    {
        receivers = null;
    }

    /// <summary>
    /// Every matching entry fires in array order, so duplicate entries send the message more than
    /// once.
    /// </summary>
    private void EventTriggeredHandler(string eventName)
    {
        for (int i = 0; i < receivers.Length; i++)
        {
            if (receivers[i].eventName == eventName)
            {
                receivers[i].receiver.SendMessage(receivers[i].functionName, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    [System.Serializable]
    public class Receiver
    {
        public string eventName;
        public GameObject receiver;
        public string functionName;
    }
}
