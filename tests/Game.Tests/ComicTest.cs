using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The comic of episode 1 read as a user reads it, from the Main Menu's "Read episode 1", through the
/// player's comic scene and pages (player/ComicScenes.cs).
/// </summary>
public class ComicTest : PlayerTest
{
    // The episode's intro map plays, then the first page starts (after the page-select coach mark
    // the first time).
    private void OpenEpisodeOne()
    {
        StartNamed("Bob");
        Do("tap comicButton", "wait 8");
    }

    // Page 1's three groups, by their tap, swipe and page turn.
    private void ReadPageOne()
    {
        Do("tap tapButton", "wait 2", "swipe left on ComicSwipeGesture", "wait 2", "drag arrowButton 300 0", "wait 4");
    }

    // The current page is the one on screen that the sequence shows as "Comic Page N".
    private static bool OnPage(int page)
    {
        return PageSequenceController.GetCurrentPage().name == "Comic Page " + page;
    }

    [Fact]
    public void ComicReaderPlaysEachGroupByItsGestureThroughTheMiniGamePageToTheEndScreen()
    {
        StartNamed("Bob");
        // The intro map marks the episode's location, then gives way to the first page.
        Do("tap comicButton", "wait 2");
        Assert.True(IsShowing("EpisodeIntro/Location 1/Marker"));
        Assert.Equal("Place of episode 1", Shown("Location 1/NameLabel"));
        Do("wait 6");
        Assert.False(IsShowing("EpisodeIntro"));
        Do("touch 500 400", "wait 5");

        // The tap group's panel narrates.
        Assert.Equal("Episode 1, page 1.", Shown("Panel 1/NarationBubble/bubbleText"));
        Assert.True(IsShowing("Page 1 Group 1"));
        Do("swipe left on ComicSwipeGesture", "wait 2");
        Assert.True(IsShowing("Page 1 Group 1"));
        Do("tap tapButton", "wait 2");
        Assert.True(IsShowing("Page 1 Group 2"));
        Do("swipe right on ComicSwipeGesture", "wait 2");
        Assert.True(IsShowing("Page 1 Group 2"));
        Do("swipe left on ComicSwipeGesture", "wait 2");
        Assert.True(IsShowing("Page 1 Group 3"));
        Do("drag arrowButton 100 0", "wait 2");
        Assert.True(OnPage(1));
        Do("drag arrowButton 300 0", "wait 4");
        Assert.True(OnPage(2));

        Do("tap tapButton", "wait 2", "drag arrowButton 300 0", "wait 4");
        Do("tap tapButton", "wait 2", "drag arrowButton 300 0", "wait 4");
        Assert.True(OnPage(4));
        Assert.True(IsShowing("playButton"));
        Do("tap skipButton", "wait 4");
        Assert.True(OnPage(5));
        Do("drag arrowButton 300 0", "wait 4");
        Assert.True(IsShowing("EndGameScreen"));

        // The end screen's game button goes back to the mini-game page; its game (the vehicle chase,
        // lost to three boxes) counts down and plays, and its result goes on to the next page.
        Do("tap playGameButton", "wait 4");
        Assert.True(OnPage(4));
        Do("tap playButton", "wait 40");
        Assert.Equal("true", SavedGame().Element("firstTimeTracker").Element("miniGameOneStarted").Value);
        Assert.True(IsShowing("StarRating"));
        Do("tap continueButton", "wait 4");
        Assert.True(OnPage(5));
        Assert.Empty(commands.Errors);
    }

    [Fact]
    public void PageSelectTrayJumpsToAnUnlockedPageOnlyAndSavesTheUnlockedPages()
    {
        OpenEpisodeOne();
        Do("touch 500 400", "wait 5");
        ReadPageOne();
        Assert.True(OnPage(2));

        Do("tap expandButton", "wait 1", "touch firstThumbnail(Clone)#3", "wait 3");
        Assert.True(OnPage(2));
        Do("touch firstThumbnail", "wait 4");
        Assert.True(OnPage(1));

        XElement saved = XDocument.Load(Path.Combine(dataPath, "PagesUnlocked.xml")).Root;
        XElement episode = saved.Descendants("CollectedPagesNode").Single(n => (int)n.Element("key") == 1);
        Assert.Equal(new[] { true, true, false, false, false }, episode.Element("value").Elements().Select(b => (bool)b));
    }

