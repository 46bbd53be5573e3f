/*
 * Zooms and pans the current comic page with pinch and drag gestures, and only on devices that are
 * not tablets. When a pinch starts, the page is put under a temporary scaling object placed at the
 * touch point, so scaling that object zooms around the fingers. Each update changes the zoom and
 * moves that anchor, and the end of the pinch takes the page back out. If a pinch ends smaller
 * than it started, or at exactly 1, the page tweens back to its recorded position and scale, and
 * OnRepositionComplete restores parallax, menu and gesture objects. While the zoom is above 1,
 * drags pan the page within bounds.
 */
using UnityEngine;

public class CameraPinchToZoom : MonoBehaviour
{
    public Camera mainCamera;

    /// <summary>
    /// Set to whichever component ran Awake last.
    /// </summary>
    public static CameraPinchToZoom Instance;

    [HideInInspector]
    public Transform target;//the set target

    /// <summary>
    /// Set once in Awake: false on tablets, so StartPinchToZoom and StopPinchToZoom return early
    /// there and allowPinch stays false.
    /// </summary>
    private bool isEnabled = false;

    /// <summary>
    /// Multiplies the pinch delta into a zoom change, e.g. a delta of 10 adds 0.2 to zoomScale.
    /// </summary>
    public float pinchZoomFactor = 0.02f;
    bool pinching;
    bool allowPinch;
    /// <summary>
    /// True while the reset tweens run; every pinch phase is ignored until OnZoomEnded clears it.
    /// </summary>
    private bool isAnimating;

    bool Pinching
    {
        get { return pinching; }
        set
        {
            if (pinching != value)
                pinching = value;
        }
    }

    // Use this for initialization
    void Awake()
    {
        Instance = this;

        target = transform;

        if (PersistentData.IsTablet())
        {
            isEnabled = false;
        }
        else
        {
            isEnabled = true;
        }
    }

    public void StartPinchToZoom()
    {
        if (!isEnabled)
        {
            return;
        }
        allowPinch = true;
    }

    public void StopPinchToZoom()
    {
        if (!isEnabled)
        {
            return;
        }
        allowPinch = false;
    }

    private ComicPage activePage;
    private Vector3 gestureStartPosition;
    private Vector3 anchorPosition;
    private GameObject scalingObject;
    private Vector3 originPosition;
    private Vector3 originalScale;
    /// <summary>
    /// Never reset, so the origin and scale captured from the page that was current at the first
    /// pinch are reused for every later pinch.
    /// </summary>
    private bool isInit;
    private Vector2 frustumBounds;
    private float maxZoom = 1.5f;
    /// <summary>
    /// Current zoom, kept between 0.9 and maxZoom by PinchUpdate; it stays above 1 after a zoom-in
    /// pinch, which is what allows dragging.
    /// </summary>
    private float zoomScale = 1f;

    /// <summary>
    /// Must run after activePage is set, because it reads that page's local transform and its
    /// frustum bounds.
    /// </summary>
    private void Init()
    {
        originalScale = activePage.transform.localScale;
        originPosition = activePage.transform.localPosition;
        isInit = true;

        frustumBounds = ElletecHelper.GetFrustumBounds(mainCamera, activePage.gameObject);
    }

    private float CurrentPageScale()
    {
        return activePage.transform.localScale.x;
    }

    void OnDrag(DragGesture gesture)
    {
        if (!allowPinch)
            return;

        if (Pinching)
            return;

        // A scaling object that still exists after a pinch ended means the page was left zoomed
        // in.
        if (scalingObject != null && zoomScale > 1f)
        {
            Vector3 scalingPosition = new Vector3(activePage.transform.localPosition.x + gesture.DeltaMove.x, activePage.transform.localPosition.y + gesture.DeltaMove.y, activePage.transform.localPosition.z);

            // Worked example: at page scale 1.5 this gives (1366*1.5/2, 768*1.5/2) = (1024.5,
            // 576); half the frustum is then subtracted to get how far the page may move from its
            // parent's origin.
            Vector2 currentPageClamp = new Vector2((PersistentData.fixedScreenWidth * CurrentPageScale()) / 2, (PersistentData.fixedScreenHeight * CurrentPageScale()) / 2); //clamp values for the current page
            Vector2 parentFrustumClamp = new Vector2(frustumBounds.x / 2, frustumBounds.y / 2); //clamp values for the current page frustum
            Vector2 allowableOffset = new Vector2(currentPageClamp.x - parentFrustumClamp.x, currentPageClamp.y - parentFrustumClamp.y); //the allowable distance in any direction that the page can be dragged

            // Each axis is checked on its own, so a diagonal drag that overshoots on x still moves
            // on y.
            if (Mathf.Abs(scalingPosition.x) > allowableOffset.x)
            {
                scalingPosition.x = activePage.transform.localPosition.x;
            }
            if (Mathf.Abs(scalingPosition.y) > allowableOffset.y)
            {
                scalingPosition.y = activePage.transform.localPosition.y;
            }
            activePage.transform.localPosition = scalingPosition;
        }
    }

