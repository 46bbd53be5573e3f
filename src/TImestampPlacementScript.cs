/*
 * Keeps a label anchored just above a narration bubble and fades it in. It starts invisible, waits
 * 1.5 seconds, then tweens its alpha to 1 over another 1.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class TImestampPlacementScript : MonoBehaviour 
{
    public UISprite narrationBubbleFrame;
    private const float delayStartTime = 1.5f;
    const int yOffset = 5;
    const int xOffset = -50;
    private UIAnchor anchor;
    private UILabel panel;


    void Start ()
    {
        anchor = GetComponent<UIAnchor>();
        panel = GetComponent<UILabel>();


        panel.alpha = 0.0f;

        StartCoroutine(DelayedFadeIn());
	
	}

    void FixedUpdate()
    {

        // Recomputed every physics step so the offset follows the bubble frame's current height,
        // sitting 5 pixels above it and 50 to the left.
        anchor.pixelOffset =new Vector2(xOffset, narrationBubbleFrame.height+yOffset);
        
    }

    IEnumerator DelayedFadeIn()
    {
        yield return new WaitForSeconds(delayStartTime);

        ElletecHelper.Tween<TweenAlpha>(gameObject, 0, 1, delayStartTime, null, null, 0, true);
    }
}
