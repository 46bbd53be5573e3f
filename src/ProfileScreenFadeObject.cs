/*
 * Fades an instantiated object in from alpha 0 to 1 with the caller's callback, or fades it out to
 * 0 and then destroys its GameObject.
 */
using UnityEngine;

public class ProfileScreenFadeObject : MonoBehaviour 
{
	public void FadeIn(float duration, EventDelegate callback)
	{
		ElletecHelper.Tween<TweenAlpha>(gameObject,0,1,duration,CustomAnimationCurves.Instance.easeInCurve,callback, 0,true);
	}

	public void FadeOut(float duration)
	{
		ElletecHelper.Tween<TweenAlpha>(gameObject,1,0,duration,CustomAnimationCurves.Instance.easeInCurve,new EventDelegate(DestroySelf), 0,true);
	}

	private void DestroySelf()
	{
		Object.Destroy(gameObject);
	}
}
