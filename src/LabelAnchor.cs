/*
 * Each frame, keeps this object level with a label's left or right side, offset by half its own
 * sprite width plus Padding.
 */
using UnityEngine;

public class LabelAnchor : MonoBehaviour 
{
	public UILabel Label;
	
	public float Padding;
	
	public enum PositionAnchor
	{
		LEFT,
		RIGHT
	}
	public PositionAnchor AnchorPosition;
	
	protected void Update()
	{
		float offset;
		if (GetComponent<UISprite>() != null)
		{
			// UISprite.width is an int, so a width of 21 halves to 10. With label x 100, label
			// width 80, sprite width 20 and Padding 5, LEFT gives x 5 and RIGHT gives x 195.
			offset = GetComponent<UISprite>().width / 2 + Padding;
		}
		else
		{
			offset = Padding;
		}
		
		Vector2 target = Label.transform.localPosition;

		switch (AnchorPosition)
		{
			case PositionAnchor.LEFT:
				transform.localPosition = new Vector2(target.x - (offset + Label.width), transform.localPosition.y);
				break;
			case PositionAnchor.RIGHT:
				transform.localPosition = new Vector2(target.x + (offset + Label.width), transform.localPosition.y);
				break;
		}
	}
}
