using UnityEngine;
using Xunit;

/// <summary>
/// J19, the vehicle chase ("Mini Game Episode 1"), played through the player from the profile's play
/// button: lost to the enemy's boxes, then replayed and won by dodging and shooting them down.
/// </summary>
public class VehicleChaseTest : PlayerTest
{
    [Fact]
    public void ChaseIsLostToThreeBoxesThenWonWithThreeStars()
    {
        StartNamed("Bob");
        // The game was played once and lost, which unlocks the profile's play button.
        GameDataManager.Instance.SetMiniGameInfo(-1, 1);
        Do("tap profileButton", "wait 1", "tap playGameButton", "wait 1", "tap playButton", "wait 4");
        Assert.Equal("[sprite pause]", Shown("GameHUD/Pause/pauseButton"));

        // A rider who does nothing is hit by three boxes thrown at the middle lane.
        Do("wait 20");
        Assert.Equal("Mission failed", Shown("StarRating/msgLabelUILocalize"));
        Assert.Null(Shown("GameHUD/Health/Bar1"));

        // Replayed: the first box is dodged in the left lane, the next are shot down from the middle
        // lane, and once close, the enemy itself.
        Do("tap replayButton", "wait 4");
        Assert.Equal("[sprite health]", Shown("GameHUD/Health/Bar3"));
        Do("wait 1", "swipe left", "wait 4", "swipe right");
        for (int i = 0; i < 18; i++)
        {
            Do("touch 500 400");
        }
        Do("wait 10");
        Assert.Equal("Mission complete", Shown("StarRating/msgLabelUILocalize"));
        Assert.Equal(3, (int)SavedGame().Element("miniGames").Element("MiniGameCompleteInfo").Element("rating"));

        Do("tap continueButton", "wait 1");
        Assert.Equal("Main Menu", Application.loadedLevelName);
        Assert.Empty(commands.Errors);
    }
}
