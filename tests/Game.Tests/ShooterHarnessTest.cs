using System;
using UnityEngine;
using Xunit;

// J28, the developer harness in the tank shooter's scene of the debug build (--debug): the frame rate
// and the developer text shown, the first touch initialises the game and the second starts its
// countdown, P and O turn the sound off and on.
public class ShooterHarnessTest : PlayerTest, IDisposable
{
    public ShooterHarnessTest()
    {
        Scenes.DebugBuild = true;
        Scenes.Install();
    }

    void IDisposable.Dispose()
    {
        Scenes.DebugBuild = false;
        Dispose();
    }

    [Fact]
    public void TouchesStartTheGameAndKeysTurnTheSoundOffAndOn()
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
