using System.Collections.Generic;
using UnityEngine;

// The tool bricks' prefabs, as the editor would hold them (they are not in the repository): the
// calibration screen of each kind of brick with its select buttons, progress, success, error and
// help, the tutorials, the finger-mode pop-up, and the bricks themselves (ABTToolBase) with their
// contact points. Blank placeholder art. A brick's points are inspector values, chosen here: three
// feet a few centimetres apart (ABTToolBase turns them into pixels at the screen's dpi), placed by
// the midpoint of the long side and turned by the side from the first foot to the second.
public static partial class ToolPrefabs
{
    private const string PowerBricks = "General/Prefabs/PowerBricks/";
    public const string HelpPath = PowerBricks + "CalibrationHelp/Calibration Help";
    public const string BrickHelpPath = PowerBricks + "CalibrationHelp/Brick Help";

    // The feet of each brick in centimetres: two sides at a right angle.
    private static readonly Dictionary<ABTType, Vector2> Sides = new Dictionary<ABTType, Vector2>
    {
        { ABTType.SPYDER, new Vector2(5f, 3f) },
        { ABTType.DRILLEX, new Vector2(4f, 3f) },
        { ABTType.PROJECTOR, new Vector2(3f, 2f) },
        { ABTType.WINDOW, new Vector2(6f, 2f) },
        { ABTType.ANTIMATTER, new Vector2(4f, 4f) },
        { ABTType.CUSTOM_TOOL_B, new Vector2(5f, 2f) },
    };

    public static void Register()
    {
        MenuPrefabs.Add(PowerBricks + "Calibration/ABTCalibrationDeflector", prefab =>
        {
            ABTCalibrationDeflector screen = Calibration<ABTCalibrationDeflector>(prefab, "ABTDeflectorTutorial", ABTType.SPYDER, ABTType.DRILLEX);
            screen.orientationPopup.AddComponent<ABTDeflectorOrientationPopup>();
        }, typeof(UIPanel), typeof(ABTCalibrationDeflector));
        Tutorial<ABTTutorialDeflector>("ABTDeflectorTutorial", ABTType.SPYDER, ABTType.DRILLEX);

        MenuPrefabs.Add(HelpPath, null, typeof(InstructionsScreenManager), typeof(ABTCalibrationHelp));
        MenuPrefabs.Add(BrickHelpPath, null, typeof(InstructionsScreenManager), typeof(ABTCalibrationHelp));
        MenuPrefabs.Add("General/Prefabs/General/ABT 2 Finger Popup/ABT 2 Finger Popup", null, typeof(UIPanel), typeof(PopupTwoFinger));
        MenuPrefabs.Add(PowerBricks + "CalibrationHelp/Jitter Help Popup", JitterHelp, typeof(UIPanel), typeof(PopupJitterHelp));
        RegisterIntel();
        RegisterTwist();
    }

    // A calibration screen: a select button per kind of brick ("<type>Button"), the texts' language
    // keys, four touch highlights, and the tutorial that follows the first success.
    private static T Calibration<T>(GameObject prefab, string tutorial, params ABTType[] types) where T : ABTCalibrationBase
    {
        T screen = prefab.GetComponent<T>();
        screen.helpScreenPath = HelpPath;
        screen.abtHelpScreenPath = BrickHelpPath;
        screen.tutorialResourcePath = PowerBricks + "Calibration/" + tutorial;
        screen.instructionsKey = "ab_calibration_instructions";
        screen.calibrationStartKey = "ab_calibration_start";
        screen.successKey = "ab_calibration_success";
        screen.tutorialKey = "ab_calibration_tutorial";
        screen.successColor = Color.green;
        screen.successBackColor = Color.green;
        screen.calibrationTools = new CalibrationTool[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            string name = types[i].ToString().ToLowerInvariant();
            CalibrationTool tool = new CalibrationTool();
            tool.type = types[i];
            tool.title = MiniGameScenes.Label(prefab, name + "Title", "ab_" + name);
            tool.subTitle = MiniGameScenes.Plain<UILabel>(prefab, name + "SubTitle");
            tool.toolImage = MiniGameScenes.Plain<UISprite>(prefab, name + "Image");
            tool.containerPanel = MiniGameScenes.Plain<UIPanel>(prefab, name + "Panel");
            tool.selectButton = MiniGameScenes.Plain<UIImageButton>(prefab, name + "Button");
            tool.selectButton.transform.localPosition = new Vector3(300f * i - 150f * (types.Length - 1), 0f, 0f);
            tool.calibrationFrame = MiniGameScenes.Plain<UISprite>(prefab, name + "Frame");
            screen.calibrationTools[i] = tool;
        }
        screen.errorScreen.continueButton.transform.SetParent(screen.errorScreen.container.transform, false);
        screen.highlightAnimations = new ABTHighlighAnimation[4];
        for (int i = 0; i < screen.highlightAnimations.Length; i++)
        {
            screen.highlightAnimations[i] = MenuPrefabs.Part<ABTHighlighAnimation>(prefab, "highlight" + (i + 1));
        }
        return screen;
    }

