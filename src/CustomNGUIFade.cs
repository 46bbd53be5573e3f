/*
 * Sets up the NGUI alpha tween on the same object to run between alpha 0 and 1 from a chosen
 * starting value, keeps it idle after setup, and plays it forward or backward on request.
 */
using UnityEngine;

[RequireComponent(typeof(TweenAlpha))]
public class CustomNGUIFade : MonoBehaviour
{
	public enum InitialAlpha
	{
		FadedOut = 0,
		FadedIn = 1,
	}
	
	[SerializeField] private InitialAlpha initialAlpha;
	[SerializeField] private float duration = 1.0f;
	
	[SerializeField] private float initialDelay;
	[SerializeField] private bool initOnStart;
	
	private UITweener uiTweener;
	private TweenAlpha alphaTweener;
	
	void Awake()
	{
		uiTweener = GetComponent<UITweener>();
		
		Assertion.AssertNotNull(uiTweener, "CustomNGUIFade.Awake|uiTweener");
		
		// Setup runs in Awake unless initOnStart defers it to Start.
		if (!initOnStart)
		{
			Init();	
		}
	}
	
	void Start()
	{
		if (initOnStart)
		{
			Init();
		}
	}
	
	public void FadeOut()
	{
		//Enable the tweening
		uiTweener.enabled = true;
		uiTweener.PlayReverse();
	}
	
	public void FadeIn()
	{
		//Enable the tweening
		uiTweener.enabled = true;
		uiTweener.PlayForward();
	}
	
	private void Init()
	{
		//Enable the tweening first
		uiTweener.enabled = true;
		
		int curAlpha = (int) initialAlpha;
		// The cast assumes the first UITweener found is the required TweenAlpha.
		alphaTweener = (TweenAlpha) uiTweener; 
		alphaTweener.from = curAlpha;
		// Abs(cur - 1) flips 0 and 1: FadedOut tweens from 0 to 1, FadedIn from 1 to 0.
		alphaTweener.to = Mathf.Abs(curAlpha - 1);
		
		//Force it to take effect
		alphaTweener.alpha = curAlpha;
		
		uiTweener.duration = duration;
		
		uiTweener.delay = initialDelay;
		uiTweener.ignoreTimeScale = true;
		// The tween stays disabled until FadeIn or FadeOut enables it again.
		uiTweener.enabled = false;
	}
}
