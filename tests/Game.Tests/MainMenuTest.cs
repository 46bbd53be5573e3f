/*
 * Plays the main menu from a first and a later launch, the name entry's done button and the
 * hardware back key, checking what is shown, what is saved and what is requested of the host.
 */
using UnityEngine;
using Xunit;

// The main menu hub, the agent name entry and the hardware back, played through the player.
public class MainMenuTest : PlayerTest
{
    [Fact]
    public void FirstRunOpensNameEntryAndSavesTheSystemLanguage()
    {
        Start();

        Assert.Equal("Main Menu", Application.loadedLevelName);
        Assert.True(IsShowing("StartScreenManager/footer/doneButton"));
        Assert.False(IsShowing("EpisodeSelectManager"));
        Assert.Null(SavedGame().Element("agentName"));
        // The system language is written to the language key on the first run, before any name is
        // saved.
        Assert.Equal("English", PlayerPrefs.GetString(LanguageKey));
        Assert.Empty(commands.Errors);
        // The menu music loops on the BACKGROUND layer.
        Assert.True(ElletecAudioController.IsSoundPlaying("MenuAmbient"));
        // The ambient sound ends a short wait after its BACKGROUND layer is stopped, which shows
        // it was playing on that layer.
        ElletecAudioController.StopLayer(Enums.SoundLayers.BACKGROUND.ToString());
        Do("wait 0.1");
        Assert.False(ElletecAudioController.IsSoundPlaying("MenuAmbient"));
    }

    [Fact]
    public void LaterRunOpensTheEpisodeSelect()
    {
        StartNamed("AGENT X");

        // Relaunched with a name already saved, the menu opens past the name entry, and the header
        // puts "AGENT " before the name.
        Restart();

        Assert.False(IsShowing("StartScreenManager"));
        Assert.Equal("AGENT AGENT X", Shown("EpisodeSelectManager/header/agentNameLabel"));
    }

    [Fact]
    public void TypedNameIsSavedAndDoneOpensTheEpisodeSelect()
    {
        Start();

        Do("type agentNameText AGENT X", "tap doneButton", "wait 1");

        Assert.Equal("AGENT X", (string)SavedGame().Element("agentName"));
        Assert.False(IsShowing("StartScreenManager"));
        Assert.Equal("AGENT AGENT X", Shown("header/agentNameLabel"));
        Assert.Empty(commands.Errors);
    }

    [Fact]
    public void DoneWithNoNameKeepsTheNameEntry()
    {
        Start();

        Do("tap doneButton", "wait 1");

        Assert.True(IsShowing("StartScreenManager/footer/doneButton"));
        Assert.False(IsShowing("EpisodeSelectManager"));
        Assert.Null(SavedGame().Element("agentName"));
    }

    [Fact]
    public void BackKeyOnTheEpisodeSelectQuits()
    {
        StartNamed("AGENT X");

        Do("key Escape");

        // On the episode select, back asks the host to quit and the command run ends.
        Assert.True(Host.QuitRequested);
        Assert.True(commands.Finished);
    }

    [Fact]
    public void BackKeyElsewhereReloadsTheMainMenu()
    {
        StartNamed("AGENT X");
        Do("tap profileButton", "wait 1");
        // Kept to show that back reloads the scene with a new menu manager instead of only closing
        // the profile.
        MainMenuManager before = MainMenuManager.instance;

        Do("key Escape");

        Assert.False(Host.QuitRequested);
        Assert.NotSame(before, MainMenuManager.instance);
        Assert.False(IsShowing("ProfileScreenManager"));
        // After the reload the episode select's footer shows again.
        Assert.Equal("Read episode 1", Shown("footer/comicTextLabel"));
    }
}
