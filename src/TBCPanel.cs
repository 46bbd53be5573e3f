/*
 * Text banner shown after its parent ComicPanel completes. Start localizes and fits the label,
 * sizes the background and hides both. AnimateIn reveals them, slides the background to x 0 and
 * then disables the UIAnchor. The object is registered with GestureObjectsGlobalManager.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
[RequireComponent(typeof(UIAnchor))]
public class TBCPanel : MonoBehaviour
{
	public UILabel TextLabel;
	public UISprite Background;
	public string LocalizationString;
	public Font TextFont;
	private const float Padding = 40;
	private const float AnimateTime = 2F;
	private ComicPanel ParentPanel;
	
	protected void Awake()
	{
		GetComponent<UIAnchor>().uiCamera = Camera.main;
		// Requires a ComicPanel on the direct parent, because Start subscribes to it.
		ParentPanel = transform.parent.GetComponent<ComicPanel>();
	}

	protected void Start()
	{
        GestureObjectsGlobalManager.RegisterGestureObject(this.gameObject);
		ParentPanel.OnPanelComplete += AnimateIn;
		TextLabel.text = Localization.Localize(LocalizationString);
		// Shrinks the font one step at a time until the label width plus 40 fits the background.
		// Example: a background of 300 and a label of 280 need the label brought down to 260 or
		// less.
		while ((TextLabel.width + Padding > Background.width))
		{
			TextLabel.fontSize--;
		}
		Background.width = Mathf.FloorToInt(TextLabel.width + Padding);
		// The background starts offset by its own width, which is the distance AnimateIn tweens
		// back to 0.
		Background.transform.localPosition = new Vector3(Background.width,Background.transform.localPosition.y,Background.transform.localPosition.z);
		TextLabel.enabled = false;
		Background.enabled = false;
	}
	
	private void AnimateIn()
	{
		// Unsubscribing first makes the reveal run only once.
		ParentPanel.OnPanelComplete -= AnimateIn;
		TextLabel.enabled = true;
		Background.enabled = true;
		Vector3 positionResult = new Vector3(0,Background.transform.localPosition.y,Background.transform.localPosition.z);
		ElletecHelper.Tween<TweenPosition>(Background.gameObject, Background.transform.localPosition, positionResult, 0.6F, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(DisableAnchor));
	}

	private void OnDestroy()
	{
        GestureObjectsGlobalManager.UnregisterGestureObject(this.gameObject);

		if (ParentPanel != null)
		{
			ParentPanel.OnPanelComplete -= AnimateIn;
		}
	}

	private void DisableAnchor()
	{
		GetComponent<UIAnchor>().enabled = false;
	}
}
