/*
 * Sizes a full-width narration box around its text and fades it in and out. Every sizing entry
 * point, including Start and each Update, calls the same AdjustBubbleSize, so the frame tracks
 * text and screen changes every frame.
 */
using UnityEngine;
public class StoryBubble : NarationBubble {
    public override void Init() {
        AdjustBubbleSize();
    }
    public void UpdateProperties() {
        AdjustBubbleSize();
    }

    void Start() {
        AdjustBubbleSize();
    }

    void Update() {
        AdjustBubbleSize();
    }

   /// <summary>
   /// Text width is twice the parent's x plus 50, made positive: a parent x of -300 gives 550.
   /// Frame height is the printed text height plus 60. Frame width is the UI root's active height
   /// times the camera aspect, e.g. 720 at 16:9 gives 1280.
   /// </summary>
   protected override void  AdjustBubbleSize() {
        bubbleText.VerticalLineSpacing = 30;
        bubbleText.width = (int)Mathf.Abs(bubbleText.transform.parent.localPosition.x * 2 + 50);
        bubbleText.transform.localPosition = new Vector2(25, 35);
        
        bubbleFrame.height = (int)bubbleText.printedSize.y + 50 + 10;

        float onScreenHeight = PersistentData.Instance.comicUIRoot.activeHeight;
        float onScreenWidth = onScreenHeight * PersistentData.Instance.guiCamera.aspect;
        bubbleFrame.width = (int) onScreenWidth;
    }

    public override void Intro() {
        ElletecHelper.Tween<TweenAlpha>(gameObject, 0f, 1f, 1.3f);
        base.Intro();
    }

    public override void Outro() {
        base.Outro();
        if (gameObject != null) {
            // OnOutroComplete runs when the 0.6 s fade finishes.
            ElletecHelper.FadeUIPanels(gameObject, 1.0f, 0f, 0.6f, null, new EventDelegate(OnOutroComplete));
        }
    }

    /// <summary>
    /// Disables every UIAnchor on this object and its active children.
    /// </summary>
    public void RemoveAnchors() {
        UIAnchor[] anchors = GetComponentsInChildren<UIAnchor>();
        foreach(UIAnchor anchor in anchors) {
            anchor.enabled = false;
        }
    }
}
