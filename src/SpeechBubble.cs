/*
 * Lays out a speech bubble whose tail can sit at one of twelve spots around its frame, and
 * animates the bubble in and out. UpdateProperties drives the layout in a fixed order. It sizes
 * the bubble, then resets the tail slide if the side changed. Next it positions the frame
 * container and mirrors and rotates the tail. Finally it adjusts the frame width and container
 * position. The tail slides along its edge by tailOffset, a percentage of tailOffsetMax, which is
 * recomputed from the frame size on every update. Awake recolors thought and antimatter bubbles
 * once.
 */
using UnityEngine;
public class SpeechBubble : NarationBubble {
    /// <summary>
    /// Layout constants in UI units; tailOffsetWidth is negative, so subtracting it pushes
    /// positions outward, e.g. width/2 - tailOffsetWidth = width/2 + 96.
    /// </summary>
    private const float tailOffsetWidth = -96.0f;
    private const float tailOffsetHeightLR = 45.0f;
    private const float tailOffsetHeightTB = 32.0f;
    private const float frameWidthMin = 200.0f;
    /// <summary>
    /// Tail slide along its edge as a percentage of tailOffsetMax; reset to 0 whenever tailPosition
    /// changes. It is not clamped, so values outside 0 to 100 scale past the computed range.
    /// </summary>
    public int tailOffset;
    public UIPanel bubbleTailContainer;
    public UIPanel bubbleFrameContainer;
    public UISprite bubbleTail;
    [HideInInspector]
    public int tailOffsetMax;
    public TailLocation tailPosition = TailLocation.BottomLeft;
    /// <summary>
    /// Side used at the last update; it starts equal to the default tailPosition, so the first
    /// update keeps any preset tailOffset.
    /// </summary>
    private TailLocation currentDirection = TailLocation.BottomLeft;
    /// <summary>
    /// Intro grows the bubble from startScale to endScale and Outro shrinks it back.
    /// </summary>
    private Vector2 startScale = new Vector2(0.4f, 0.4f);
    private Vector2 endScale = new Vector2(1.0f, 1.0f);
    public enum TailLocation { TopLeft, TopMid, TopRight,
        LSideTop, LSideMid, LSideBottom,
        RSideTop, RSideMid, RSideBottom,
        BottomLeft, BottomMid, BottomRight};
    /// <summary>
    /// Scale vectors for the tail container: -1 mirrors the tail sprite along that axis and 1
    /// leaves it, e.g. DOWN_LEFT flips x only.
    /// </summary>
    public class TailDirection {
        public static Vector2 DOWN_LEFT = new Vector2(-1.0f, 1.0f);
        public static Vector2 DOWN_MID = new Vector2(1.0f, 1.0f);
        public static Vector2 DOWN_RIGHT = new Vector2(1.0f, 1.0f);
        public static Vector2 LEFT_TOP = new Vector2(1.0f, -1.0f);
        public static Vector2 LEFT_MID = new Vector2(1.0f, -1.0f);
        public static Vector2 LEFT_DOWN = new Vector2(-1.0f, -1.0f);
        public static Vector2 RIGHT_TOP = new Vector2(-1.0f, -1.0f);
        public static Vector2 RIGHT_MID = new Vector2(1.0f, -1.0f);
        public static Vector2 RIGHT_DOWN = new Vector2(1.0f, -1.0f);
        public static Vector2 TOP_LEFT = new Vector2(-1.0f, -1.0f);
        public static Vector2 TOP_MID = new Vector2(1.0f, -1.0f);
        public static Vector2 TOP_RIGHT = new Vector2(1.0f, -1.0f);
    }
    /// <summary>
    /// Z angles in degrees: side tails turn 90 degrees one way or the other, while top and bottom
    /// tails stay unrotated.
    /// </summary>
    public class TailRotation {
        public static float ROTATE_DEFAULT = 0.0f;
        public static float ROTATE_LEFT = 90.0f;
        public static float ROTATE_RIGHT = -90.0f;
    }

