using UnityEngine;
using Xunit;

/// <summary>
/// The deflector (episode 3's game) played as a user plays it, from the profile's play button,
/// through the player's scene (player/DeflectorScene.cs) and the brick's calibration
/// (player/ToolPrefabs.cs).
/// </summary>
public class DeflectorTest : PlayerTest
{
    // The drillex (feet 4 and 3 cm apart, 52 pixels a centimetre) laid turned 45 degrees, its long
    // side's middle 50 pixels below the screen's centre: the paddle sends the balls into the left hit
    // zone.
    private const string Drillex = "494,205 641,352 383,316";

    // The spyder's feet (5 and 3 cm): not the drillex.
    private const string Spyder = "400,200 584,384 290,310";

    // Two fingers on the same line as the drillex's first side.
    private const string TwoFingers = "441,263 583,405";

    // The game of episode 3 was started before (in its comic), so the profile offers it; finger mode
    // is the debug menu's switch.
    private void OpenDeflector(bool fingerMode = false)
    {
        StartNamed("Bob");
        PersistentData.SetABTMode(fingerMode);
        GameDataManager.Instance.SetMiniGameInfo(-1, 3);
        Do("tap profileButton", "wait 2", "tap Episode3Button", "wait 2", "tap playGameButton", "wait 4", "tap playButton", "wait 2");
    }

    [Fact]
    public void DeflectorPlayedWithTheBrickToAWinAndToALossWithItsRating()
    {
        OpenDeflector();
        Assert.Equal("Choose your tool brick", Shown("instructionLabel"));
        Do("touch drillexButton", "wait 1", "fingers 2 " + Drillex);
        Assert.Equal("Move the brick onto the picture", Shown("progressLabel"));

        // The brick stays on the screen: the tutorial, the countdown, then each ball deflected.
        Do("fingers 80 " + Drillex, "wait 5");
        Assert.Equal("30", Shown("HitLabel"));
        Assert.Equal("00", Shown("MissLabel"));
        Assert.Equal("Mission complete", Shown("StarRating/msgLabelUILocalize"));
        Assert.Equal(3, SavedRating(3));
        Assert.Equal(1f, Stars("StarRating")[2]);

        // Without the brick no ball is deflected.
        Do("tap replayButton", "wait 100");
        Assert.Equal("00", Shown("HitLabel"));
        Assert.Equal("30", Shown("MissLabel"));
        Assert.Equal("Mission failed", Shown("StarRating/msgLabelUILocalize"));
        Assert.Equal(0.25f, Stars("StarRating")[0]);
        Assert.Equal(3, SavedRating(3));
        Assert.Empty(commands.Errors);
    }

    [Fact]
    public void CalibrationMatchesTheBrickToItsToolWithHelpAndErrorAndShowsTheTutorialOnce()
    {
        OpenDeflector();
        Do("tap questionButton", "wait 1");
        Assert.True(IsShowing("Calibration Help"));
        Assert.False(IsShowing("ABTCalibrationDeflector/closeButton"));
        Do("tap closeButton", "wait 1");
        Assert.False(IsShowing("Calibration Help"));
        Assert.True(IsShowing("ABTCalibrationDeflector/closeButton"));

        // Another brick's feet do not match the drillex: the error screen, then a new try.
        Do("touch drillexButton", "wait 1", "fingers 2 " + Spyder);
        Assert.True(IsShowing("continueButton"));
        Assert.Equal("100%", Shown("progressLabel"));
        Assert.Null(ABTManager.activeTool);
        Do("tap continueButton", "wait 1");
        Assert.False(IsShowing("continueButton"));
        Do("fingers 2 " + Drillex);
        Assert.Equal("drillexTool", ABTManager.activeTool.name);
        Assert.Equal("Move the brick onto the picture", Shown("progressLabel"));
        Assert.True(PlayerPrefs.HasKey("DeflectorTutorialComplete"));

        // Closed before play; the next time the success stays and no tutorial follows.
        Do("tap closeButton", "wait 4", "tap Episode3Button", "wait 2", "tap playGameButton", "wait 4", "tap playButton", "wait 2");
        Do("touch drillexButton", "wait 1", "fingers 2 " + Drillex);
        Assert.Equal("Drillex ready!", Shown("progressLabel"));
        Do("fingers 6 " + Drillex);
        Assert.False(IsShowing("ABTDeflectorTutorial"));
        Assert.NotEqual("00", Shown("HitLabel"));
        Assert.Empty(commands.Errors);
    }

    [Fact]
    public void InFingerModeTheTwoFingerPopupStandsForCalibrationAndTwoFingersHoldThePaddle()
    {
        OpenDeflector(true);
        Assert.True(IsShowing("ABT 2 Finger Popup"));
        Assert.False(IsShowing("ABTCalibrationDeflector"));

        // Tracking starts once the fingers come back after the first placing.
        Do("touch confirmButton", "wait 2", "fingers 1 " + TwoFingers, "fingers 20 " + TwoFingers);
        Assert.False(IsShowing("ABT 2 Finger Popup"));
        Assert.Equal("drillexTool", ABTManager.activeTool.name);
        Assert.NotEqual("00", Shown("HitLabel"));

        // The paddle laid over the top spawn point leaves it out; lifted, it gives it back.
        DeflectorMinigame game = Object.FindObjectOfType<DeflectorMinigame>();
        Do("fingers 6 412,734 612,734");
        Assert.Equal(3, game.SpawnPoints.Count);
        Assert.Empty(commands.Errors);
    }
}
