using UnityEngine;
using Xunit;

// The mini-game shell (intro, countdown, result's stars, pause) and the direction-prompt
// fight, played through the player from the profile's play button and the episode select's game button.
public class MiniGameTest : PlayerTest
{
    [Fact]
    public void MiniGamePlaysFromTheProfileThroughTheCountdownToItsStarsAndBack()
    {
        OpenFight();
        Assert.Equal(Scenes.MiniGameScenes[1], Application.loadedLevelName);
        Assert.Equal("Play game 2", Shown("InstructionsScreen/startScreen/titleLabel"));

        // The intro fades, then 3, 2, 1, a second each; the pause button shows once the game runs.
        Do("tap playButton");
        Assert.Equal("3", Shown("MiniGameCountDown/3"));
        Assert.Null(Shown("MiniGameCountDown/2"));
        Do("wait 1");
        Assert.Equal("2", Shown("MiniGameCountDown/2"));
        Assert.Null(Shown("MiniGameCountDown/1"));
        Do("wait 1");
        Assert.Equal("1", Shown("MiniGameCountDown/1"));
        Assert.False(IsShowing("pauseButton"));
        Do("wait 1");
        Assert.False(IsShowing("MiniGameCountDown"));
        Assert.True(IsShowing("pauseButton"));

        Rounds(5, true);
        Assert.Equal("Mission complete", Shown("StarRating/msgLabelUILocalize"));
        Assert.Equal(new[] { 1f, 1f, 1f }, Stars("StarRating"));
        Assert.Equal("3", SavedGame().Element("miniGames").Element("MiniGameCompleteInfo").Element("rating").Value);

        Do("tap continueButton", "wait 2", "tap Episode2Button", "wait 1");
        Assert.Equal("Main Menu", Application.loadedLevelName);
        Assert.Equal("Episode 2", Shown("ProfileScreenManager/profileCenter/episodeTitle"));
        Assert.Equal(new[] { 1f, 1f, 1f }, Stars("profileCenter"));
        Assert.Empty(commands.Errors);
    }

    [Fact]
    public void MiniGameIsSkippedPausedResumedAndQuit()
    {
        // Episode 2 is downloaded (its bundle named by the cached manifest as a local file); its game
        // was played once, so the episode select's game button is on.
        CacheEpisode2Manifest();
        StartNamed("Bob");
        GameDataManager.Instance.SetMiniGameInfo(-1, 2);
        Do("swipe left", "wait 1", "tap downloadStart/episodeButton", "wait 1", "tap gameButton", "wait 2");
        Assert.Equal("Play game 2", Shown("InstructionsScreen/startScreen/titleLabel"));
        Do("tap skipButton", "wait 2");
        Assert.Equal("Main Menu", Application.loadedLevelName);
        Assert.True(IsShowing("EpisodeSelectManager"));

        Do("tap profileButton", "wait 1", "tap Episode2Button", "wait 1", "tap playGameButton", "wait 2", "tap playButton", "wait 3");
        GameController game = (GameController)MiniGame.Instance;
        Do("tap pauseButton");
        Assert.True(game.IsPaused);
        Assert.True(IsShowing("PauseScreen/crossButton"));
        // Paused, the prompt's time does not run out.
        Do("wait 10");
        Assert.Equal(3, game.Player.Life);

        // Resumed after a countdown, the game goes on where it was.
        Do("tap crossButton", "wait 3");
        Assert.False(IsShowing("PauseScreen"));
        Assert.False(game.IsPaused);
        Rounds(1, true);
        Assert.Equal(1, game.Player.Score);

        Do("wait 1", "tap pauseButton", "tap quitButton", "wait 2");
        Assert.Equal("Main Menu", Application.loadedLevelName);
        Assert.True(IsShowing("ProfileScreenManager"));
        Assert.Empty(commands.Errors);
    }

    [Fact]
    public void FightIsWonWithTheLivesLeftAsStarsAndLostAtTheThirdWrongPress()
    {
        OpenFight();
        Do("tap playButton", "wait 3");
        GameController game = (GameController)MiniGame.Instance;

        Rounds(1, true);
        Assert.Equal(1, game.Player.Score);
        Assert.Equal(3, game.Player.Life);
        Rounds(1, false);
        Assert.Equal(1, game.Player.Score);
        Assert.Equal(2, game.Player.Life);
        Assert.Equal("[sprite Health]", Shown("FightHUD/health2"));
        Assert.Null(Shown("FightHUD/health3"));
        Rounds(4, true);
        Assert.Equal("Mission complete", Shown("StarRating/msgLabelUILocalize"));
        Assert.Equal(new[] { 1f, 1f, 0.25f }, Stars("StarRating"));
        Assert.Equal(2, GameDataManager.Instance.GetMiniGameRating(2));

        Do("tap replayButton", "wait 4");
        Assert.Equal(0, game.Player.Score);
        Rounds(3, false);
        Assert.Equal("Mission failed", Shown("StarRating/msgLabelUILocalize"));
        Assert.Equal(new[] { 0.25f, 0.25f, 0.25f }, Stars("StarRating"));
        // The best result is kept.
        Assert.Equal(2, GameDataManager.Instance.GetMiniGameRating(2));
        Assert.Empty(commands.Errors);
    }

    // The fight (episode 2) was played once, so the profile's play button is on; its intro opens.
    private void OpenFight()
    {
        StartNamed("Bob");
        GameDataManager.Instance.SetMiniGameInfo(-1, 2);
        Do("tap profileButton", "wait 1", "tap Episode2Button", "wait 1", "tap playGameButton", "wait 2");
    }

    // Rounds of the fight: each pad pressed as its prompt shows (or the left one not), then the
    // fighters' moves and the next prompt.
    private void Rounds(int count, bool right)
    {
        for (int i = 0; i < count; i++)
        {
            string left = Prompted("Left");
            if (!right)
            {
                left = left == "upButton" ? "downButton" : "upButton";
            }
            Do("tap joypadLeft/" + left, "tap joypadRight/" + Prompted("Right"), "wait 3");
        }
    }

    // The button that a player's current prompt shows: its arrow turned 0 (up), 90 (left), 180
    // (down) or 270 degrees (right), e.g. "[sprite Instruction 90°]".
    private string Prompted(string side)
    {
        string seen = Shown("instructions" + side + "/slot3/arrow").TrimEnd(']', '\u00b0');
        int turn = seen.EndsWith("Instruction") ? 0 : int.Parse(seen.Substring(seen.LastIndexOf(' ') + 1));
        return new[] { "up", "left", "down", "right" }[turn / 90] + "Button";
    }
}
