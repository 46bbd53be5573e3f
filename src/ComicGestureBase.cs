/*
 * Base behaviour for comic gesture prompts. Start adds the object to GestureObjectsGlobalManager,
 * and OnDestroy removes it and then calls the OnObjectDestroyed hook. IntroAnimation only
 * activates the object. OutroAnimation slides mainObject 50 units left and fades it from 1 to 0
 * over 0.25 seconds, so subclasses must assign mainObject before any outro runs.
 */
using UnityEngine;

public class ComicGestureBase : MonoBehaviour
{
	private const float introOffsetY = 50F;
	private const float introTime = 0.5F;
	private const float outroTime = 0.25F;
	
	[HideInInspector] public GameObject mainObject;

	private void Start()
	{
        GestureObjectsGlobalManager.RegisterGestureObject(this.gameObject);
	}

	private void OnDestroy()
	{
		GestureObjectsGlobalManager.UnregisterGestureObject(this.gameObject);
		OnObjectDestroyed();
	}

	protected virtual void OnObjectDestroyed(){}

	public virtual void IntroAnimation()
	{
		gameObject.SetActive(true);
	}

	public virtual void OutroAnimation()
	{
		ElletecHelper.Tween<TweenPosition>(mainObject, mainObject.transform.localPosition, (mainObject.transform.localPosition + new Vector3(-introOffsetY, 0, 0)), outroTime, CustomAnimationCurves.Instance.easeOutCurve, null, 0);
		ElletecHelper.Tween<TweenAlpha>(mainObject, 1, 0, outroTime, CustomAnimationCurves.Instance.easeOutCurve, null, 0, true);
	}

	public virtual void PauseGesture(){}

	public virtual void ResumeGesture(){}
}
