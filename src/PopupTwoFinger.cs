/*
 * Two-finger ABT popup created by static Init, which keeps a single callback in a static. It fades
 * in and wires its confirm button only after the fade. A press fades it out, and then the code
 * calibrates the primary tool, invokes the callback and destroys the popup.
 */
using UnityEngine;

public class PopupTwoFinger : MonoBehaviour
{
	protected static string prefab = "General/Prefabs/General/ABT 2 Finger Popup/ABT 2 Finger Popup";
	private static PopupTwoFinger Instance;
	
	public GameObject confirmButton;

	private static System.Action _callback;
	public static void Init(GameObject container, System.Action callback)
	{
		_callback = callback;
		ElletecHelper.CreatePopup<PopupTwoFinger>(container, prefab, ref Instance);
		Instance.OnInit();
	}
	
	public void OnInit()
	{
		Intro();
	}

	void Intro()
	{
		ElletecHelper.Tween<TweenAlpha>(gameObject, 0f, 1f, 0.6f, null, new EventDelegate(OnIntroComplete));
	}
	
	private void OnIntroComplete()
	{
		UIEventListener.Get(confirmButton).onPress += OnConfirmPress;
	}
	
	private void OnConfirmPress(GameObject go, bool state)
	{
		if (state) 
		{
			Outro();
			// Unhooking at once keeps further presses during the fade-out from starting another
			// Outro.
			UIEventListener.Get(confirmButton).onPress -= OnConfirmPress;
		}
	}

	private void Outro()
	{
		ElletecHelper.Tween<TweenAlpha>(gameObject, 1f, 0f, 0.6f, null, new EventDelegate(OnOutroComplete));
	}
	
	private void OnOutroComplete()
	{
		ABTManager.CalibratePrimaryTool();
		// Invoked with no null check, so Init must be given a non-null callback.
		_callback();
		Destroy(gameObject);
	}
	
	void OnDestroy()
	{
		UIEventListener.Get(confirmButton).onPress -= OnConfirmPress;
	}
}
