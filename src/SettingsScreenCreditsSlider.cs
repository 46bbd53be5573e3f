/*
 * Pages through a horizontal strip of credit frames on swipes while the active flag is set, and
 * returns to the settings screen from a back button. A left swipe raises frameIndex by one up to
 * 3, and a right swipe lowers it by one down to 0. Each step tweens the strip to x = -975 ×
 * frameIndex and moves the highlight marker to the locator for that frame.
 */
using UnityEngine;

public class SettingsScreenCreditsSlider : MonoBehaviour
{
	#region Enums
	
	#endregion
	
	#region Constants

	/// <summary>
	/// This is the width of one frame. It is negative so that higher indices move the strip left,
	/// e.g. frame 2 sits at x = -1950.
	/// </summary>
	private const float xDisplacementAmount = -975;
	private const float slideSpeed = 1f;
	#endregion
	
	#region Editor
	public GameObject backButton;
	public Transform frameContainerSlider;
	public Transform activeButton;
	public Transform[] buttonLocators;
	#endregion
	#region Public Vars
	
	[HideInInspector]
	public bool active;
	#endregion
	
	#region Private Vars
	
	/// <summary>
	/// This stays between 0 and 3, so buttonLocators must hold at least four locators.
	/// </summary>
	private int frameIndex = 0;
	
	#endregion
	
	#region Monobehaviour
	
	private void Start()
	{
		RegisterCallbacks();
	}

	private void OnDestroy()
	{
		UnRegisterCallbacks();
	}
	#endregion
	
	#region Methods
	
	#region Slider
	
	private void OnSwipe(SwipeGesture gesture)
	{
		if(active)
		{
			if(gesture.Direction == FingerGestures.SwipeDirection.Left)
			{
				SwipeLeft();
			}
			else if(gesture.Direction == FingerGestures.SwipeDirection.Right)
			{
				SwipeRight();
			}
		}
	}

	private void SwipeRight()
	{
		if(frameIndex > 0)
		{
			frameIndex--;
			ElletecHelper.Tween<TweenPosition>(frameContainerSlider.gameObject, frameContainerSlider.transform.localPosition, new Vector2(xDisplacementAmount * frameIndex, 0), slideSpeed, CustomAnimationCurves.Instance.easeInCurve,new EventDelegate(OnSwipeComplete));

			// The marker jumps at once while the strip is still tweening toward its target.
			activeButton.localPosition = buttonLocators[frameIndex].localPosition;
		}
	}
	
	private void SwipeLeft()
	{
		if(frameIndex < 3)
		{
			frameIndex++;
			ElletecHelper.Tween<TweenPosition>(frameContainerSlider.gameObject, frameContainerSlider.transform.localPosition, new Vector2(xDisplacementAmount * frameIndex, 0), slideSpeed,CustomAnimationCurves.Instance.easeInCurve,new EventDelegate(OnSwipeComplete));
			activeButton.localPosition = buttonLocators[frameIndex].localPosition;
		}
	}
	
	private void OnSwipeComplete()
	{
		
	}
	
	#endregion
	
	private void RegisterCallbacks()
	{
		UIEventListener.Get(backButton).onClick += OnBackClicked;
	}
	
	private void UnRegisterCallbacks()
	{
		UIEventListener.Get(backButton).onClick -= OnBackClicked;
	}
	#endregion
	
	#region Callbacks
	
	private void OnBackClicked(GameObject button)
	{
		SettingsScreenManager.instance.BackToSettingsClicked();
		// Clearing active makes later swipes do nothing until something sets it again.
		active = false;
	}
	
	#endregion
}