    protected override void Awake()
    {
        base.Awake();

        // Thought bubbles hide the tail. Both flags may be set, and the antimatter block then runs
        // second with the same frame and text colors.
        if (ThoughtBubble)
        {
            bubbleTail.gameObject.SetActive(false);
            bubbleFrame.color = new Color32(113, 54, 158, 255); // #71369E
            bubbleText.color = new Color32(219, 171, 255, 255); // #DBABFF
        }

        if (this.AntimatterBubble)
        {
            bubbleFrame.color = new Color32(113, 54, 158, 255); // #71369E
            bubbleTail.color = new Color32(113, 54, 158, 255); // #71369E
            bubbleText.color = new Color32(219, 171, 255, 255); // #DBABFF
        }
    }

    /// <summary>
    /// Activates the object just long enough to run the full layout, then hides it again until it
    /// is shown.
    /// </summary>
    public override void Init() {
        gameObject.SetActive(true);
        UpdateProperties();
        gameObject.SetActive(false);
    }

    public override void UpdateProperties() {
        // Sizing comes first because the tail and offset calculations below read bubbleFrame.width
        // and height.
        AdjustBubbleSize();
        // Switching side resets the slide, since a percentage along one edge has no meaning on
        // another.
        if (currentDirection != tailPosition) {
            ResetOffset();
        }
        currentDirection = tailPosition;
        AdjustTailPosition();
        // Runs after tail placement and overwrites the frame container position: x in every case,
        // and y as well for side tails, while top and bottom tails keep the y set by
        // SetTailProperties.
        AdjustMaxWidthFrame();
    }
    /// <summary>
    /// When adjustFrameWidthActive is set, forces the frame to 200 + frameWidthOffset wide and
    /// shifts the container by half that width; otherwise only frameWidthOffset is halved. The
    /// halving is integer division. Example with offset 40 and active: width 240, TopLeft x = -96 +
    /// 120 = 24, TopRight x = 96 - 120 = -24, LSide x = 32 + 120 = 152.
    /// </summary>
    private void AdjustMaxWidthFrame() {
        int bubbleMinWidth = 0;
        if (adjustFrameWidthActive) {
            bubbleFrame.width = (int)frameWidthMin + frameWidthOffset;
            bubbleMinWidth = (int)frameWidthMin;
        }

        switch (tailPosition) {
            case TailLocation.TopLeft:
            case TailLocation.BottomLeft:
                bubbleFrameContainer.transform.localPosition = new Vector3(tailOffsetWidth + (bubbleMinWidth + frameWidthOffset) / 2, bubbleFrameContainer.transform.localPosition.y);
                break;
            case TailLocation.TopMid:
            case TailLocation.BottomMid:
                bubbleFrameContainer.transform.localPosition = new Vector3(48.0f, bubbleFrameContainer.transform.localPosition.y);
                break;
            case TailLocation.TopRight:
            case TailLocation.BottomRight:
                bubbleFrameContainer.transform.localPosition = new Vector3(96.0f - (bubbleMinWidth + frameWidthOffset)/2, bubbleFrameContainer.transform.localPosition.y);
                break;
            case TailLocation.LSideTop:
                bubbleFrameContainer.transform.localPosition = new Vector3(tailOffsetHeightTB + (bubbleMinWidth + frameWidthOffset) / 2, tailOffsetHeightLR);
                break;
            case TailLocation.LSideMid:
                // Side-mid tails fix y at 63 rather than 0.
                bubbleFrameContainer.transform.localPosition = new Vector3(tailOffsetHeightTB + (bubbleMinWidth + frameWidthOffset) / 2, 45 + 18);
                break;
            case TailLocation.LSideBottom:
                bubbleFrameContainer.transform.localPosition = new Vector3(tailOffsetHeightTB + (bubbleMinWidth + frameWidthOffset) / 2, -tailOffsetHeightLR);
                break;
            case TailLocation.RSideTop:
                bubbleFrameContainer.transform.localPosition = new Vector3(-tailOffsetHeightTB - (bubbleMinWidth + frameWidthOffset) / 2, tailOffsetHeightLR);
                break;
            case TailLocation.RSideMid:
                bubbleFrameContainer.transform.localPosition = new Vector3(-tailOffsetHeightTB - (bubbleMinWidth + frameWidthOffset) / 2, 45 + 18);
                break;
            case TailLocation.RSideBottom:
                bubbleFrameContainer.transform.localPosition = new Vector3(-tailOffsetHeightTB - (bubbleMinWidth + frameWidthOffset) / 2, -tailOffsetHeightLR);
                break;
        }
    }

