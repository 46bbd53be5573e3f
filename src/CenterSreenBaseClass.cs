/*
 * Fades every UIPanel on this object and its children in or out together as one screen. Awake
 * caches the panels and hides them at alpha 0, so FadeInScreen and SetAlpha reuse that cached set.
 * Both FadeOutScreen overloads search the children again first, so they also reach panels added
 * after Awake.
 */
using UnityEngine;

public class CenterSreenBaseClass : MonoBehaviour 
{
	protected const float fadeInSpeed = .75f;
	
	private UIPanel[] childrenPanels;
	
	private void Awake()
	{
		GetUIPanels();
		SetAlpha(0);
	}
	
	public void FadeInScreen()
	{
		for(int i = 0; i < childrenPanels.Length;i++)
		{
			ElletecHelper.Tween<TweenAlpha>(childrenPanels[i].gameObject, 0, 1, fadeInSpeed, CustomAnimationCurves.Instance.easeInCurve, null );
		}
	}
	
	public void FadeOutScreen(EventDelegate callback)
	{
		GetUIPanels();
		for(int i = 0; i < childrenPanels.Length;i++)
		{
			ElletecHelper.Tween<TweenAlpha>(childrenPanels[i].gameObject, 1, 0, fadeInSpeed, CustomAnimationCurves.Instance.easeInCurve, callback );
		}
	}
	
	public void FadeOutScreen()
	{
		GetUIPanels();
		for(int i = 0; i < childrenPanels.Length;i++)
		{
			ElletecHelper.Tween<TweenAlpha>(childrenPanels[i].gameObject, 1, 0, fadeInSpeed, CustomAnimationCurves.Instance.easeInCurve, null );
		}
	}
	
	public void SetAlpha(float a)
	{
		for(int i = 0; i < childrenPanels.Length;i++)
		{
			childrenPanels[i].alpha = a;
		}
	}
	
	private void GetUIPanels()
	{
		childrenPanels = GetComponentsInChildren<UIPanel>();	
	}
}