    void OnPinch(PinchGesture gesture)
    {
        if (!allowPinch)
            return;

        // Any other phase only clears Pinching, so a gesture that ends that way skips the reset
        // and reparenting in PinchEnded.
        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            PinchStarted(gesture);
        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
            PinchUpdate(gesture);
        }
        else if (gesture.Phase == ContinuousGesturePhase.Ended)
        {
            PinchEnded(gesture);
        }
        else if (Pinching)
        {
            Pinching = false;
        }
    }

    private bool sizeIncreasing;
    private float scalingSize = 0f;
    private bool zoomingOut = false;

    void PinchStarted(PinchGesture gesture)
    {
        if (isAnimating)
        {
            return;
        }
        Pinching = true;
        gestureStartPosition = gesture.Position;
        activePage = PageSequenceController.GetCurrentPage();
        if (!isInit)
        {
            Init();
        }

        // Touch point relative to the screen centre, e.g. a touch at (1524, 768) on a 2048x1536
        // screen gives (500, 0); it is then multiplied by the page's original scale.
        Vector3 newPos = new Vector3(gestureStartPosition.x - Screen.width / 2, gestureStartPosition.y - Screen.height / 2, activePage.transform.localPosition.z);
        anchorPosition = newPos * originalScale.x;

        // The scaling object is only made when none exists, so a second pinch on an already zoomed
        // page reuses it and does not hide the menus again.
        if (scalingObject == null)
        {
            scalingObject = new GameObject("Scaling Object");
            scalingObject.transform.parent = PageSequenceController.Instance.transform;
            scalingObject.transform.localScale = Vector3.one;
            OnZoomStarted();
        }

        scalingObject.transform.localPosition = new Vector3(anchorPosition.x, anchorPosition.y, activePage.transform.localPosition.z);
        // Scale at the start of this pinch; PinchEnded compares against it to decide whether to
        // reset.
        scalingSize = scalingObject.transform.localScale.x;

        // Reparenting keeps the page's world transform, so from here on scaling the anchor object
        // zooms the page around the touch point.
        activePage.transform.parent = scalingObject.transform;
        activePage.SetParallaxEnabled(false);
    }

    void PinchUpdate(PinchGesture gesture)
    {
        if (isAnimating)
        {
            return;
        }
        if (Pinching)
        {
            if (scalingObject == null)
            {
                return;
            }
            float amount = gesture.Delta * pinchZoomFactor;
            zoomScale += amount;

            // Clamped so one large delta cannot exceed maxZoom or go below 0.9.
            zoomScale = Mathf.Clamp(zoomScale, 0.9f, maxZoom);

            float scalingObjectOldScale = scalingObject.transform.localScale.x;
            scalingObject.transform.localScale = new Vector3(zoomScale, zoomScale, zoomScale);

            // At either limit the scale is applied but the anchor is not moved.
            if (zoomScale == maxZoom || zoomScale == 1f)
            {
                return;
            }

            if (scalingObjectOldScale > scalingObject.transform.localScale.x)
            {
                zoomingOut = true;
            }

            // The anchor follows the fingers, using the same centre-relative mapping as
            // PinchStarted.
            Vector3 newPos = new Vector3(gesture.Position.x - Screen.width / 2, gesture.Position.y - Screen.height / 2, scalingObject.transform.localPosition.z);
            Vector3 adjustedPos = newPos * originalScale.x;

            scalingObject.transform.localPosition = new Vector3(adjustedPos.x, adjustedPos.y, scalingObject.transform.localPosition.z);
        }
    }

    void PinchEnded(PinchGesture gesture)
    {
        if (isAnimating)
        {
            return;
        }
        if (Pinching)
        {
            // The page leaves the scaling object but keeps its world transform, so its local scale
            // now includes the zoom, e.g. the original scale times 1.2.
            activePage.transform.parent = PageSequenceController.Instance.transform;

            if (scalingObject == null)
            {
                return;
            }

            // Resets when this pinch ended smaller than it began, or exactly at 1; a pinch that
            // ends zoomed in leaves the page where it is.
            if (scalingSize > scalingObject.transform.localScale.x || zoomScale == 1f)
            {
                scalingObject.transform.localScale = Vector3.one;
                zoomScale = 1f;
                isAnimating = true;
                // Both tweens take 0.4 seconds; only the position tween calls
                // OnRepositionComplete, which ends the animating state.
                ElletecHelper.Tween<TweenPosition>(activePage.gameObject, activePage.transform.localPosition, this.originPosition, .4f, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(OnRepositionComplete), 0f);
                ElletecHelper.Tween<TweenScale>(activePage.gameObject, activePage.transform.localScale, originalScale, .4f, CustomAnimationCurves.Instance.easeInCurve);
            }

            Pinching = false;
        }
    }

    void OnZoomStarted()
    {
        GestureObjectsGlobalManager.HideActiveGestureObjects();
        PageSelectGUIManager.instance.HideMenu();
    }

    /// <summary>
    /// Clearing scalingObject here means the next pinch builds a new one and hides the menus again.
    /// </summary>
    void OnZoomEnded()
    {
        GestureObjectsGlobalManager.ShowActiveGestureObjects();
        scalingObject = null;

        PageSelectGUIManager.instance.ShowMenu();
        isAnimating = false;
    }

    void OnMaxScaleAnimationComplete()
    {
        activePage.transform.parent = PageSequenceController.Instance.transform;
        isAnimating = false;
    }

    void OnRepositionComplete()
    {
        activePage.SetParallaxEnabled(true);
        OnZoomEnded();
    }
}
