using UnityEngine;

// The antimatter twist's prefabs (the comic's twist page offers a hidden group): the twist manager
// with the antimatter brick, its splash, beacon, instruction bubble and twist materials, the twist
// calibration and its tutorial (a quarter turn clockwise), the page's twist effect layer (its twist
// drawn with the ramp material), and the character that the hidden group's panel twists out.
public static partial class ToolPrefabs
{
    private const string Twist = PowerBricks + "Twist/";

    private static void RegisterTwist()
    {
        MenuPrefabs.Add(PowerBricks + "Managers/ABT Manager Twist", TwistManager, typeof(ABTManagerTwist));
        MenuPrefabs.Add(PowerBricks + "Calibration/ABTCalibrationTwist", prefab =>
        {
            Calibration<ABTCalibrationTwist>(prefab, "ABTTwistTutorial", ABTType.ANTIMATTER).tutorialKey = "ab_calibration_tutorial_twist";
        }, typeof(UIPanel), typeof(ABTCalibrationTwist));
        MenuPrefabs.Add(PowerBricks + "Calibration/ABTTwistTutorial", null, typeof(UIPanel), typeof(ABTTutorialTwist));
        MenuPrefabs.Add(Twist + "Twist Effect Background", null, typeof(UITexture), typeof(TwistBehaviourRamp));
        MenuPrefabs.Add(Twist + "Twist Beacon", null, typeof(UIPanel), typeof(AntimatterBeacon));
    }

    private static void TwistManager(GameObject prefab)
    {
        ABTManagerTwist manager = prefab.GetComponent<ABTManagerTwist>();
        manager.errorHeadder.AddComponent<UIPanel>();
        manager.closeButton = MenuPrefabs.Part<UIImageButton>(prefab, "closeButton").gameObject;
        manager.instructionBubble.bubbleText.gameObject.AddComponent<UILocalize>();
        manager.TwistShader = Shader.Find("Ultra Agents/Twist");
        manager.TwistMaterial = new Material(manager.TwistShader);
        manager.TwistRampMaterial = new Material(Shader.Find("Ultra Agents/Twist Ramp"));
        Scenes.Replace(ref manager.twistTool, Brick<ABTToolTwist>(prefab, ABTType.ANTIMATTER));
        manager.twistTool.isPrimaryTool = true;
    }

    // The hidden group's panel (ComicScenes): a character, hidden until the twist reaches it, that
    // the brick twists out.
    public static void TwistCharacter(GameObject panel)
    {
        TwistObject twistObject = MenuPrefabs.Part<TwistObject>(panel, "TwistObject");
        UITexture character = MiniGameScenes.Plain<UITexture>(twistObject.gameObject, "character");
        character.material = new Material();
        twistObject.targetSprite = character;
    }
}
