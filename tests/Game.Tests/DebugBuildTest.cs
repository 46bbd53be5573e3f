using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

// The hidden debug menu, the developer's scene switcher, texture and memory inspectors and audio
// tester, and the tank shooter's developer harness, played through the player's debug
// build (--debug).
public class DebugBuildTest : PlayerTest, IDisposable
{
    // The debug menu's taps: left edge, left, right edge, left, quickly.
    private const string CornerTaps = "touch 10 700 10 10 1014 10 10 700";

    public DebugBuildTest()
    {
        Scenes.DebugBuild = true;
        Scenes.Install();
    }

    void IDisposable.Dispose()
    {
        Scenes.DebugBuild = false;
        Dispose();
    }

    private bool GuiShows(string text)
    {
        return commands.ScreenLines().Contains("gui: " + text);
    }

    [Fact]
    public void CornerTapsInOrderOpenTheMenuAndItsActionsDoWhatTheyName()
    {
        StartNamed("AGENT X");
        Do("touch 1014 10 10 700 10 10 10 700");
        Assert.False(GuiShows("Unlock Games"));

        // Finger mode and unlocked games reload the scene.
        GameObject menu = Commands.Find("MainMenuManager");
        Do(CornerTaps, "tap \"Switch to Finger Mode\"");
        Assert.True(PersistentData.GetABTMode());
        Assert.True(menu == null);
        Assert.False(GuiShows("Unlock Games"));
        Do(CornerTaps);
        Assert.True(GuiShows("Switch to ABT Mode"));

        Do("tap \"Show Debug Log\"");
        Assert.True(GuiShows(" Unity DPI: 132"));
        menu = Commands.Find("MainMenuManager");
        Do(CornerTaps, "tap \"Unlock Games\"");
        Assert.True(menu == null);
        Assert.Equal(new[] { "2", "3", "1", "3", "1" }, SavedGame().Descendants("rating").Select(r => r.Value));

        Do(CornerTaps, "tap \"Clear Cache\"");
        Assert.False(File.Exists(Path.Combine(dataPath, "GameDataManager.xml")));
        Assert.Equal("Main Menu", Application.loadedLevelName);
        Assert.Empty(commands.Errors);
    }

    [Fact]
    public void ComicDebugMenuUnlocksPagesAndIntelShowsIntelBoundsAndDeletesData()
    {
        StartNamed("AGENT X");
        Do("tap comicButton", "wait 8", "touch 500 400", "wait 5");

        // The bounds' toggle keeps the menu open.
        Do(CornerTaps, "tap \"Show Intel Bounds\"");
        Assert.True(GuiShows("Hide Intel Bounds"));
        PageSequenceController comic = PageSequenceController.Instance;
        Do("tap \"Unlock Pages\"", "wait 8");
        Assert.True(comic == null);
        Assert.Equal(5, XDocument.Load(Path.Combine(dataPath, "PagesUnlocked.xml")).Descendants("boolean").Count(b => b.Value == "true"));
        Do(CornerTaps, "tap \"Unlock Intel\"", "wait 8");
        Assert.Equal("1", XDocument.Load(Path.Combine(dataPath, "AgentIntel.xml")).Descendants("episodePage").Single().Value);

        // The clue of page 2 shows its bounds.
        Do("tap tapButton", "wait 2", "swipe left on ComicSwipeGesture", "wait 2", "drag arrowButton 300 0", "wait 4");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<ShowIntelBounds>());
        Do(CornerTaps, "tap \"Delete Data\"");
        Assert.Null(SavedGame().Element("agentName"));
        Assert.Empty(commands.Errors);
    }

    [Fact]
    public void SceneSwitcherLoadsItsScenesAndStaysOne()
    {
        Start();

        Do("tap \"Mini Game Episode 5\"");
        Assert.Equal("Mini Game Episode 5", Application.loadedLevelName);
        Do("tap \"Main Menu\"");
        Assert.Equal("Main Menu", Application.loadedLevelName);
        Assert.Single(commands.ScreenLines(), line => line == "gui: Mini Game Episode 5");
        Assert.Empty(commands.Errors);
    }

    [Fact]
    public void AudioTesterCreatesPlaysAndStopsATypedSound()
    {
        Start();
        Do("type #1 Tone", "type #2 SFX", "type #3 " + DebugScene.TestClip, "tap \"Create Sound#2\"");
        AudioSource tone = ElletecAudioController.GetAudioComponent("Tone");
        Assert.True(tone.isPlaying);

        Do("tap PauseSound");
        Assert.False(tone.isPlaying);
        Do("tap PlaySound");
        Assert.True(tone.isPlaying);
        Do("tap StopSound");
        Assert.False(ElletecAudioController.IsSoundPlaying("Tone"));
        Assert.Empty(commands.Errors);
    }

    [Fact]
    public void TextureAndMemoryInspectorsListTheBuildsTexturesInMemory()
    {
        StartNamed("AGENT X");
        // Every clue of episode 1 was found in the comic: its reward opens on its start picture.
        GameDataManager.Instance.collectedIntelProgress[0] = 100;
        Do("tap profileButton", "wait 1", "tap rewardsButton", "wait 1", "tap \"Get Textures\"");
        Assert.True(GuiShows(" \t RewardStart"));

        StringWriter log = new StringWriter();
        TextWriter error = Console.Error;
        Console.SetError(log);
        try
        {
            Do("tap GetTextures");
        }
        finally
        {
            Console.SetError(error);
        }
        Assert.Contains("RewardStart", log.ToString());
        Assert.DoesNotContain("IntelFade", log.ToString());

        Do("tap \"GetObjects#2\"");
        Assert.False(IsShowing("OptimizationScript/Panel"));
        Do("tap \"Custom Action \"");
        Assert.False(IsShowing("RewardsSection"));
        Assert.Empty(commands.Errors);
    }

    // The developer harness in the tank shooter's scene: the frame rate and the developer text
    // shown, the first touch initialises the game and the second starts its countdown, P and O turn
    // the sound off and on.
    [Fact]
    public void ShooterHarnessTouchesStartTheGameAndKeysTurnTheSoundOffAndOn()
    {
        StartNamed("Bob");
        GameDataManager.Instance.SetMiniGameInfo(1, 5);
        Do("tap profileButton", "wait 1", "tap Episode5Button", "tap playGameButton", "wait 2");
        Assert.Contains("gui: FPS: 30", commands.ScreenLines());

        // The intro has initialised the game already; the first touch does so again.
        Do("touch 512 100");
        Assert.Contains("gui: [DEV] Tap again to invoke Minigame.StartCountDown", commands.ScreenLines());
        Assert.False(IsShowing("MiniGameCountDown"));
        Do("touch 512 100");
        Assert.True(IsShowing("MiniGameCountDown"));
        Do("wait 3");
        Assert.Contains("gui: [DEV] Tap on the targetted weak spots.", commands.ScreenLines());

        // The music plays at the background's level, 0.35.
        AudioSource music = Commands.Find("GSM/BGM").GetComponentInChildren<AudioSource>();
        Do("key P");
        Assert.Equal(0f, music.volume);
        Do("key O");
        Assert.Equal(0.35f, music.volume, 3);
        Assert.Empty(commands.Errors);
    }
}
