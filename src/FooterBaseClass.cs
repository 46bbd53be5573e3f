/*
 * Slides a footer between a hidden spot below its anchor and a resting spot at the local origin.
 * The background sprite's height sets how far it travels, and Awake places it hidden first.
 */
using UnityEngine;

public abstract class FooterBaseClass : MonoBehaviour 
{
	protected const float slideSpeed = .75f;
	public UISprite background;
	void Start () 
	{
	
	}
	
	void Awake () 
	{
		PlaceStartPosition();	
	}
	
	public virtual void SlideDown()
	{	
		ElletecHelper.Tween<TweenPosition>(gameObject, transform.localPosition, new Vector2(transform.localPosition.x, -background.height), slideSpeed, CustomAnimationCurves.Instance.easeInCurve, null);
	}
	
	public virtual void SlideUp()
	{	
		// Vector2.zero also moves x to 0, while SlideDown keeps the current x.
		ElletecHelper.Tween<TweenPosition>(gameObject, transform.localPosition, Vector2.zero, slideSpeed, CustomAnimationCurves.Instance.easeInCurve, null);
	}
	public virtual void PlaceStartPosition()
	{	
		transform.localPosition = new Vector2(transform.localPosition.x, -background.height);
	}
}
