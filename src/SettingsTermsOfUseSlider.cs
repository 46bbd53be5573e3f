/*
 * Scrolls a long text label vertically by finger drag and moves a scroll bar to match. Start
 * records the text's start position as the lower bound and the label height minus that position as
 * the upper bound. It also records the bar's travel range. OnDrag applies a drag step only when
 * the first touch raycasts onto this object's collider. The back button returns to the main
 * settings menu.
 */
using UnityEngine;

public class SettingsTermsOfUseSlider : MonoBehaviour 
{

	public float dragSpeed = 10f;
	
	public Transform textSlider;
	
	public Transform sliderBar;
	
	public Transform maxSliderBarLimit;
	
	public Transform minSliderBarLimit;
	
	public UIImageButton backButton;

	
	float yVelocity;
	
	float textSliderX;
	
	float minTextSliderY;
	
	float maxTextSliderY;
	
	float sliderBarHeightRange;
	
	float sliderBarY;
	
	float sliderBarStartY;

	bool inDragArea;

	void Start () 
	{
		textSliderX = textSlider.localPosition.x;
		minTextSliderY = textSlider.localPosition.y;
		// Upper scroll bound. For example, a 1000-unit label starting at y 50 can scroll up to
		// 950.
		maxTextSliderY = (textSlider.GetComponent<UILabel>().height - textSlider.localPosition.y);
		sliderBarHeightRange = maxSliderBarLimit.localPosition.y - minSliderBarLimit.localPosition.y;
		sliderBarStartY = sliderBar.localPosition.y;
		
		RegisterCallbacks();
	}
	
	void Destroy()
	{
		UnRegisterCallbacks();
	}
	
	void OnDrag (DragGesture gesture)
	{
		CheckFingerDragArea();
		if(inDragArea)
		{
			// The drag's vertical delta is scaled by dragSpeed; at 10, a 3-unit move becomes 30
			// units.
			yVelocity = gesture.DeltaMove.y * dragSpeed;

			// A step that would reach or pass either bound is dropped whole rather than clamped,
			// so the text stops just short of the limit.
			if(textSlider.localPosition.y + yVelocity > minTextSliderY)
			{
	        	if(textSlider.localPosition.y + yVelocity < maxTextSliderY)
	        	{	        
					textSlider.localPosition = new Vector2(textSliderX,textSlider.localPosition.y + yVelocity);
					PositionButtonSlider();
	        	}
			}
		}
    }
    
    void CheckFingerDragArea()
    {
    	// Only the first touch is tested, cast through the GUI camera.
    	Vector2 fingerPosition = Input.touches[0].position;

		Ray ray = PersistentData.Instance.guiCamera.ScreenPointToRay(fingerPosition);
		RaycastHit hit;
		
		if (Physics.Raycast(ray, out hit, Mathf.Infinity))
		{
			// Hits on any other collider count as outside the drag area.
			if(hit.collider == this.collider)
			{
				inDragArea = true;
			} else {
				inDragArea = false;
			}
		} else {
			inDragArea = false;
		}
    }
	
	void PositionButtonSlider()
	{
		// Fraction of the scroll range covered. With bounds 0 and 1000, text at 250 gives 0.25,
		// and a 400-unit bar range moves the bar 100 units below its start.
		sliderBarY = (textSlider.localPosition.y - minTextSliderY) / (maxTextSliderY - minTextSliderY);
		sliderBarY = sliderBarY * sliderBarHeightRange;
		sliderBar.localPosition = new Vector2(sliderBar.localPosition.x, sliderBarStartY - sliderBarY);
	}
	
	void OnBackToSettingsClicked(GameObject button)
	{
		SettingsScreenManager.instance.BackToSettingsClicked();
	}
	
	void RegisterCallbacks()
	{
		UIEventListener.Get(backButton.gameObject).onClick += OnBackToSettingsClicked;
	}
	
	void UnRegisterCallbacks()
	{
		UIEventListener.Get(backButton.gameObject).onClick -= OnBackToSettingsClicked;
	}

}