    [Fact]
    public void PageBeyondTheSavedPagesOfAnOlderEpisodeIsUnlockedAndSaved()
    {
        // Saved when episode 1 had a single page.
        File.WriteAllText(Path.Combine(dataPath, "PagesUnlocked.xml"),
            "<CollectedEpisodePages><episodeNodes><CollectedPagesNode><key>1</key><value><boolean>true</boolean></value></CollectedPagesNode></episodeNodes></CollectedEpisodePages>");
        OpenEpisodeOne();
        Do("touch 500 400", "wait 5");
        ReadPageOne();

        Assert.True(OnPage(2));
        XElement episode = XDocument.Load(Path.Combine(dataPath, "PagesUnlocked.xml")).Root.Descendants("CollectedPagesNode").Single();
        Assert.Equal(new[] { true, true }, episode.Element("value").Elements().Select(b => (bool)b));
        Assert.Empty(commands.Errors);
    }

    [Fact]
    public void ComicPauseSwitchesSoundsAndQuitsToTheInstructionsOrRestartsToTheMainMenu()
    {
        OpenEpisodeOne();
        Do("touch 500 400", "wait 5", "tap expandButton", "wait 1");

        Do("tap SFXOnButton", "tap VOOnButton");
        Assert.Equal(0, PlayerPrefs.GetInt("SFXLAYERPREFS", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("VOLAYERPREFS", -1));
        Assert.False(PersistentData.IsSfxOn);
        Assert.True(IsShowing("SFXOffButton"));

        Do("tap quitButton", "wait 2");
        Assert.True(IsShowing("InstructionScreenManager"));
        Do("tap restartButton", "wait 2");
        Assert.Equal(Scenes.MainMenu, Application.loadedLevelName);
    }

    [Fact]
    public void PageSelectCoachMarkShowsTheFirstTimeOnlyAndClosesByATouch()
    {
        OpenEpisodeOne();
        Assert.True(IsShowing("InstructionsPageSelect"));
        Assert.False(IsShowing("Page 1 Group 1"));
        Do("touch 500 400", "wait 5");
        Assert.False(IsShowing("InstructionsPageSelect"));
        Assert.True(IsShowing("Page 1 Group 1"));
        Assert.Equal("false", SavedGame().Element("firstTimeTracker").Element("firstPageSelect").Value);

        Restart();
        Do("tap comicButton", "wait 8");
        Assert.False(IsShowing("InstructionsPageSelect"));
        Assert.True(IsShowing("Page 1 Group 1"));
    }

    [Fact]
    public void EndScreenSavesTheEpisodeAndOffersReviewReplayAndTheNextEpisode()
    {
        OpenEpisodeOne();
        // The other four episodes were read before: the "2014" pop-up comes with the last one.
        GameDataManager.FirstTimeTracker played = GameDataManager.Instance.firstTimeTracker;
        played.episodeTwoCompleted = played.episodeThreeCompleted = played.episodeFourCompleted = played.episodeFiveCompleted = true;
        Do("touch 500 400", "wait 5");
        ReadPageOne();
        Do("tap tapButton", "wait 2", "drag arrowButton 300 0", "wait 4");
        Do("tap tapButton", "wait 2", "drag arrowButton 300 0", "wait 4");
        Do("tap skipButton", "wait 4", "drag arrowButton 300 0", "wait 4");

        Assert.True(IsShowing("EndGameScreen"));
        Assert.Equal("true", SavedGame().Element("firstTimeTracker").Element("episodeOneCompleted").Value);
        Assert.True(IsShowing("LinkTo2014"));
        Do("hold ReviewRating/reviewButton 1");
        Assert.True(IsShowing("ReviewRating"));
        Do("hold ReviewRating/reviewButton 2.5", "hold LinkTo2014/reviewButton 2.5", "wait 1");
        Assert.False(IsShowing("ReviewRating"));
        Assert.False(IsShowing("LinkTo2014"));
        Assert.Equal(1, PlayerPrefs.GetInt("ReviewDone"));
        Assert.Equal(1, PlayerPrefs.GetInt("Saw2014Popup"));

        Do("tap playAgainButton", "wait 4");
        Assert.True(OnPage(1));
        Assert.False(IsShowing("EndGameScreen"));
        Do("tap expandButton", "wait 1", "touch firstThumbnail(Clone)#4", "wait 4", "drag arrowButton 300 0", "wait 4");
        Assert.False(IsShowing("ReviewRating"));
        Assert.False(IsShowing("LinkTo2014"));

        // Episode 2 is not installed: the menu opens on it.
        Do("tap nextButton", "wait 3");
        Assert.Equal(Scenes.MainMenu, Application.loadedLevelName);
        Assert.Equal("Read episode 2", Shown("footer/comicTextLabel"));
    }
}
