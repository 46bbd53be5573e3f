using System;
using UnityEngine;

// The clue hunt's prefabs (the comic's clue page holds an IntelItem): the intel manager with its two
// bricks (projector, window with its alternate), the virtual tool and the effect (a visor) that each
// kind of clue asks for, the intel
// calibration and its tutorial, and the display that shows a collected clue. The clue is an x-ray
// clue whose found area is a box of 120 units about a point up and to the right of the page's
// centre, where the brick or the on-screen tool must be brought. The clue of episode GadgetEpisode
// asks for a gadget instead (IntelItem.customBuilderType): the intel finder's entry for that gadget
// (GadgetBuilder) loads the gadget builder's manager with its one brick, and the custom calibration,
// which shows that brick's picture and one select button.
public static partial class ToolPrefabs
{
    private const string AgentTools = "General/Prefabs/Agent Tools/";

    private const int GadgetEpisode = 2;
    private const ABTGadgetBuilderType Gadget = ABTGadgetBuilderType.CUSTOM_TOOL_B;

    // Where the clue lies on its page, in the UI's units from the screen's centre.
    public static readonly Vector3 CluePosition = new Vector3(300f, 150f, 0f);

    private static void RegisterIntel()
    {
        MenuPrefabs.Add(PowerBricks + "Managers/ABT Manager Intel", prefab =>
        {
            IntelManager(prefab);
            Brick<ABTToolBase>(prefab, ABTType.PROJECTOR).isPrimaryTool = true;
            Alternate(Brick<ABTToolBase>(prefab, ABTType.WINDOW));
        }, typeof(ABTManagerIntel));
        MenuPrefabs.Add(PowerBricks + "Calibration/ABTCalibrationIntel", prefab =>
        {
            Calibration<ABTCalibrationIntel>(prefab, "ABTIntelTutorial", ABTType.PROJECTOR, ABTType.WINDOW);
        }, typeof(UIPanel), typeof(ABTCalibrationIntel));
        IntelFinderResources gadget = GadgetBuilder();
        MenuPrefabs.Add(gadget.abtManagerPath, prefab =>
        {
            IntelManager(prefab);
            Brick<ABTToolBase>(prefab, ABTType.CUSTOM_TOOL_B).isPrimaryTool = true;
        }, typeof(ABTMangaerGadgetBuilder));
        MenuPrefabs.Add(gadget.calibrationPath, prefab =>
        {
            ABTCalibrationCustomIntel screen = Calibration<ABTCalibrationCustomIntel>(prefab, "ABTIntelTutorial");
            CustomTools tool = new CustomTools();
            tool.type = Gadget;
            tool.toolImage = MiniGameScenes.Plain<UISprite>(prefab, "gadgetImage").gameObject;
            screen.customTools = new CustomTools[] { tool };
        }, typeof(UIPanel), typeof(ABTCalibrationCustomIntel));
        Tutorial<ABTTutorialIntel>("ABTIntelTutorial", ABTType.PROJECTOR, ABTType.WINDOW);
        foreach (IntelType type in Enum.GetValues(typeof(IntelType)))
        {
            MenuPrefabs.Add(VirtualIntelToolPath(type), null, typeof(UISprite), typeof(IntelToolBase));
            MenuPrefabs.Add(IntelEffectPath(type), prefab => MiniGameScenes.Plain<UISprite>(prefab, "visor").gameObject.AddComponent<VisorEffect>());
        }
        MenuPrefabs.Add(AgentTools + "IntelCollectorDisplay", IntelDisplay, typeof(IntelCollectorDisplay));
        MenuPrefabs.Add(AgentTools + "Agent Tool - XRay", prefab => AgentTool(prefab, IntelType.XRAY), typeof(AgentToolXray));
        MenuPrefabs.Add(AgentTools + "Agent Tool - ANALYZER", prefab => AgentTool(prefab, IntelType.ANALYZER), typeof(AgentToolAnalyzer));
        MenuPrefabs.Add(AgentTools + "Agent Tool - ZOOM", prefab => AgentTool(prefab, IntelType.ZOOM), typeof(AgentToolZoom));
        MenuPrefabs.Add("General/Prefabs/General/GUI/Insructions Screen Prefabs/Instructions Tool Select/InstructionsToolSelect", prefab =>
        {
            InstructionsToolSelect coachMark = prefab.GetComponent<InstructionsToolSelect>();
            coachMark.scaleAnchor.localPosition = new Vector3(400f, 0f, 0f);
            coachMark.scaleOrignalPostion.localPosition = new Vector3(400f, 0f, 0f);
        }, typeof(InstructionsToolSelect), typeof(TapRecognizer));
    }

