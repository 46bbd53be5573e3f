using UnityEngine;
using Xunit;

/// <summary>
/// The vehicle chase ("Mini Game Episode 1"), played through the player from the profile's play
/// button: lost to the enemy's boxes after riding into an obstacle, then replayed and won by dodging
/// the obstacle and the boxes and shooting the boxes down.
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

        // The obstacles' lanes are random (the spawner seeds them from the clock); this seed puts the
        // first ones in the left and middle lanes. A rider who does nothing rides into the middle
        // one and slows down: the enemy draws away. Then three boxes thrown at the middle lane hit.
        Random.seed = 5;
        Do("wait 3");
        int distance = Distance();
        Do("wait 2");
        Assert.True(Distance() > distance);
        // Paused while the enemy throws, its clip goes on from where it stopped.
        Do("wait 2.6", "tap pauseButton", "wait 5");
        float time = EnemyClip().time;
        Do("tap crossButton", "wait 2.2");
        Assert.Equal("Throw_Middle", EnemyClip().name);
        Assert.InRange(EnemyClip().time, time, time + 0.3f);
        Do("wait 15");
        Assert.Equal("Mission failed", Shown("StarRating/msgLabelUILocalize"));
        Assert.Null(Shown("GameHUD/Health/Bar1"));

        // Replayed, with the first obstacles in the middle and right lanes: the rider swipes out of
        // the middle lane and passes them and the first box in the left lane, closing in, then
        // shoots the next boxes down from the middle lane and, once close, the enemy itself (the
        // ninth touch); a shot right after it leaves as the game completes and hits the enemy too.
        Do("tap replayButton", "wait 4");
        Random.seed = 6;
        Assert.Equal("[sprite health]", Shown("GameHUD/Health/Bar3"));
        Do("wait 1", "swipe left", "wait 1");
        distance = Distance();
        Do("wait 3");
        Assert.True(Distance() < distance);
        Do("swipe right");
        for (int i = 0; i < 9; i++)
        {
            Do("touch 500 400");
        }
        Do("wait 0.1", "touch 500 400", "wait 10");
        Assert.Equal("Mission complete", Shown("StarRating/msgLabelUILocalize"));
        Assert.Equal(3, (int)SavedGame().Element("miniGames").Element("MiniGameCompleteInfo").Element("rating"));

        Do("tap continueButton", "wait 1");
        Assert.Equal("Main Menu", Application.loadedLevelName);
        Assert.Empty(commands.Errors);
    }

    // The clip that the enemy plays.
    private static AnimationState EnemyClip()
    {
        foreach (AnimationState state in GameObject.Find("Enemy").animation)
        {
            if (state.enabled)
            {
                return state;
            }
        }
        return null;
    }

    // The distance to the enemy that the HUD shows.
    private int Distance()
    {
        return int.Parse(Shown("GameHUD/Distance/distanceLabel"));
    }
}
