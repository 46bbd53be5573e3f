/*
 * Fades a simple-physics instruction panel in from zero alpha, waits for a tap to fade it out,
 * then records completion and destroys itself. When tool-select instructions are already showing,
 * it waits for their completion event before fading in.
 */
using UnityEngine;

public class InstructionsSimplePhysics : MonoBehaviour
{
    private UIPanel thisPanel;
    private float tweenSpeed = 2f;
    private bool instructionsActive = false;

    #region Init

    void Start()
    {
        thisPanel = GetComponent<UIPanel>();
        thisPanel.alpha = 0f;
        if (!PersistentData.instructionActive)
            BeginInstructions();
        else
            RegisterCallbacks();
    }

    #endregion

    #region Instructions

    private void BeginInstructions()
    {
        // Taps are ignored until this 2-second fade finishes and SetInstructionsActive runs.
        ElletecHelper.Tween<TweenAlpha>(gameObject, 0f, 1f, tweenSpeed, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(SetInstructionsActive));
    }

    private void RunCloseProtocol()
    {
        instructionsActive = false;
        // The flag is cleared first so further taps during the one-second fade-out do nothing.
        ElletecHelper.Tween<TweenAlpha>(gameObject, 1f, 0f, tweenSpeed / 2f, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(InstructionsEnd));
    }

    private void SetInstructionsActive()
    {
        instructionsActive = true;
    }

    private void InstructionsEnd()
    {
        PersistentData.Instance.CleanUpMemory();
        GameDataManager.Instance.FirstTimeSimplePhysicsDone();
        UnRegisterCallbacks();
        Destroy(gameObject);
    }
    #endregion

    #region Callbacks
    void OnTap(TapGesture gesture)
    {
        if (instructionsActive)
            RunCloseProtocol();
    }

    private void RegisterCallbacks()
    {
        InstructionsToolSelect.OnInstructionsComplete += BeginInstructions;
    }

    private void UnRegisterCallbacks()
    {
        InstructionsToolSelect.OnInstructionsComplete -= BeginInstructions;
    }
    #endregion

}