    // The help shown when a laid brick's feet flicker: a picture for each brick that has an alternate.
    private static void JitterHelp(GameObject prefab)
    {
        PopupJitterHelp popup = prefab.GetComponent<PopupJitterHelp>();
        popup.spyderHelp.AddComponent<UISprite>().spriteName = "jitter_help_spyder";
        popup.drillexHelp.AddComponent<UISprite>().spriteName = "jitter_help_drillex";
        popup.intelWindowHelp.AddComponent<UISprite>().spriteName = "jitter_help_window";
    }

    // A tutorial: for each kind of brick a picture of where to move it, whose box (150 units on each
    // side of the screen's centre) the brick must reach.
    private static void Tutorial<T>(string name, params ABTType[] types) where T : ABTTutorialBase
    {
        MenuPrefabs.Add(PowerBricks + "Calibration/" + name, prefab =>
        {
            List<ToolInstructionObject> instructions = new List<ToolInstructionObject>();
            foreach (ABTType type in types)
            {
                ToolInstructionObject instruction = new ToolInstructionObject();
                instruction.toolType = type;
                instruction.instructionImage = MiniGameScenes.Plain<UISprite>(prefab, type.ToString().ToLowerInvariant() + "Instruction").gameObject;
                instruction.instructionImage.AddComponent<BoxCollider>().size = new Vector3(150f, 150f, 1f);
                instructions.Add(instruction);
            }
            MiniGameScenes.Set(prefab.GetComponent<T>(), "instructionObject", instructions.ToArray());
        }, typeof(UIPanel), typeof(T));
    }

    // A brick under parent: its three feet, the side that places it (the long one) and the side that
    // turns it (first foot to second), the virtual tool that follows it, the sign shown while it is
    // lost and the one shown in finger mode.
    public static T Brick<T>(GameObject parent, ABTType type) where T : ABTToolBase
    {
        T tool = MiniGameScenes.Plain<T>(parent, type.ToString().ToLowerInvariant() + "Tool");
        tool.type = type;
        tool.abtName = "ab_" + type.ToString().ToLowerInvariant();
        Vector2 sides = Sides[type];
        tool.pointCloud.Add(new ABTPoint(0, Vector2.zero));
        tool.pointCloud.Add(new ABTPoint(1, new Vector2(sides.x, 0f)));
        tool.pointCloud.Add(new ABTPoint(2, new Vector2(0f, sides.y)));
        tool.targetEdges.Add(new TargetEdgeID { point1 = 1, point2 = 2 });
        tool.orientationEdges.Add(new TargetEdgeID { point1 = 0, point2 = 1 });
        tool.virtualTool = MiniGameScenes.Plain<UISprite>(tool.gameObject, "virtualTool").gameObject;
        tool.errorHandler = MiniGameScenes.Plain<UISprite>(tool.gameObject, "errorHandler").gameObject;
        tool.twoFingerDisplay = MiniGameScenes.Plain<UISprite>(tool.gameObject, "twoFingerDisplay").gameObject;
        return tool;
    }

    // The brick that takes over when the tool's feet flicker and the user confirms the help
    // (ABTToolBase.OnJitterHelpComplete): the same feet, off until then, and not watched for flicker.
    public static T Alternate<T>(T tool) where T : ABTToolBase
    {
        T alternate = Brick<T>(tool.transform.parent.gameObject, tool.type);
        alternate.name = tool.name + "Alternate";
        alternate.gameObject.SetActive(false);
        tool.alternateTool = alternate;
        return tool;
    }
}
