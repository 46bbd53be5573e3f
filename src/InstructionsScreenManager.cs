/*
 * Shows a three-tab instructions screen. The comic tab starts in view, and the other two are
 * parked below at tabDisplacementArea. A tab button click re-enables all three buttons, disables
 * the clicked one, slides the chosen tab up to tabActiveArea and slides the previous tab back
 * down. The static instance is set in Start and cleared on destroy only when it still points here.
 * Closing cleans memory and destroys the screen.
 */
using UnityEngine;

public class InstructionsScreenManager : MonoBehaviour
{
	public InstructionsScreenHeader header;
	public InstructionsScreenTab agentHubTab;
	public InstructionsScreenTab comicTab;
	public InstructionsScreenTab intelToolsTab;
	public UIImageButton comicButton;
	public UIImageButton hubButton;
	public UIImageButton toolButton;
	public GameObject leftPanel;
	public UILabel headerPanel;
	public static InstructionsScreenManager instance;
    /// <summary>
    /// Off-screen position for inactive tabs.
    /// </summary>
    private Vector2 tabDisplacementArea = new Vector2(0,-650);
    /// <summary>
    /// Position where the shown tab rests.
    /// </summary>
    private Vector2 tabActiveArea = new Vector2(0, -105);
    private const float slideSpeed = .75f;

    /// <summary>
    /// 0 is the comic tab, 1 the agent hub tab and 2 the intel tools tab; ActivateTab maps it to a
    /// tab object.
    /// </summary>
    private int activeTabIndex = 0;
    private GameObject previousTab;
    private GameObject currentTab;
    private EventDelegate e;

    #region Init

    /// <summary>
    /// Callbacks are registered before positions are set; both only touch serialized references.
    /// </summary>
    void Start()
    {
        instance = this;
        RegisterCallbacks();
        SetInitialPositions();
    }

    void OnDestroy()
    {
        UnRegisterCallbacks();
        // Only clears the static reference if no newer instance has replaced it.
        if (instance == this)
        {
            instance = null;
        }

        Resources.UnloadUnusedAssets();
    }
    #endregion

    #region Event handlers
    public void CloseButtonClicked()
    {
        PersistentData.Instance.CleanUpMemory();
		Destroy(gameObject);
	}
    #endregion

    #region Tab Functions
    private void SetInitialPositions()
    {
        // The header is placed 386 right of and 75 below the left panel.
        headerPanel.transform.localPosition = new Vector2(leftPanel.transform.localPosition.x + 386, leftPanel.transform.localPosition.y - 75);
        // The comic button starts disabled because the comic tab starts in view.
        comicButton.isEnabled = false;
        agentHubTab.transform.localPosition = tabDisplacementArea;
        intelToolsTab.transform.localPosition = tabDisplacementArea;
        currentTab = comicTab.gameObject;
    }

    private void ActivateTab()
    {
        // The tab being left is recorded before currentTab changes, so SwapTabs can slide it out.
        previousTab = currentTab;
        switch(activeTabIndex)
        {
            case 0:
                currentTab = comicTab.gameObject;
                break;
            case 1:
                currentTab = agentHubTab.gameObject;
                break;
            case 2:
                currentTab = intelToolsTab.gameObject;
                break;
        }
        SwapTabs();
    }

    private void SwapTabs()
    {
        // Both tweens start together, so the new tab rises while the old one drops.
        ElletecHelper.Tween<TweenPosition>(currentTab, currentTab.transform.localPosition, tabActiveArea,slideSpeed, CustomAnimationCurves.Instance.easeInCurve, null);
        ElletecHelper.Tween<TweenPosition>(previousTab, previousTab.transform.localPosition, tabDisplacementArea,slideSpeed, CustomAnimationCurves.Instance.easeInCurve, null);
    }

    private void EnableTabButtons()
    {
        // Each click handler calls this first and then disables its own button, so the shown tab's
        // button cannot be clicked again.
        comicButton.isEnabled = true;
        hubButton.isEnabled = true;
        toolButton.isEnabled = true;
    }

    #endregion

    #region CallbackFunctions

    private void RegisterCallbacks()
    {
        UIEventListener.Get(comicButton.gameObject).onClick += OnComicButtonClicked;
        UIEventListener.Get(hubButton.gameObject).onClick += OnHubButtonClicked;
        UIEventListener.Get(toolButton.gameObject).onClick += OnToolButtonClicked;
    }

    private void UnRegisterCallbacks()
    {
        UIEventListener.Get(comicButton.gameObject).onClick -= OnComicButtonClicked;
        UIEventListener.Get(hubButton.gameObject).onClick -= OnHubButtonClicked;
        UIEventListener.Get(toolButton.gameObject).onClick -= OnToolButtonClicked;
    }

    #endregion

    #region Callback Functions
    private void OnComicButtonClicked(GameObject button)
    {
        EnableTabButtons();
        comicButton.isEnabled = false;
        activeTabIndex = 0;
        ActivateTab();

    }

    private void OnHubButtonClicked(GameObject button)
    {
        EnableTabButtons();
        hubButton.isEnabled = false;
        activeTabIndex = 1;
        ActivateTab();
    }

    private void OnToolButtonClicked(GameObject button)
    {
        EnableTabButtons();
        toolButton.isEnabled = false;
        activeTabIndex = 2;
        ActivateTab();
    }
    #endregion

}
