using UnityEngine;

/// <summary>
/// Slide-in menu for picking an investigation tool. Taps are read only while menuActive, by
/// raycasting from the GUI camera against targetLayer, and only colliders tagged ToolSelectButton
/// count.
/// </summary>
public class IntelToolSelectGUIManager : SlideInMenuBaseClass
{
   

    #region Variables
    /// <summary>
    /// These indices map toolButtons, toolDockingPositions and toolLabels slots to tools, so all
    /// three arrays must list the tools in this order: x-ray, analyzer, telephoto.
    /// </summary>
    private const int xRayIndex = 0;
    private const int AnalyzerIndex = 1;
    private const int TelephotoIndex = 2;

    /// <summary>
    /// Local y that each docking position is moved to once its x has been taken from its button.
    /// </summary>
    private const float toolStartPositionYoffset = 506.9374f;

    public Transform alignGameobject;
    public GameObject[] toolButtons;
    public Transform[] toolDockingPositions;
    public Transform[] toolLabels;

    [HideInInspector]
    public Vector2 toolOneStartPosition;
    [HideInInspector]
    public Vector2 toolTwoStartPosition;
    [HideInInspector]
    public Vector2 toolThreeStartPosition;

    private bool firstToolSelect = false;

    public static IntelToolSelectGUIManager instance;

    bool openedOnce;
    #endregion

    #region Main


    private void Start()
    {
        instance = this;
        // Initialize reads the GUI camera's pixel size, so button placement follows the screen the
        // game starts on.
        Initialize();
    }

    private void Update()
    {
        //buttons in the back of the menu should not be hit, we should still be able to read the comic if the tool menu is open
        if (menuActive)
        {
            HandleUserTap();
        }
    }

    private void OnDestroy()
    {
        ComicPage.OnPanelGroupComplete -= HandleOnPanelGroupComplete;
        instance = null;
        // The listener is detached before instance is cleared, so no HandleOnPanelGroupComplete
        // runs after this object is destroyed.
        PersistentData.Instance.CleanUpMemory();
    }

    private void AddToolsEventListeners()
    {
        // The listener is removed only in OnDestroy, so calling Initialize more than once would
        // subscribe HandleOnPanelGroupComplete again.
        ComicPage.OnPanelGroupComplete += HandleOnPanelGroupComplete;
    }
    
    #region EventListeners
    private void HandleOnPanelGroupComplete()
    {
        if(AgentIntelManager.activeIntelItem != null)
        {
            // On the first panel group completed with an active intel item, the instructions
            // screen is shown instead of the expand button, and the first-time flag is recorded
            // before the prefab is created.
            if (GameDataManager.Instance.CheckFirstTimeToolSelect())
            {
                GameDataManager.Instance.FirstTimeToolSelectDone();
                ElletecHelper.InstantiatePrefabFromResources<Transform>("General/Prefabs/General/GUI/Insructions Screen Prefabs/Instructions Tool Select/InstructionsToolSelect", PersistentData.panelContainer);
            }
            else
            {
                instance.EnableExpandCloseButton();
            }
        }
    }
    #endregion

