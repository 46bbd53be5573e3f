/*
 * Hides the marker sprite on Start, fades it in with one sprite name in SetUpReticule, and fades
 * it out with another in GotHit. SetUpReticule must run after Start or Start hides it again.
 */
using UnityEngine;

public class EndEnemyMarker : MonoBehaviour 
{
    public UISprite markerSprite;

    void Start () 
    {
        markerSprite.enabled = false;
    }

    public void SetUpReticule()
    {
        markerSprite.enabled = true;
        markerSprite.spriteName = "reticule3";
        ElletecHelper.Tween<TweenAlpha>(markerSprite.gameObject, 0, 1, 0.75f);
    }

    public void GotHit()
    {
        markerSprite.spriteName = "reticule4";
        ElletecHelper.Tween<TweenAlpha>(markerSprite.gameObject, 1, 0, 1);
    }
}