    // The on-screen tools' tray under the UI root: the x-ray, analyzer and telephoto buttons (tagged
    // ToolSelectButton) on the panel that slides in, the docks that the tools rise from and the
    // buttons' labels.
    public static GameObject ToolSelect(GameObject uiRoot)
    {
        GameObject tray = Scenes.Child(uiRoot, "IntelToolSelectGUIManager", typeof(BoxCollider), typeof(IntelToolSelectGUIManager));
        IntelToolSelectGUIManager manager = tray.GetComponent<IntelToolSelectGUIManager>();
        string[] names = { "xray", "analyzer", "zoom" };
        manager.toolButtons = new GameObject[names.Length];
        manager.toolDockingPositions = new Transform[names.Length];
        manager.toolLabels = new Transform[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            BoxCollider button = MiniGameScenes.Plain<BoxCollider>(manager.leftPanel, names[i] + "Button");
            button.size = new Vector3(150f, 150f, 1f);
            button.tag = "ToolSelectButton";
            manager.toolButtons[i] = button.gameObject;
            manager.toolDockingPositions[i] = MiniGameScenes.Plain<Transform>(tray, names[i] + "Dock");
            manager.toolLabels[i] = MiniGameScenes.Label(manager.leftPanel, names[i] + "Label", names[i] + "toolid").transform;
        }
        MenuPrefabs.MakeButtons(tray.transform);
        return tray;
    }

    // An on-screen tool: the tool that the finger drags (over its own collider), rising from its
    // dock to 50 units below the screen's centre, its glow, effects and clipping panel.
    private static void AgentTool(GameObject prefab, IntelType type)
    {
        AgentTool agentTool = prefab.GetComponent<AgentTool>();
        agentTool.searchType = type;
        agentTool.blinkSFXPath = "General/Audio/Tools/intelblink";
        agentTool.foundSFXPath = "General/Audio/Tools/sfx_intel_found";
        agentTool.tool.AddComponent<UISprite>();
        agentTool.tool.AddComponent<BoxCollider>().size = new Vector3(200f, 200f, 1f);
        Scenes.Replace(ref agentTool.draggableContainer, agentTool.tool.AddComponent<UIDragObject>());
        agentTool.draggableContainer.target = agentTool.tool.transform;
        agentTool.toolPositions.toolOnPosition = new Vector2(0f, -50f);
    }

    private static string VirtualIntelToolPath(IntelType type)
    {
        return PowerBricks + "Intel/Virtual Tool " + type;
    }

    // The effect that a brick shows while it hunts: the agent's visor, which the window brick does
    // without.
    private static string IntelEffectPath(IntelType type)
    {
        return PowerBricks + "Intel/Effect " + type;
    }

    // The intel finder's entry for the gadget that the clue of GadgetEpisode asks for (ComicScenes).
    public static IntelFinderResources GadgetBuilder()
    {
        IntelFinderResources resources = new IntelFinderResources();
        resources.type = Gadget;
        resources.abtManagerPath = PowerBricks + "Managers/ABT Manager Gadget Builder";
        resources.calibrationPath = PowerBricks + "Calibration/ABTCalibrationCustomIntel";
        return resources;
    }

    // A manager: the banner, the close button that slides in and a virtual tool for each kind of
    // clue; its bricks follow, the primary one being the one that finger mode uses.
    private static void IntelManager(GameObject prefab)
    {
        ABTManagerIntel manager = prefab.GetComponent<ABTManagerIntel>();
        manager.errorHeadder.AddComponent<UIPanel>();
        manager.closeButton = MenuPrefabs.Part<UIImageButton>(prefab, "closeButton").gameObject;
        Array types = Enum.GetValues(typeof(IntelType));
        manager.virtualTools = new VirtualIntelTool[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            VirtualIntelTool tool = new VirtualIntelTool();
            tool.toolType = (IntelType)types.GetValue(i);
            tool.toolPath = VirtualIntelToolPath(tool.toolType);
            tool.effectPath = IntelEffectPath(tool.toolType);
            manager.virtualTools[i] = tool;
        }
    }

    // The clue's display: the picture, the tool's icon, and its name, tool and description texts.
    private static void IntelDisplay(GameObject prefab)
    {
        IntelCollectorDisplay display = prefab.GetComponent<IntelCollectorDisplay>();
        display.labels.intelName.gameObject.AddComponent<UILocalize>();
        display.labels.toolDialogue.gameObject.AddComponent<UILocalize>();
        display.labels.intelDescription.gameObject.AddComponent<UILocalize>();
    }

    // The page's clue (ComicScenes): an x-ray clue at CluePosition, its found area a box that the
    // brick's virtual tool is seen through; episode GadgetEpisode's asks for the gadget.
    public static void Clue(IntelItem item, int episode)
    {
        item.itemIntelType = IntelType.XRAY;
        if (episode == GadgetEpisode)
        {
            item.customBuilderType = Gadget;
        }
        item.transform.localPosition = CluePosition;
        item.foundAreaBounds.AddComponent<BoxCollider>().size = new Vector3(120f, 120f, 1f);
    }
}
