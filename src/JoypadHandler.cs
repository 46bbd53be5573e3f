using UnityEngine;

/// <summary>
/// One on-screen direction pad of the direction-prompt game. Pressing one of its four buttons
/// raises OnJoypadClickedEvent with this pad's key (1 = left pad, 2 = right pad) and the button
/// code (1 = up, 2 = down, 3 = left, 4 = right), the same codes the keyboard fallback in InputState
/// sends.
/// </summary>
public class JoypadHandler : MonoBehaviour
{
	public delegate void OnJoypadClickedDelegate(int joypadKey, int btnCode);
	public event OnJoypadClickedDelegate OnJoypadClickedEvent;
	
	[SerializeField]
	private int joypadKey = 1;
	
	[SerializeField]
	private GameObject upButton;
	[SerializeField]
	private GameObject downButton;
	[SerializeField]
	private GameObject leftButton;
	[SerializeField]
	private GameObject rightButton;
	
	void Start()
	{
		Listen(upButton);
		Listen(downButton);
		Listen(leftButton);
		Listen(rightButton);
	}
	
	void OnDestroy()
	{
		OnJoypadClickedEvent = null;
	}
	
	private void Listen(GameObject button)
	{
		if (button != null)
		{
			UIEventListener.Get(button).onPress += OnButtonPress;
		}
	}
	
	/// <summary>
	/// The press counts when the finger goes down, not when it is lifted.
	/// </summary>
	private void OnButtonPress(GameObject button, bool isPressed)
	{
		if (!isPressed || OnJoypadClickedEvent == null)
		{
			return;
		}
		
		int btnCode = 0;
		if (button == upButton)
		{
			btnCode = 1;
		}
		else if (button == downButton)
		{
			btnCode = 2;
		}
		else if (button == leftButton)
		{
			btnCode = 3;
		}
		else if (button == rightButton)
		{
			btnCode = 4;
		}
		
		if (btnCode != 0)
		{
			OnJoypadClickedEvent(joypadKey, btnCode);
		}
	}
}
