using System.Linq;
using System.Xml.Linq;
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

    // The game of episode 3 was started before (in its comic), so the profile offers it.
    private void OpenDeflector()
    {
        StartNamed("Bob");
        GameDataManager.Instance.SetMiniGameInfo(-1, 3);
        Do("tap profileButton", "wait 2", "tap Episode3Button", "wait 2", "tap playGameButton", "wait 4", "tap playButton", "wait 2");
    }

    private int SavedRating()
    {
        return SavedGame().Element("miniGames").Elements().Where(g => (int)g.Element("episodeID") == 3).Select(g => (int)g.Element("rating")).Single();
    }

    private static float StarAlpha(int star)
    {
        return Commands.Find("StarRating/Star" + star).GetComponent<UISprite>().alpha;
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
        Assert.Equal(3, SavedRating());
        Assert.Equal(1f, StarAlpha(3));

        // Without the brick no ball is deflected.
        Do("tap replayButton", "wait 100");
        Assert.Equal("00", Shown("HitLabel"));
        Assert.Equal("30", Shown("MissLabel"));
        Assert.Equal("Mission failed", Shown("StarRating/msgLabelUILocalize"));
        Assert.Equal(0.25f, StarAlpha(1));
        Assert.Equal(3, SavedRating());
        Assert.Empty(commands.Errors);
    }
}