    #region ToolSelection
    //select the active tool object of the corresponding tool the user selected
    private void HandleUserTap()
    {
        if(Input.touchCount> 0)
        {
            // Only the first touch is read, and only on the frame it begins, so a held or moving
            // finger never selects a tool.
            Touch inputTouch = Input.touches[0];

            if(inputTouch.phase == TouchPhase.Began)
            {
                DetectInputPosition(inputTouch.position);
            }
        }
    }
    private void DetectInputPosition(Vector2 position)
    {
        Ray ray = PersistentData.Instance.guiCamera.ScreenPointToRay(position);

        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, Mathf.Infinity, targetLayer.value))
        {
            if (hit.collider.tag == "ToolSelectButton")
            {
                // While a tool is already selected, taps on the other buttons are ignored until
                // the tool is returned.
                if(!AgentToolController.toolSelected)
                ToolSelected(hit.collider.gameObject);
            }
        }
    }

    void ToolSelected(GameObject button)
    {
        if(button == toolButtons[AnalyzerIndex])
        {
            AgentToolController.SelectTool(IntelType.ANALYZER);
            SetActiveSpecificTool(IntelType.ANALYZER, false);
        }
        else if(button == toolButtons[xRayIndex])
        {
            AgentToolController.SelectTool(IntelType.XRAY);
            SetActiveSpecificTool(IntelType.XRAY, false);
        }

        else if(button == toolButtons[TelephotoIndex])
        {
            AgentToolController.SelectTool(IntelType.ZOOM);
            SetActiveSpecificTool(IntelType.ZOOM, false);
        }

        // The "intel selected" voice line plays once per lifetime of this object, on the first
        // tool picked.
        if (!firstToolSelect)
        {
            ElletecAudioController.CreateSound("intelintro", "VO", "General/Audio/Tools/intelselected");
            firstToolSelect = true;
        }
        // Selecting a tool closes the page selector as well, so neither menu stays over the comic
        // while a tool is in use.
        PageSelectGUIManager.instance.HideMenu();
        TurnOffMenu();
         
    }
    #endregion

    //called by the tool close button, we need to reset the tool selection menu depending on the state of the tool
    protected override void OnCloseMenuComplete()
    {
        // Gesture objects hidden on open come back only if the menu closed without a tool
        // selected; otherwise they stay hidden while the tool is in use.
        if (!AgentToolController.toolSelected)
        {
            GestureObjectsGlobalManager.ShowActiveGestureObjects();
        }

        base.OnCloseMenuComplete();
    }

    public override void OpenMenu(EventDelegate onCompleteCallback)
    {
        SelectionGUIStateManager.SetPageSelectState(SelectorMenuStates.TOOL_SELECTOR_OPEN);
        if(onCompleteCallback == null)
        {
            // With no callback given, opening the menu finishes by sending any active tool back to
            // its slot.
            onCompleteCallback = new EventDelegate(ReturnToolToSlot);
        }

        base.OpenMenu(onCompleteCallback);

        GestureObjectsGlobalManager.HideActiveGestureObjects();

        // openedOnce limits the intro voice line to one play until DisableExpandCloseButton resets
        // it.
        if(!openedOnce)
        {
            openedOnce = true;
            //play the intro dialogue
            ElletecAudioController.CreateSound("intelintro", "VO", "General/Audio/Tools/intelintro");
        }
    }

    //When we close the menu used for closing the tool menu
    public override void CloseMenu(EventDelegate onCompleteCallback)
    {
        //were going to stay with the idea that we allow the user to hit the open button when the menu is open to close the menu this is because if the user still wants to use a tool they can simply get it for the glow
        base.CloseMenu(onCompleteCallback);
        SelectionGUIStateManager.SetPageSelectState(SelectorMenuStates.TOOL_SELECTOR_CLOSED);
    }

    public override void TurnOffMenuResetValues()
    {
        base.TurnOffMenuResetValues();

        // With no active tool the page selector's expand button is enabled again.
        if (AgentToolController.activeTool == null)
        {
            //if the active tool is null then we havent selected our tools yet
            PageSelectGUIManager.instance.EnableExpandCloseButton();
        }
      
    }

    public override void TurnOnMenuInitValues()
    {
        base.TurnOnMenuInitValues();
    }

    protected override void Initialize()
    {
        HideExpandCloseButtonHard();

        // Screen point (pixelWidth/2, pixelHeight) is the top centre; the analyzer button is
        // placed there.
        Vector3 worldPosition = PersistentData.Instance.guiCamera.ScreenToWorldPoint(new Vector3(PersistentData.Instance.guiCamera.pixelWidth / 2f, PersistentData.Instance.guiCamera.pixelHeight, 0));

        //the center button alignment
        toolButtons[AnalyzerIndex].transform.position = worldPosition;

        //the left button alignment
        worldPosition = PersistentData.Instance.guiCamera.ScreenToWorldPoint(new Vector3(0, PersistentData.Instance.guiCamera.pixelHeight, 0));
        toolButtons[xRayIndex].transform.position = worldPosition;
        // The x-ray button starts at the top-left screen corner and is moved 225 units inward in
        // local space, with its local y set to 0.
        toolButtons[xRayIndex].transform.localPosition = new Vector2(toolButtons[xRayIndex].transform.localPosition.x + 225f, 0);




        //the right button alignment
        worldPosition = PersistentData.Instance.guiCamera.ScreenToWorldPoint(new Vector3(PersistentData.Instance.guiCamera.pixelWidth, PersistentData.Instance.guiCamera.pixelHeight, 0));
        toolButtons[TelephotoIndex].transform.position = worldPosition;
        // The telephoto button mirrors the x-ray one: top-right corner, moved 225 units inward.
        toolButtons[TelephotoIndex].transform.localPosition = new Vector2(toolButtons[TelephotoIndex].transform.localPosition.x - 225f, 0);


        worldPosition = PersistentData.Instance.guiCamera.ScreenToWorldPoint(new Vector3(PersistentData.Instance.guiCamera.pixelWidth, PersistentData.Instance.guiCamera.pixelHeight, 0));
        alignGameobject.transform.position = worldPosition;




        //it should be measured where the original position of the buttons are when off the screen this is for catmull's
        startDisplacement = alignGameobject.transform.localPosition.x;



        // Docking positions and labels copy the button positions, so they must run after the
        // buttons are placed.
        SetToolDockingPositions();
        SetToolLabels();

        leftPanel.transform.localPosition = new Vector3(startDisplacement, 0, 0);
        rightPanel.transform.localPosition = new Vector3(startDisplacement, 0, 0);

        slideOutDirection = SlideOutDirection.Right;

        //turn off collider for close button and the back menu
        collider.enabled = false;
        closeAreaButton.collider.enabled = false;
        RegisterButtonCallbacks();

        // buttonOffscreenPosition.x is the expand button's widget width, positive here because
        // this menu slides out to the right. Example: a 120-unit button with startDisplacement 640
        // gives an off-screen x of 760.
        buttonOffscreenPosition = new Vector3(NGUIMath.CalculateRelativeWidgetBounds(expandButton.transform).size.x, leftPanel.transform.localPosition.y, leftPanel.transform.localPosition.z);
        menuOnScreenPosition = new Vector3(startDisplacement, leftPanel.transform.localPosition.y, leftPanel.transform.localPosition.z);
        menuOffScreenPosition = new Vector3(startDisplacement + buttonOffscreenPosition.x, menuOnScreenPosition.y, menuOnScreenPosition.z);

        AddToolsEventListeners();

        SetupMenuOffscreen();
    }

    public void Enable()
    {
        enabled = true;
        ShowExpandCloseButton();
    }

    public void Disable()
    {
        enabled = false;
        //do not show the tool select button
        HideExpandCloseButton();
    }

    public void SetActiveSpecificTool(IntelType t,  bool b)
    {
        if (t == IntelType.ANALYZER)
        {
            toolButtons[1].SetActive(b);
        }
        else if(t == IntelType.XRAY)
        {
            toolButtons[0].SetActive(b);
        }
        else if(t == IntelType.ZOOM)
        {
            toolButtons[2].SetActive(b);
        }

    }

    /// <summary>
    /// Overload passed to CloseTool as its completion callback: it shows every button when no tool
    /// is active, otherwise only the button for the returned tool, then makes the menu tappable.
    /// </summary>
    public void SetActiveSpecificTool()
    {
        if(AgentToolController.activeTool == null)
        {
            toolButtons[1].SetActive(true);
            toolButtons[0].SetActive(true);
            toolButtons[2].SetActive(true);
            menuActive = true;
        }
        else if(AgentToolController.activeTool.searchType == IntelType.ANALYZER)
        {
            toolButtons[1].SetActive(true);
        }
        else if(AgentToolController.activeTool.searchType == IntelType.XRAY)
        {
            toolButtons[0].SetActive(true);
        }
        else if(AgentToolController.activeTool.searchType == IntelType.ZOOM)
        {
            toolButtons[2].SetActive(true);
        }

        menuActive = true;
    }

    public void ReturnToolToSlot()
    {
        if(AgentToolController.activeTool != null)
        {
            // The tool button shows again only once CloseTool finishes, not right away.
            AgentToolController.CloseTool(SetActiveSpecificTool);
        }
    }


    public override void TurnOnMenu(EventDelegate e = null)
    {
        if(e == null)
        {
            e = new EventDelegate(ReturnToolToSlot);
        }

        base.TurnOnMenu(e);
    

        if (AgentToolController.activeTool != null)
        {
            // With a tool still out, taps stay off until ReturnToolToSlot's callback sets
            // menuActive back to true.
            menuActive = false;
        }



        GestureObjectsGlobalManager.HideActiveGestureObjects();


        if (!openedOnce)
        {
            openedOnce = true;
            //play the intro dialogue
            ElletecAudioController.CreateSound("intelintro", "VO", "General/Audio/Tools/intelintro");
        }
    }


    public override void DisableExpandCloseButton()
    {
        base.DisableExpandCloseButton();

        // Resetting openedOnce lets the intro voice line play again the next time the menu opens.
        openedOnce = false;
    }

    /// <summary>
    /// Assumes at least three buttons and three docking positions; index 0 to 2 are read without
    /// bounds checks.
    /// </summary>
    public void SetToolDockingPositions()
    {
        toolDockingPositions[0].transform.position = toolButtons[0].transform.position;
        toolDockingPositions[0].transform.localPosition = new Vector2(toolDockingPositions[0].transform.localPosition.x, toolStartPositionYoffset);
        toolOneStartPosition = toolDockingPositions[0].transform.position;

        toolDockingPositions[1].transform.position = toolButtons[1].transform.position;
        toolDockingPositions[1].transform.localPosition = new Vector2(toolDockingPositions[1].transform.localPosition.x, toolStartPositionYoffset);
        toolTwoStartPosition = toolDockingPositions[1].transform.position;

        toolDockingPositions[2].transform.position = toolButtons[2].transform.position;
        toolDockingPositions[2].transform.localPosition = new Vector2(toolDockingPositions[2].transform.localPosition.x, toolStartPositionYoffset);
        toolThreeStartPosition = toolDockingPositions[2].transform.position;
    }

    public void SetToolLabels()
    {
        //setting the labels close to the y position of their respective button
        for (int i = 0; i < toolButtons.Length; i++)
        {
            toolLabels[i].position = toolButtons[i].transform.position;
            // Each label goes to its button's position, then 140 local units lower.
            toolLabels[i].transform.localPosition = new Vector2(toolLabels[i].localPosition.x, toolLabels[i].localPosition.y - 140);
        }
    }


    #endregion
}
