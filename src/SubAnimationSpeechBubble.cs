/*
 * Plays by scaling the speech bubble from 0.4 to full size over 0.6 seconds with an ease-in-back
 * curve.
 */
using UnityEngine;
public class SubAnimationSpeechBubble : SubAnimationBase, ISubAnimation
{
    public GameObject speechBubble;
    Vector2 startScale = new Vector2(.4f, .4f);
    Vector2 endScale = new Vector2(1f, 1f);
    public override void PlayAnimation(OnCompleteCallback callback = null)
    {
        ElletecHelper.Tween<TweenScale>(speechBubble, startScale, endScale, .6f, CustomAnimationCurves.Instance.easeInBackCurve);
    }
}
