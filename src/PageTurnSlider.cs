/*
 * Drag-to-turn page control. The player drags arrowButton horizontally and the fill sprite follows
 * the arrow. Releasing near the end tweens the arrow to its end point and then calls the success
 * callback, while releasing short tweens it back to the start. CreateInstance loads the prefab,
 * stores it in the static Instance and plays the slide-in, and Init must then be called to record
 * the positions and the fill ratio. A coroutine loops a hint arrow, and the object registers with
 * GestureObjectsGlobalManager.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class SliderAnimation
{
	public UISprite animationArrow;
	public float startX;
	public float endX;
}

public class PageTurnSlider : MonoBehaviour
{
	public enum SliderTypes
	{
		PANEL, DIALOGUE
	}

	public delegate void OnGestureSuccess();

	public ScreenRaycaster rayCaster;
	public UIImageButton arrowButton;
	public UISprite pageTurnFill;
	public UISprite pageTurBack;
	public SliderAnimation arrowAnimation;

	public float arrowEndOffset = 10;
	public float completeTolerance = 2;

	public float fillStart;
	public int dialogueLayer;

	[HideInInspector] public SliderTypes sliderType;

	[HideInInspector] public static PageTurnSlider Instance;

	private const string onPageTurnSoundPath = "General/Audio/PageInteraction/lego_agents_swipe_page";

	internal const string resourcePath = "General/Prefabs/General/Gestures/ComicPageTurn";

	private float fillEnd = 1;
	private float arrowAnimationTime = 1.5F;

	private Vector3 startPosition;
	private Vector2 endPosition;
	private float fillRatio;
	private bool dragging;

	private int dragFingerIndex = -1;
	private OnGestureSuccess gestureSuccessCallback;

	private void Start()
	{
		StartCoroutine("LoopArrowAnimation");
        GestureObjectsGlobalManager.RegisterGestureObject(this.gameObject);
	}

	private void OnDestroy()
	{
        GestureObjectsGlobalManager.UnregisterGestureObject(this.gameObject);
        Instance = null;
	}

	public static PageTurnSlider CreateInstance(GameObject containerObject, SliderTypes type = SliderTypes.PANEL)
	{
		// A second instance only logs a warning; Instance is still replaced by the new one.
		if (Instance != null)
			ElletecDebug.LogWarning("Cannot create 2 instances of PageTurnSlider at the same time");

		Instance = ElletecHelper.InstantiatePrefabFromResources<PageTurnSlider>(resourcePath, containerObject);
		Instance.sliderType = type;

        PageTurnSliderIntroAnimation(Instance.gameObject);

		return Instance;
	}

	public void Init(OnGestureSuccess callback)
	{
		startPosition = arrowButton.transform.localPosition;
		endPosition = pageTurnFill.transform.localPosition;

		// fillRatio converts arrow travel into fill amount. Example: fillStart 0.2, arrow at x 0
		// and fill at x 400 give 0.8 / 400 = 0.002 per unit, so an arrow at 200 shows 0.2 + 0.4 =
		// 0.6. The arrow and fill must sit at different x positions, since their difference is the
		// divisor.
		float fillDiff = fillEnd - fillStart;
		float posDiff = pageTurnFill.transform.localPosition.x - startPosition.x;

		fillRatio = (fillDiff / posDiff);

		rayCaster.Cameras = new Camera[]{ PersistentData.Instance.mainCamera };

		gestureSuccessCallback = callback;
	}

	private void OnDrag(DragGesture gesture)
	{
		FingerGestures.Finger finger = gesture.Fingers[0];

		// A drag only begins on the arrow button while no drag is active, and its finger index is
		// stored so other fingers are ignored until it ends.
		if (gesture.Phase == ContinuousGesturePhase.Started)
		{
			if (gesture.Selection != arrowButton.gameObject)
				return;
			
			if (dragging)
				return;
			
			dragging = true;

			dragFingerIndex = finger.Index;
		}
		else if (finger.Index == dragFingerIndex)
		{
			if (gesture.Phase == ContinuousGesturePhase.Updated)
			{
				// The arrow moves by the finger's horizontal travel since the drag began. It is
				// clamped between its start and the fill position plus arrowEndOffset, in
				// whichever order those lie.
				float posX = startPosition.x -(gesture.StartPosition.x - gesture.Position.x);
				float posClamped = Mathf.Clamp(posX, Mathf.Min(startPosition.x, (endPosition.x + arrowEndOffset)), Mathf.Max(startPosition.x, (endPosition.x + arrowEndOffset)));
				arrowButton.transform.localPosition = new Vector2(posClamped, startPosition.y);
			}
			else
			{
				// Any other phase ends the drag. It completes when the arrow has covered the
				// start-to-end distance less completeTolerance; for example, with start 0, end 400
				// and tolerance 2, it completes at 398 or more.
				if (Mathf.Abs(arrowButton.transform.localPosition.x - startPosition.x) >= (Mathf.Abs(endPosition.x - startPosition.x) - completeTolerance))
					OnSlideComplete();
				else
					OnSlideCancel();

				dragFingerIndex = -1;
			}
		}
	}

	private void LateUpdate()
	{
		// Until Init runs fillRatio is 0, so the fill stays at fillStart.
		float pos = (arrowButton.transform.localPosition.x - startPosition.x) * fillRatio;
		pageTurnFill.fillAmount = fillStart + pos;
	}

	private void OnSlideComplete()
	{
        ElletecAudioController.CreateSound("onPageTurn", Enums.SoundLayers.SFX.ToString(), onPageTurnSoundPath, null, null, false, 1f, true, null);
		ElletecHelper.Tween<TweenPosition>(arrowButton.gameObject, arrowButton.transform.localPosition, new Vector3(endPosition.x + arrowEndOffset, arrowButton.transform.localPosition.y), 0.3f, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(OnDragAnimationComplete));
	}

	private void OnSlideCancel()
	{
		ElletecHelper.Tween<TweenPosition>(arrowButton.gameObject, arrowButton.transform.localPosition, new Vector3(startPosition.x, arrowButton.transform.localPosition.y), 0.3f, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(OnDragCancelled));
	}

	/// <summary>
	/// dragging is not reset on success, so later drags are ignored after a completed slide; only a
	/// cancel clears it.
	/// </summary>
	private void OnDragAnimationComplete()
	{
		if (gestureSuccessCallback != null)
			gestureSuccessCallback();
	}

	private void OnDragCancelled()
	{
		dragging = false;
	}

    private static void PageTurnSliderIntroAnimation(GameObject pageTurnGO)
    {
        float tweenTime = 0.5F;

        ElletecHelper.Tween<TweenPosition>(pageTurnGO, (pageTurnGO.transform.localPosition + new Vector3(50, 0, 0)), pageTurnGO.transform.localPosition, tweenTime, CustomAnimationCurves.Instance.easeInCurve);
        ElletecHelper.Tween<TweenAlpha>(pageTurnGO, 0, 1, tweenTime, CustomAnimationCurves.Instance.easeInCurve, null, 0, true);
    }

	private static void SetLayerRecursively(GameObject go, int layerNumber)
	{
		foreach (Transform trans in go.GetComponentsInChildren<Transform>(true))
			trans.gameObject.layer = layerNumber;
	}

	/// <summary>
	/// Each pass fades the hint arrow in over the first half of arrowAnimationTime while moving it
	/// from startX to endX. It fades out over the second half through OnArrowAnimationFadeComplete,
	/// and a new pass starts after the full time.
	/// </summary>
	private IEnumerator LoopArrowAnimation()
	{
		Vector3 startPos = new Vector3(arrowAnimation.startX, arrowAnimation.animationArrow.gameObject.transform.localPosition.y, arrowAnimation.animationArrow.gameObject.transform.localPosition.z);
		Vector3 endPos = new Vector3(arrowAnimation.endX, arrowAnimation.animationArrow.gameObject.transform.localPosition.y, arrowAnimation.animationArrow.gameObject.transform.localPosition.z);

		ElletecHelper.Tween<TweenAlpha>(arrowAnimation.animationArrow.gameObject, 0, 1, (arrowAnimationTime / 2F), delegateMethod: new EventDelegate(OnArrowAnimationFadeComplete), deleteOnFinish: true);
		ElletecHelper.Tween<TweenPosition>(arrowAnimation.animationArrow.gameObject, startPos, endPos, arrowAnimationTime, CustomAnimationCurves.Instance.easeInCurve);

		yield return new WaitForSeconds(arrowAnimationTime);
		StartCoroutine("LoopArrowAnimation");
	}

	private void OnArrowAnimationFadeComplete()
	{
		ElletecHelper.Tween<TweenAlpha>(arrowAnimation.animationArrow.gameObject, 1, 0, (arrowAnimationTime / 2F), deleteOnFinish: true);
	}
}
