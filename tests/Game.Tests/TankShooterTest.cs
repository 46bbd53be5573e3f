using UnityEngine;
using Xunit;

/// <summary>
/// The tank shooter (episode 5), from the profile's play button: the weak spots are shot in
/// their order by touching them, the tank destroyed in time wins with stars by the share of the time
/// used, and on a replay the time running out loses.
/// </summary>
public class TankShooterTest : PlayerTest
{
    [Fact]
    public void TouchedWeakSpotsDestroyTheTankForThreeStarsAndTimeRunningOutLoses()
    {
        StartNamed("Bob");
        // Episode 5's game was reached once before (from its comic), with one star.
        GameDataManager.Instance.SetMiniGameInfo(1, 5);
        Do("tap profileButton", "wait 1", "tap Episode5Button", "tap playGameButton", "wait 2", "tap playButton", "wait 4");
        Assert.Equal("Mini Game Episode 5", Application.loadedLevelName);

        // A spot that is not the target takes no hit; the target (two hits each) loses one.
        Do("touch WeakSpot3 - Tracks", "wait 1");
        Assert.True(IsShowing("HitsGauge/Segment2"));
        Do("touch WeakSpot1 - Knob", "wait 1");
        Assert.False(IsShowing("HitsGauge/Segment2"));
        Do("touch WeakSpot1 - Knob", "wait 1", "touch WeakSpot2 - Fist", "wait 1", "touch WeakSpot2 - Fist", "wait 1",
            "touch WeakSpot3 - Tracks", "wait 1", "touch WeakSpot3 - Tracks", "wait 3");

        // Won in well under half of the 60 seconds.
        Assert.Equal("Mission complete", Shown("StarRating/msgLabelUILocalize"));
        Assert.Equal(new[] { 1f, 1f, 1f }, Stars("StarRating"));
        Assert.Equal(3, SavedRating(5));

        Do("tap replayButton", "wait 4", "wait 61");
        Assert.Equal("Mission failed", Shown("StarRating/msgLabelUILocalize"));
        Assert.Equal(new[] { 0.25f, 0.25f, 0.25f }, Stars("StarRating"));
        Assert.Equal(3, SavedRating(5));

        Do("tap continueButton", "wait 2");
        Assert.Equal("Main Menu", Application.loadedLevelName);
        Assert.Empty(commands.Errors);
    }

}
