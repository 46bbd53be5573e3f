/*
 * Plays a tool-select instruction overlay. The panel is scaled, started off to the right and slid
 * to the centre while the background fades in. After that the centre group fades in, and only then
 * do taps close it. PersistentData.instructionActive is set while the overlay lives, so
 * InstructionsSimplePhysics waits for OnInstructionsComplete.
 */
using UnityEngine;

public class InstructionsToolSelect : MonoBehaviour
{
    private const float tweenSpeed = 2f;

    public delegate void InstructionsComplete();
    public static event InstructionsComplete OnInstructionsComplete;

    public UISprite background;
    public Transform panel;
    public UIPanel centerGroupPanel;
    public Transform scaleAnchor;
    public Transform scaleOrignalPostion;
    private int updatedPanelWidth;
    private int updatedPanelHeight;

    private bool instructionsActive = false;
    private float displacementRatio;
    #region Init

    void Start()
    {
        Init();
    }

    private void Init()
    {
        // Worked example: an anchor at x 200 against an original at x 400 gives 0.5, halving the
        // panel scale.
        displacementRatio = scaleAnchor.localPosition.x / scaleOrignalPostion.localPosition.x;

        panel.localScale = Vector2.Scale(panel.localScale, new Vector2(displacementRatio, displacementRatio));
        // The panel starts at twice the anchor's x and slides in to x 0.
        panel.transform.localPosition = new Vector2(scaleAnchor.localPosition.x * 2, panel.transform.localPosition.y);

        background.alpha = 0f;
        centerGroupPanel.alpha = 0f;

        ElletecHelper.Tween<TweenPosition>(panel.gameObject, panel.localPosition, Vector2.zero, tweenSpeed, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(FadeInCenterScreen));
        ElletecHelper.Tween<TweenAlpha>(background.gameObject, 0f, 1f, tweenSpeed, CustomAnimationCurves.Instance.easeInCurve);

        PersistentData.instructionActive = true;
    }

    private void FadeInCenterScreen()
    {
        ElletecHelper.Tween<TweenAlpha>(centerGroupPanel.gameObject, 0f, 1f, tweenSpeed, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(SetInstructionsActive));
    }

    private void FadeOutCenterScreen()
    {
        ElletecHelper.Tween<TweenAlpha>(centerGroupPanel.gameObject, 1f, 0f, tweenSpeed / 3f, CustomAnimationCurves.Instance.easeInCurve);
    }

    private void RunCloseProtocol()
    {
        instructionsActive = false;
        FadeOutCenterScreen();
        // The panel leaves to four times the anchor's x. The centre fades in a third of the time,
        // and InstructionsEnd is tied to the background fade of half the time.
        ElletecHelper.Tween<TweenPosition>(panel.gameObject, panel.localPosition, new Vector2(scaleAnchor.localPosition.x * 4f, panel.transform.localPosition.y), tweenSpeed, CustomAnimationCurves.Instance.easeInCurve);
        ElletecHelper.Tween<TweenAlpha>(background.gameObject, 1f, 0f, tweenSpeed / 2f, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(InstructionsEnd));
    }

    private void SetInstructionsActive()
    {
        instructionsActive = true;
    }

    private void InstructionsEnd()
    {
        // The event is null when nothing subscribed, such as when no simple-physics panel is
        // waiting.
        if (OnInstructionsComplete != null)
            OnInstructionsComplete();
        GameDataManager.Instance.FirstTimeToolSelectDone();
        IntelToolSelectGUIManager.instance.EnableExpandCloseButton();
        PersistentData.instructionActive = false;
        Destroy(gameObject);
    }
    #endregion

    #region Callbacks
    void OnTap(TapGesture gesture)
    {
        if (instructionsActive)
            RunCloseProtocol();
    }
    #endregion

}
