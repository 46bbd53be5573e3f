/*
 * Plays the episode select, the agent profile and the settings through taps, swipes and waits,
 * then checks labels, loaded scenes and the saved game. Some tests first set game data directly,
 * such as a badge or a mini-game result, to reach states that the comics and games would otherwise
 * give.
 */
using UnityEngine;
using Xunit;

// The episode select, the agent profile and the settings, played through the player.
public class MenuScreensTest : PlayerTest
{
    [Fact]
    public void EpisodeSelectShowsTheEpisodeAndSwipesToTheNext()
    {
        StartNamed("Bob");

        Assert.Equal("AGENT BOB", Shown("header/agentNameLabel"));
        Assert.Equal("Read episode 1", Shown("footer/comicTextLabel"));
        Assert.Equal("Play game 1", Shown("footer/gameTextLabel"));

        // One swipe left moves the select from episode 1 to episode 2.
        Do("swipe left");

        Assert.Equal("Read episode 2", Shown("footer/comicTextLabel"));
        Assert.Equal("Play game 2", Shown("footer/gameTextLabel"));
        Assert.Empty(commands.Errors);
    }

    [Fact]
    public void InfoPanelTypesTheEpisodesBrickCodesAndTheCoverOpensItsComicOnceInstalled()
    {
        // The cached manifest names episode 2's bundle as a local file, so the episode can be
        // downloaded and its cover can later open its comic.
        CacheEpisode2Manifest();
        StartNamed("Bob");

        Do("swipe left", "wait 1", "tap hubCover/centerButton", "wait 1");
        // Before the download, the cover's centre button leaves the menu scene loaded.
        Assert.Equal("Main Menu", Application.loadedLevelName);

        // The panel shows the episode's title, then types the bricks' codes in its second group.
        Do("tap downloadStart/episodeButton", "wait 12");
        // The first and third labels of the group hold the codes of two different bricks; the
        // twelve-second wait covers the download started by the tap and the typing of the codes.
        Assert.Equal("70167", Shown("AppBrickTools/appBrick_textLabel1"));
        Assert.Equal("70170", Shown("AppBrickTools/appBrick_textLabel3"));

        // Once installed, the same cover loads episode 2's comic.
        Do("tap hubCover/centerButton", "wait 2");
        Assert.Equal("Comic Episode 2", Application.loadedLevelName);
        Assert.Empty(commands.Errors);
    }

    [Fact]
    public void GameButtonIsOffUntilTheMiniGameWasPlayed()
    {
        StartNamed("Bob");

        Do("tap gameButton");

        // The tap on a button that cannot be touched is reported in the output, so the test reads
        // the output and checks that no scene loads.
        Assert.Contains("gameButton cannot be touched", output.ToString());
        Assert.Equal("Main Menu", Application.loadedLevelName);
    }

    [Fact]
    public void ComicButtonStartsTheEpisodeAndLoadsItsComic()
    {
        StartNamed("Bob");

        Do("tap comicButton", "wait 1");

        // The comic itself is read in ComicTest; here the episode's start is checked.
        Assert.Equal("Comic Episode 1", Application.loadedLevelName);
        // The saved game stores the start flag as the text "true" under firstTimeTracker.
        Assert.Equal("true", (string)SavedGame().Element("firstTimeTracker").Element("episodeOneStarted"));
    }

    [Fact]
    public void ProfileShowsTheAgentAndTheChosenEpisode()
    {
        StartNamed("Bob");

        Do("tap profileButton", "wait 1");

        Assert.False(IsShowing("EpisodeSelectManager"));
        Assert.Equal("BOB", Shown("profileCenter/agentNameLabel"));
        Assert.Equal("Episode 1", Shown("profileCenter/episodeTitle"));
        Assert.Equal("Game 1", Shown("profileCenter/miniGameNameLabel"));
        Assert.Equal("0%", Shown("profileCenter/progressPercentLabel"));

        Do("tap Episode2Button");

        Assert.Equal("Episode 2", Shown("profileCenter/episodeTitle"));

        Do("tap closeButton", "wait 1");

        Assert.False(IsShowing("ProfileScreenManager"));
        Assert.Equal("Read episode 1", Shown("footer/comicTextLabel"));
        Assert.Empty(commands.Errors);
    }

    [Fact]
    public void ProfileShowsTheAntimatterBadgeAndRenameGoesBackToNameEntry()
    {
        StartNamed("Bob");
        // The antimatter badge of episode 1 was won in the comic.
        GameDataManager.Instance.AntiMatterBadges[0] = true;

        Do("tap profileButton", "wait 1");
        Assert.True(IsShowing("AntimatterUnlockedGroup"));
        Assert.False(IsShowing("AntimatterLockedGroup"));

        // Rename leaves the profile for the name entry in the same Main Menu scene, with its done
        // button showing.
        Do("tap renameButton", "wait 1");

        Assert.Equal("Main Menu", Application.loadedLevelName);
        Assert.True(IsShowing("StartScreenManager/footer/doneButton"));
        Assert.False(IsShowing("ProfileScreenManager"));
    }