    /// <summary>
    /// Computes the frame container position from the frame size and the slide, then mirrors and
    /// rotates the tail; width and height are halved with integer division. Example: a 300x100
    /// frame at TopLeft with offset 0 gives x = 150 + 96 = 246 and y = -50 - 32 = -82. With
    /// tailOffsetMax 394 and tailOffset 50, x drops by 197 to 49.
    /// </summary>
    private void AdjustTailPosition() {
        switch (tailPosition) {
            case TailLocation.TopLeft:
                UpdateOffsetMax();
                SetTailProperties(new Vector2(bubbleFrame.width / 2 - tailOffsetWidth - CalculateRealOffset(), -bubbleFrame.height / 2 - tailOffsetHeightTB), TailDirection.TOP_LEFT, TailRotation.ROTATE_DEFAULT);
                break;
            case TailLocation.TopMid:
                // Mid positions set tailOffsetMax to 0, so tailOffset has no effect there.
                UpdateOffsetMax(true, true);
                SetTailProperties(new Vector2(0.0f - CalculateRealOffset(), -bubbleFrame.height / 2 - tailOffsetHeightTB), TailDirection.TOP_MID, TailRotation.ROTATE_DEFAULT);
                break;
            case TailLocation.TopRight:
                UpdateOffsetMax();
                SetTailProperties(new Vector2(-bubbleFrame.width / 2 + tailOffsetWidth + CalculateRealOffset(), -bubbleFrame.height / 2 - tailOffsetHeightTB), TailDirection.TOP_RIGHT, TailRotation.ROTATE_DEFAULT);
                break;
            case TailLocation.LSideTop:
                // Side tails take their slide range from the frame height instead of its width.
                UpdateOffsetMax(false);
                SetTailProperties(new Vector2(bubbleFrame.width / 2 + tailOffsetHeightLR, -bubbleFrame.height / 2 + tailOffsetWidth + CalculateRealOffset()), TailDirection.LEFT_TOP, TailRotation.ROTATE_LEFT);
                break;
            case TailLocation.LSideMid:
                UpdateOffsetMax(false, true);
                SetTailProperties(new Vector2(bubbleFrame.width / 2 + tailOffsetHeightLR, 0.0f - CalculateRealOffset()), TailDirection.LEFT_MID, TailRotation.ROTATE_LEFT);
                break;
            case TailLocation.LSideBottom:
                UpdateOffsetMax(false);
                SetTailProperties(new Vector2(bubbleFrame.width / 2 + tailOffsetHeightLR, bubbleFrame.height / 2 - tailOffsetWidth - CalculateRealOffset()), TailDirection.LEFT_DOWN, TailRotation.ROTATE_LEFT);
                break;
            case TailLocation.RSideTop:
                UpdateOffsetMax(false);
                SetTailProperties(new Vector2(-bubbleFrame.width / 2 - tailOffsetHeightLR, -bubbleFrame.height / 2 + tailOffsetWidth + CalculateRealOffset()), TailDirection.RIGHT_TOP, TailRotation.ROTATE_RIGHT);
                break;
            case TailLocation.RSideMid:
                UpdateOffsetMax(false, true);
                SetTailProperties(new Vector2(-bubbleFrame.width / 2 - tailOffsetHeightLR, 0.0f - CalculateRealOffset()), TailDirection.RIGHT_MID, TailRotation.ROTATE_RIGHT);
                break;
            case TailLocation.RSideBottom:
                UpdateOffsetMax(false);
                SetTailProperties(new Vector2(-bubbleFrame.width / 2 - tailOffsetHeightLR, bubbleFrame.height / 2 - tailOffsetWidth - CalculateRealOffset()), TailDirection.RIGHT_DOWN, TailRotation.ROTATE_RIGHT);
                break;
            case TailLocation.BottomLeft:
                UpdateOffsetMax();
                SetTailProperties(new Vector2(bubbleFrame.width / 2 - tailOffsetWidth - CalculateRealOffset(), bubbleFrame.height / 2 + tailOffsetHeightTB), TailDirection.DOWN_LEFT, TailRotation.ROTATE_DEFAULT);
                break;
            case TailLocation.BottomMid:
                UpdateOffsetMax(true, true);
                SetTailProperties(new Vector2(0.0f - CalculateRealOffset(), bubbleFrame.height / 2 + tailOffsetHeightTB), TailDirection.DOWN_MID, TailRotation.ROTATE_DEFAULT);
                break;
            case TailLocation.BottomRight:
                UpdateOffsetMax();
                SetTailProperties(new Vector2(-bubbleFrame.width / 2 + tailOffsetWidth + CalculateRealOffset(), bubbleFrame.height / 2 + tailOffsetHeightTB), TailDirection.DOWN_RIGHT, TailRotation.ROTATE_DEFAULT);
                break;
        }
    }
    /// <summary>
    /// The position argument goes to the frame container, not the tail; the tail container only
    /// gets the mirroring scale and the z rotation.
    /// </summary>
    private void SetTailProperties(Vector2 bubblePosition, Vector2 direction, float rotation) {
        bubbleFrameContainer.transform.localPosition = bubblePosition;
        bubbleTailContainer.transform.localScale = direction;
        // Keeps the local x and y angles and writes them, with the new z, as world Euler angles.
        bubbleTailContainer.transform.eulerAngles = new Vector3(bubbleTailContainer.transform.localRotation.eulerAngles.x, bubbleTailContainer.transform.localRotation.eulerAngles.y, rotation);
    }

