/*
 * Receives NGUI-style event messages, and when the one configured trigger fires and the top input
 * layer's object name equals layerName, sends functionName through SendMessage to the target or
 * its whole hierarchy, then raises OnInputEvent.
 */
using UnityEngine;

public class InputHandler : MonoBehaviour
{
	public delegate void OnInputDelegate();
	public event OnInputDelegate OnInputEvent;
	
	[SerializeField]
	private string layerName;

	[SerializeField]
	private GameObject target;
	
	[SerializeField]
	public string functionName;
	
	[SerializeField]
	public UIButtonMessage.Trigger trigger;
	
	[SerializeField]
	public bool includeChildren = false;
	
	private bool mStarted = false;
	private bool mHighlighted = false;
	
	void Start ()
	{
		mStarted = true;
	}

	void OnDestroy ()
	{
		OnInputEvent = null;	
	}
	
	void OnEnable ()
	{
		// Re-checks hover when re-enabled, since hover changes were not tracked while disabled.
		if (mStarted && mHighlighted)
		{
			OnHover(UICamera.IsHighlighted(gameObject));
		}
	}
	
	void OnHover (bool isOver)
	{
		if (enabled)
		{
			if ((isOver && trigger == UIButtonMessage.Trigger.OnMouseOver) ||
				(!isOver && trigger == UIButtonMessage.Trigger.OnMouseOut))
			{
				Send();
			}
			mHighlighted = isOver;
		}
	}

	void OnPress (bool isPressed)
	{
		if (enabled)
		{
			if ((isPressed && trigger == UIButtonMessage.Trigger.OnPress) || 
				(!isPressed && trigger == UIButtonMessage.Trigger.OnRelease))
			{
				Send();
			}
		}
	}
	
	void OnClick ()
	{
		if (enabled && trigger == UIButtonMessage.Trigger.OnClick)
		{
			Send();
		}
	}

	void OnDoubleClick ()
	{
		if (enabled && trigger == UIButtonMessage.Trigger.OnDoubleClick)
		{
			Send();
		}
	}
	
	void Send ()
	{
		// With no function name, nothing is sent and OnInputEvent is not raised either.
		if (string.IsNullOrEmpty(functionName)) return;
		
		if (!IsInputValid())
		{
			return;
		}
		
		if (target == null)
		{
			// The fallback is stored, so the target stays this object from then on.
			target = gameObject;
		}
		
		if (includeChildren)
		{
			// GetComponentsInChildren includes the target itself and, by default, only active
			// children.
			Transform[] list = target.GetComponentsInChildren<Transform>();

			for (int i = 0, imax = list.Length; i < imax; ++i)
			{
				Transform t = list[i];
				// Each receiver gets this handler's object as the argument, not the target.
				t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
		
		if (OnInputEvent != null)
		{
			OnInputEvent();
		}
	}
	
	private bool IsInputValid()
	{
		// Exact, case-sensitive match between the top layer's object name and layerName.
		return InputLayerStack.Instance.Top().gameObject.name.Equals(layerName);
	}
}
