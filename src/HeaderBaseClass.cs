using UnityEngine;

public abstract class HeaderBaseClass : MonoBehaviour 
{
	protected const float slideSpeed = .75f;
	
	public UISprite rightPanel,leftPanel;
	void Start () 
	{
	
	}
	
	void Awake () 
	{
		// The header starts hidden above its rest point by the left panel's height, and SlideDown
		// brings it back to y = 0.
		PlaceStartPosition();
	}
	
	//This get called in any custom header that derives from this class
	//This happens right when the game obj is instantiated
	public virtual void RegisterCallbacks(){}

	//This get called in any custom header that derives from this class
	//This happens right after all objects are loaded 
	public virtual void Init()
	{
		// Overrides of Init should call base so that this check still runs.
		CheckHeaderCenterLimit();
	}
	
	//This get called in any custom header that derives from this class
	//This happens right when the the gameObject is deleted
	public virtual void UnRegisterCallbacks(){}
	
	/// <summary>
	/// Empty by default, so nothing is checked unless a derived header overrides it.
	/// </summary>
	public virtual void CheckHeaderCenterLimit(){}
	
	public virtual void SlideUp()
	{	
		ElletecHelper.Tween<TweenPosition>(gameObject, transform.localPosition, new Vector2(transform.localPosition.x, leftPanel.height), slideSpeed, CustomAnimationCurves.Instance.easeInCurve, null );
	}
	
	public virtual void SlideDown()
	{
		ElletecHelper.Tween<TweenPosition>(gameObject, transform.localPosition, Vector2.zero, slideSpeed, CustomAnimationCurves.Instance.easeInCurve, null );
	}
	public virtual void PlaceStartPosition()
	{
		transform.localPosition = new Vector2(transform.localPosition.x, leftPanel.height);
	}
}
