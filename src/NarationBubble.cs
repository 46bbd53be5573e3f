/*
 * Narration bubble that starts hidden and fits its frame to its label. AdjustBubbleSize sets the
 * label width from the current frame width, then AdjustFrame sizes the frame around the printed
 * text and shifts the label toward the frame's left edge. Init, UpdateProperties and localization
 * changes all rerun this resize.
 */
using UnityEngine;

/// <summary>
/// Naration bubble.
/// </summary>
public class NarationBubble:MonoBehaviour
{
	protected const int minWidth = 50;
	protected const int minHeight = 50;
	protected const int frameTextPadding = 50;

	public UILabel bubbleText;
	public UISprite bubbleFrame;
	public int frameWidthOffset;
	public bool adjustFrameWidthActive;
	public bool ThoughtBubble;
	public bool AntimatterBubble;

	protected virtual void Awake ()
	{
		gameObject.SetActive(false);
	}
	
	void OnLocalize (Localization loc)
	{
		Init ();
	}
	
	public virtual void Init ()
	{
		AdjustBubbleSize ();
	}

	public virtual void UpdateProperties()
	{
		AdjustBubbleSize ();
	}
	
	protected virtual void AdjustBubbleSize ()
	{
		int width = bubbleFrame.width - frameTextPadding;
		
		bubbleText.width = width;
		AdjustFrame();
	}
	
	protected void AdjustFrame()
	{
		int height = 100;

		if (bubbleText.height + frameTextPadding> height)
		{
			// Height stays 100 unless label height plus padding exceeds it. In that case it
			// becomes printed text height plus 50; for example, 120 gives 170.
			height = (int)bubbleText.printedSize.y + frameTextPadding;
		}

		bubbleFrame.height = height;

		//TEMP HACK TO KEEP BUBBLE CONSISTANT
		bubbleFrame.width = (int)bubbleText.printedSize.x + frameTextPadding;

		if (!adjustFrameWidthActive)
		{
			// With width adjustment off, frameWidthOffset simply records the new frame width.
			frameWidthOffset = bubbleFrame.width;
		}
		
		// Places the label 25 units inside the frame's left edge. For example, a frame width of
		// 300 gives x = -125.
		bubbleText.transform.localPosition = new Vector2(-bubbleFrame.width/2 + 25,bubbleText.transform.localPosition.y);
	}

	public virtual void Intro ()
	{
		gameObject.SetActive (true);
	}
	
	public virtual void Outro ()
	{
	}
	
	public virtual void OnOutroComplete ()
	{
		gameObject.SetActive (false);
	}
}
