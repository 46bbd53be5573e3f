/*
 * Runs calibration for one custom intel tool, choosing which tool image to show from the active
 * intel item's custom builder type. Setup picks that image and the tool type before the base setup
 * runs. The expand and detract overrides fade the grid, the select button and the chosen image out
 * and back in. On success it shows the icon for the item's intel type and moves the success
 * overlay with each tracking update until the object is destroyed.
 */
using UnityEngine;

public class ABTCalibrationCustomIntel : ABTCalibrationBase
{
    public UISprite agentVisionIcon;
    public UISprite scannerIcon;
    public UISprite telephotoIcon;

    public CustomTools[] customTools;

    public UIImageButton selectButton;

    public GameObject backgroundGrid;

    /// <summary>
    /// Duration of the alpha tweens here, except the move-to-start fade, which uses 0.4.
    /// </summary>
    float fadeSpeed = 0.2f;

    protected override void Awake ()
    {
        agentVisionIcon.gameObject.SetActive(false);
        scannerIcon.gameObject.SetActive(false);
        telephotoIcon.gameObject.SetActive(false);
       	// Cleared directly, where the other calibrations read a saved key through
       	// CheckFirstTimeCalibration; it is set before base.Awake runs.
       	firstTimeCalibration = false;

        base.Awake ();
    }

	protected override void OnDestroy ()
	{
		// The event is static, so without this removal it would keep a reference to this handler
		// after the object is destroyed.
		ABTToolBase.OnTrackingUpdate -= HandleOnTrackingUpdate;
		base.OnDestroy ();
	}

    protected override void Setup()
    {
        // Fallback when no customTools entry matches the active item; ShowCustomToolLayout
        // overwrites it on a match.
        selectedToolType = ABTType.PROJECTOR;

        ShowCustomToolLayout();

        base.Setup();
    }

    protected override void ExpandCalibrationWindow ()
    {
        ElletecHelper.Tween<TweenAlpha>(backgroundGrid, 1f, 0f, fadeSpeed);

        ElletecHelper.Tween<TweenAlpha>(movetostartDisplay.gameObject, 0f, 1f, 0.4f);

        selectButton.gameObject.SetActive(false);
        
        for(int i = 0; i < customTools.Length; i++)
        {
            if(customTools[i].type == AgentIntelManager.activeIntelItem.customBuilderType)
            {
                ElletecHelper.Tween<TweenAlpha>(customTools[i].toolImage.gameObject, 1f, 0f, fadeSpeed);
            }
        }

        // Signals completion immediately instead of calling base.ExpandCalibrationWindow, so it
        // does not wait for the fades started above.
        OnExpandComplete();
    }

    protected override void DetractCalibrationWindow ()
    {
        ElletecHelper.Tween<TweenAlpha>(backgroundGrid, 0f, 1f, fadeSpeed);

        ElletecHelper.Tween<TweenAlpha>(selectButton.gameObject, 0f, 1f, fadeSpeed);
        selectButton.gameObject.SetActive(true);

        for(int i = 0; i < customTools.Length; i++)
        {
            if(customTools[i].type == AgentIntelManager.activeIntelItem.customBuilderType)
            {
                ElletecHelper.Tween<TweenAlpha>(customTools[i].toolImage.gameObject, 0f, 1f, fadeSpeed);
            }
        }

        base.DetractCalibrationWindow ();
    }

    void ShowCustomToolLayout()
    {
        for(int i = 0; i < customTools.Length; i++)
        {
            // Only the image matching the active item's builder type is shown; if several entries
            // match, the last one sets selectedToolType.
            if(customTools[i].type == AgentIntelManager.activeIntelItem.customBuilderType)
            {                
                selectedToolType = GetMatchingABTType(customTools[i].type);
                customTools[i].toolImage.gameObject.SetActive(true);
            }
            else
            {
                customTools[i].toolImage.gameObject.SetActive(false);
            }
        }
    }

    protected override void CalibrationSuccess (ABTToolBase abt)
    {
		// Removing before adding keeps one subscription even if success is reported more than
		// once.
		ABTToolBase.OnTrackingUpdate -= HandleOnTrackingUpdate;
		ABTToolBase.OnTrackingUpdate += HandleOnTrackingUpdate;
        SetActiveIcon(AgentIntelManager.activeIntelItem.itemIntelType);

        base.CalibrationSuccess (abt);
    }

    void HandleOnTrackingUpdate (Vector2 trackingPos, Quaternion trackingRot)
	{
		// Places the overlay 200 units higher on y than the tracked point, with z set to 0 by the
		// Vector2 conversion: tracking (100, 50) gives (100, 250, 0).
		successOverlay.transform.localPosition = trackingPos + new Vector2(0, 200);
	}

    void SetActiveIcon(IntelType type)
    {
        // Only switches an icon on; other intel types leave all three hidden, as Awake left them.
        switch(type)
        {
            case IntelType.NIGHTVISION:
                agentVisionIcon.gameObject.SetActive(true);
                break;

            case IntelType.SCANNER:
                scannerIcon.gameObject.SetActive(true);
                break;

            case IntelType.TELEPHOTO:
                telephotoIcon.gameObject.SetActive(true);
                break;
        }
    }

    protected override void AddSelectButtonListeners ()
    {
        // Assigning onPress replaces any earlier handler, so repeated calls do not stack;
        // RemoveSelectButtonlisteners clears it with null.
        UIEventListener.Get(selectButton.gameObject).onPress = OnSelectButtonClick;
    }

    protected override void RemoveSelectButtonlisteners ()
    {
        UIEventListener.Get(selectButton.gameObject).onPress = null;
    }

    ABTType GetMatchingABTType(ABTGadgetBuilderType customType)
    {
        // Maps by enum member name: a builder type named CUSTOM_TOOL_C yields "CUSTOM_TOOL_C" and
        // returns ABTType.CUSTOM_TOOL_C; a name matching none of the five falls through to
        // CUSTOM_TOOL_A.
        if(customType.ToString() == ABTType.CUSTOM_TOOL_A.ToString())
        {
            return ABTType.CUSTOM_TOOL_A;
        }
        else if(customType.ToString() == ABTType.CUSTOM_TOOL_B.ToString())
        {
            return ABTType.CUSTOM_TOOL_B;
        }
        else if(customType.ToString() == ABTType.CUSTOM_TOOL_C.ToString())
        {
            return ABTType.CUSTOM_TOOL_C;
        }
        else if(customType.ToString() == ABTType.CUSTOM_TOOL_D.ToString())
        {
            return ABTType.CUSTOM_TOOL_D;
        }
        else if(customType.ToString() == ABTType.CUSTOM_TOOL_E.ToString())
        {
            return ABTType.CUSTOM_TOOL_E;
        }

        return ABTType.CUSTOM_TOOL_A;
    }
}
