/*
 * Jitter help popup that shows one of three help images, chosen by tool type. Init stores both
 * callbacks and the type in statics, builds the instance through CreatePopup, then fades it in,
 * pausing the deflector game if a mini-game exists. Buttons are wired only after the fade-in.
 * Either press, with exactly one touch down, calls its callback and fades out, after which the
 * game resumes and the popup is destroyed.
 */
using UnityEngine;

public class PopupJitterHelp : MonoBehaviour
{
	protected static string prefab = "General/Prefabs/PowerBricks/CalibrationHelp/Jitter Help Popup";
	private static PopupJitterHelp Instance;
	public GameObject spyderHelp;
	public GameObject drillexHelp;
	public GameObject intelWindowHelp;
	
	public GameObject confirmButton;
	public GameObject cancelButton;

	private static System.Action _confirmCallback;
	private static System.Action _cancelCallback;
	private static ABTType _type;

	public static void Init(GameObject container, System.Action confirmCallback, System.Action cancelCallback, ABTType type)
	{
		_confirmCallback = confirmCallback;
		_cancelCallback = cancelCallback;
		ElletecHelper.CreatePopup<PopupJitterHelp>(container, prefab, ref Instance);
		// The type must be set before OnInit, because SetHelpImage reads it.
		_type = type;
		Instance.OnInit();
	}
	
	public void OnInit()
	{
		SetHelpImage();
		Intro();
	}

	void Intro()
	{
		if (MiniGame.Instance != null) 
		{
			DeflectorMinigame.PauseGame();
		}

		ElletecHelper.Tween<TweenAlpha>(gameObject, 0f, 1f, 0.6f, null, new EventDelegate(OnIntroComplete));
	}

	void SetHelpImage()
	{
		// All three images are hidden first, so any other type shows no image.
		drillexHelp.SetActive(false);
		spyderHelp.SetActive(false);
		intelWindowHelp.SetActive(false);
		
		switch(_type)
		{
		case ABTType.SPYDER:
			spyderHelp.SetActive(true);
			break;
		case ABTType.DRILLEX:
			drillexHelp.SetActive(true);
			break;
		case ABTType.WINDOW:
			intelWindowHelp.SetActive(true);
			break;
		}
	}
	
	private void OnIntroComplete()
	{
		UIEventListener.Get(confirmButton).onPress += OnConfirmPress;
		UIEventListener.Get(cancelButton).onPress += OnCancelPress;
	}

	private void OnConfirmPress(GameObject go, bool state)
	{
		Debug.Log ("Confirm Clicked");
		// A press counts only on press-down while exactly one finger is touching.
		if (state && Input.touchCount == 1)
		{
			if (_confirmCallback != null) _confirmCallback();
			Outro();
			// Unhooking both buttons at once keeps a second press during the fade-out from firing
			// a callback again.
			RemoveListeners();
		}
	}

	private void OnCancelPress(GameObject go, bool state)
	{
		if (state && Input.touchCount == 1)
		{
			if (_cancelCallback != null) _cancelCallback();
			Outro();
			RemoveListeners();
		}
	}
	
	private void Outro()
	{
		ElletecHelper.Tween<TweenAlpha>(gameObject, 1f, 0f, 0.6f, null, new EventDelegate(OnOutroComplete));
	}
	
	private void OnOutroComplete()
	{
		if (MiniGame.Instance != null) 
		{
			DeflectorMinigame.ResumeGame();
		}
		
		Destroy(gameObject);
	}
	
	void OnDestroy()
	{
		UIEventListener.Get(confirmButton).onPress -= OnConfirmPress;
		// Clears the static reference so nothing points at the destroyed popup.
		Instance = null;
	}

	private void RemoveListeners()
	{
		UIEventListener.Get(confirmButton).onPress -= OnConfirmPress;
		UIEventListener.Get(cancelButton).onPress -= OnCancelPress;
	}
}