    private void ResetOffset()
    {
        tailOffset = 0;
    }
    /// <summary>
    /// Horizontal range is width + 94, so a 300-wide frame gives 394. Vertical range is height -
    /// 144, because the cast binds before the multiply: (int)45 * 2 = 90, plus 54. Mid positions
    /// and negative results yield 0; a 100-high frame gives -44, which is clamped to 0.
    /// </summary>
    private void UpdateOffsetMax(bool isHorizontal = true, bool isMid = false) {
        if (isMid) {
            tailOffsetMax = 0;
        }
        else {            
            if (isHorizontal) {
                tailOffsetMax = bubbleFrame.width - (int)tailOffsetWidth - 2;
            }
            else {
                tailOffsetMax = bubbleFrame.height - (int)tailOffsetHeightLR * 2 - 54;
            }
            if (tailOffsetMax < 0) {
                tailOffsetMax = 0;
            }
        }      
    }
    /// <summary>
    /// Maps the percentage to a distance: tailOffsetMax 394 with tailOffset 25 gives 98.5. The
    /// float cast keeps fractions, so small percentages do not truncate to zero.
    /// </summary>
    private float CalculateRealOffset() {
        float realOffset = tailOffsetMax * ((float) tailOffset / 100);
        return realOffset;
    }

    public override void Intro()
    {
        // Snaps to the start scale before tweening to full size over 0.3 s, while the panels fade
        // in over 0.1 s.
        transform.localScale = startScale;
        ElletecHelper.Tween<TweenScale>(gameObject, startScale, endScale, 0.3f, CustomAnimationCurves.Instance.easeInBackCurve);

        ElletecHelper.FadeUIPanels(gameObject, 0.0f, 1.0f, 0.1f);
        base.Intro();
    }

    public override void Outro()
    {
        // Shrinks and fades over 0.1 s; OnOutroComplete is attached to the scale tween, and
        // base.Outro is not called here.
        if (gameObject != null)
        {
            ElletecHelper.Tween<TweenScale>(gameObject, endScale, startScale, 0.1f, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(OnOutroComplete));
            ElletecHelper.FadeUIPanels(gameObject, 1.0f, 0.0f, 0.1f);
        }
    }
}
