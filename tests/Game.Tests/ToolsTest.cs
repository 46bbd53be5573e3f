using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The comic's tool puzzles played as a user plays them, from "Read episode 1", through the
/// player's comic scene (player/ComicScenes.cs) and the tools' prefabs (player/ToolPrefabs.cs,
/// IntelPrefabs.cs): the clue hunt on page 2 and the antimatter twist on page 3.
/// </summary>
public class ToolsTest : PlayerTest
{
    // The projector (feet 3 and 2 cm apart) laid square, its long side's middle 50 pixels below the
    // screen's centre, and laid over the clue (300, 150 from the centre).
    private const string ProjectorAway = "434,282 590,282 434,386";
    private const string ProjectorOnClue = "734,482 890,482 734,586";

    // The antimatter brick (feet 4 and 4 cm apart) laid square, 50 pixels below the screen's centre.
    private const string Antimatter = "408,230 616,230 408,438";

    // Episode 1 read to its clue page (page 2), whose first group waits for its tap.
    private void OpenCluePage()
    {
        StartNamed("Bob");
        Do("tap comicButton", "wait 8", "touch 500 400", "wait 5");
        Do("tap tapButton", "wait 2", "swipe left on ComicSwipeGesture", "wait 2", "drag arrowButton 300 0", "wait 6");
    }

    private bool ClueSaved()
    {
        string file = Path.Combine(dataPath, "AgentIntel.xml");
        return File.Exists(file) && XDocument.Load(file).Root.Elements("AgentIntel")
            .Any(i => (int)i.Element("episodeNumber") == 1 && (int)i.Element("episodePage") == 1);
    }

    private int SavedIntelProgress()
    {
        return (int)SavedGame().Element("collectedIntelProgress").Elements().First();
    }

    [Fact]
    public void ClueIsFoundByTheOnScreenToolDraggedOverIt()
    {
        OpenCluePage();
        // The tools' coach mark the first time, then the tray's x-ray tool.
        Assert.True(IsShowing("InstructionsToolSelect"));
        Do("touch InstructionsToolSelect", "wait 5", "tap IntelToolSelectGUIManager/expandButton", "wait 1", "touch xrayButton", "wait 2");
        Do("drag \"Agent Tool - XRay/tool\" 300 0", "wait 4");
        Assert.False(ClueSaved());

        Do("drag \"Agent Tool - XRay/tool\" 287 200", "wait 20");
        Assert.True(ClueSaved());
        Assert.Equal(100, SavedIntelProgress());
        Assert.Equal("Clue of episode 1", Shown("IntelCollectorDisplay/intelName"));
        Assert.Equal("X-ray", Shown("IntelCollectorDisplay/toolDialogue"));
        Assert.Empty(commands.Errors);
    }

    [Fact]
    public void ClueIsFoundByTheBrickLaidOverItAfterItsCalibration()
    {
        OpenCluePage();
        Do("touch InstructionsToolSelect", "wait 5", "touch intelPrompt/promptButton", "wait 2");
        Assert.Equal("Choose your tool brick", Shown("ABTCalibrationIntel/instructionLabel"));
        Do("touch projectorButton", "wait 1", "fingers 2 " + ProjectorAway);
        Assert.Equal("Move the brick onto the picture", Shown("ABTCalibrationIntel/progressLabel"));

        // The tutorial's picture is where the brick lies; then the brick is the tool, away from the clue.
        Do("fingers 4 " + ProjectorAway);
        Assert.False(IsShowing("ABTCalibrationIntel"));
        Assert.Equal("projectorTool", ABTManager.activeTool.name);
        Assert.False(ClueSaved());

        Do("fingers 3 " + ProjectorOnClue, "wait 6");
        Assert.True(ClueSaved());
        Assert.Equal(100, SavedIntelProgress());
        Assert.Null(ABTManager.Instance);
        Assert.True(IsShowing("IntelCollectorDisplay"));
        Assert.Empty(commands.Errors);
    }

    [Fact]
    public void AntimatterBrickTurnedRevealsTheHiddenGroupSavesTheBadgeAndTurnedBackReverts()
    {
        OpenCluePage();
        Do("touch InstructionsToolSelect", "wait 5", "tap tapButton", "wait 2", "drag arrowButton 300 0", "wait 6");
        Do("touch prompt/promptButton", "wait 2", "touch antimatterButton", "wait 1", "fingers 2 " + Antimatter);
        Assert.Equal("Turn the brick a quarter turn to the right", Shown("ABTCalibrationTwist/progressLabel"));
        Do("fingers 4 rotate -60 " + Antimatter);
        Assert.Equal("Turn the Antimatter brick to twist the page", Shown("instructionBubble/bubbleText"));
        Assert.False(IsShowing("Page 3 Hidden Group"));

        // Turned: the page twists away, the badge is saved and the hidden group's character shows.
        Do("fingers 3 rotate -70 " + Antimatter, "wait 3");
        Assert.Equal("true", SavedGame().Element("AntiMatterBadges").Elements().First().Value);
        Assert.False(IsShowing("Comic Page 3/backgroundTexture"));
        Assert.True(IsShowing("Page 3 Hidden Group/Panel 1/TwistObject/character"));

        // Turned again the character twists out; turned back the page returns and the group goes on.
        Do("fingers 3 rotate -70 " + Antimatter, "wait 2");
        Assert.True(IsShowing("Comic Page 3/backgroundTexture"));
        Assert.True(IsShowing("Page 3 Hidden Group"));
        Do("fingers 3 rotate 70 " + Antimatter, "wait 2");
        Assert.False(IsShowing("Page 3 Hidden Group"));
        Assert.True(IsShowing("Page 3 Group 2"));
        Assert.Null(ABTManager.Instance);
        Assert.Empty(commands.Errors);
    }

    [Fact]
    public void AntimatterBrickLiftedAsItsCalibrationEndsIsFollowedAfterOtherFingers()
    {
        OpenCluePage();
        Do("touch InstructionsToolSelect", "wait 5", "tap tapButton", "wait 2", "drag arrowButton 300 0", "wait 6");
        // Held just the 50 frames its calibration takes, then three fingers that are not the brick.
        Do("touch prompt/promptButton", "wait 2", "touch antimatterButton", "wait 1", "fingers 1.667 " + Antimatter);
        Do("fingers 1 100,100 900,100 500,700", "fingers 4 rotate -60 " + Antimatter);
        Assert.Equal("Turn the Antimatter brick to twist the page", Shown("instructionBubble/bubbleText"));
        Assert.Empty(commands.Errors);
    }
}
