/*
 * Reveals a map location. After a quarter-second wait it shows the hidden marker and recolours the
 * name label. It then scales both the label and the marker from 1 to 1.05 over two seconds. Only
 * the label's tween carries the caller's callback, so completion is reported once.
 */
using UnityEngine;
using System.Collections;

public class MapLocation : MonoBehaviour
{
    private const float areaAnimationTime = 0.7f;
    private const float nameAnimationTime = 2f;

    public UILabel NameLabel;
    public Location location = Location.HIDDEN;
    public Color32 ActiveColor = new Color32(255, 240, 000, 255);
    public GameObject Marker;
    public Transform scaleTarget;

    public delegate void OnIntroComplete();
    protected OnIntroComplete introCompleteCallback;
    private EventDelegate _callback;

    void Awake()
    {
        // The marker starts hidden so that the intro coroutine is the one that reveals it.
        Marker.SetActive(false);
    }

    // Animate in the location label and its marker:
    public void IntroLocation(EventDelegate callback)
    {
        // The callback is kept in a field because the coroutine that uses it runs after this
        // method returns.
        _callback = callback;
        StartCoroutine(AnimationLocationSelected());
    }

    private IEnumerator AnimationLocationSelected()
    {
        yield return new WaitForSeconds(0.25f);

        Marker.gameObject.SetActive(true);
        NameLabel.color = ActiveColor;
        ElletecHelper.Tween<TweenScale>(NameLabel.gameObject, Vector2.one, Vector2.one * 1.05f, nameAnimationTime, CustomAnimationCurves.Instance.easeInCurve, _callback);
        ElletecHelper.Tween<TweenScale>(Marker.gameObject, Vector2.one, Vector2.one * 1.05f, nameAnimationTime, CustomAnimationCurves.Instance.easeInCurve);
    }

}