    [Fact]
    public void AfterAMiniGameTheMainMenuOpensOnTheProfileWithItsStars()
    {
        StartNamed("Bob");
        // The episode 1 mini-game was played once, with two stars.
        GameDataManager.Instance.SetMiniGameInfo(2, 1);

        // The profile's play button loads the first mini-game scene, index 0 of
        // Scenes.MiniGameScenes, for episode 1; back returns to the menu.
        Do("tap profileButton", "wait 1", "tap playGameButton", "wait 1");
        Assert.Equal(Scenes.MiniGameScenes[0], Application.loadedLevelName);
        Do("key Escape");

        Assert.Equal("Main Menu", Application.loadedLevelName);
        Assert.Equal("Episode 1", Shown("ProfileScreenManager/profileCenter/episodeTitle"));
        // A rating of 2 shows the full Star sprite up to the second star and the 25% sprite on the
        // third, which is the sprite of an unearned star.
        Assert.Equal("[sprite Star]", Shown("profileCenter/Star2/sprite"));
        Assert.Equal("[sprite Star 25%]", Shown("profileCenter/Star3/sprite"));
        Assert.Equal(0, MainMenuManager.screenCheck);
    }

    [Fact]
    public void LanguageChoiceIsSavedAndReloadsTheScene()
    {
        StartNamed("Bob");
        // Kept to show that the language choice reloads the scene with a new menu manager.
        MainMenuManager before = MainMenuManager.instance;

        Do("tap settingsButton", "wait 1");
        Assert.Equal("Settings", Shown("SettingsScreenManager/menuLabel"));
        Do("tap languageButton");
        Assert.Equal("Language", Shown("SettingsScreenManager/menuLabel"));
        Do("tap germanButton", "wait 1");

        Assert.Equal("German", PlayerPrefs.GetString(LanguageKey));
        Assert.Equal("Main Menu", Application.loadedLevelName);
        Assert.NotSame(before, MainMenuManager.instance);
        Assert.False(IsShowing("SettingsScreenManager"));
        // The reloaded labels are already in German.
        Assert.Equal("Episode 1 lesen", Shown("footer/comicTextLabel"));

        // After a relaunch the saved choice is read back, and the labels stay German.
        Restart();

        Assert.Equal("German", PlayerPrefs.GetString(LanguageKey));
        Assert.Equal("Spiel 1 spielen", Shown("footer/gameTextLabel"));
    }

    [Fact]
    public void SettingsSlidersOpenAndGoBack()
    {
        StartNamed("Bob");
        Do("tap settingsButton", "wait 1");

        Do("tap creditsButton", "wait 1");
        Assert.Equal("Credits", Shown("SettingsScreenManager/menuLabel"));
        Do("tap creditsSlider/backButton", "wait 1");
        Assert.Equal("Settings", Shown("SettingsScreenManager/menuLabel"));

        Do("tap termsOfUSeButton", "wait 1");
        Assert.Equal("Terms of use", Shown("SettingsScreenManager/menuLabel"));
        Assert.StartsWith("Terms of use", Shown("termsOfUseSlider/textSlider"));
        // Each frame's drag moves the terms up ten times as far; a step past the label's height is dropped.
        Do("drag termsOfUseSlider 0 300");
        Assert.Equal(100f, Commands.Find("termsOfUseSlider/textSlider").transform.localPosition.y);
        Do("tap termsOfUseSlider/backButton", "wait 1");

        Do("tap episodesButton", "wait 1");
        Assert.Equal("Delete episodes", Shown("SettingsScreenManager/menuLabel"));
        // The episodes slider returns through its own backToSettingsButton, not through a
        // backButton.
        Do("tap episodesSlider/backToSettingsButton", "wait 1");
        Assert.Equal("Settings", Shown("SettingsScreenManager/menuLabel"));
        Assert.Empty(commands.Errors);
    }

    [Fact]
    public void SettingsCloseButtonReturnsToTheMenuBelow()
    {
        StartNamed("Bob");

        // The close button needs no wait: the settings are hidden and flagged inactive at once.
        Do("tap settingsButton", "wait 1", "tap closeButton");

        Assert.False(IsShowing("SettingsScreenManager"));
        Assert.False(MainMenuManager.instance.settingsActive);
        Assert.Equal("Read episode 1", Shown("footer/comicTextLabel"));
    }
}
