using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Episode 2's pages after its five (player/ComicTiltPages.cs) read as a user reads them: the
/// 180-degree page turned by tilting the tablet, and the page of physics panels.
/// </summary>
public class ComicPagesTest : PlayerTest
{
    // Episode 2, downloaded (its bundle named by the cached manifest as a local file), read from the
    // episode select through its five pages (the tools' coach mark closed on the clue page) to its
    // 180-degree page.
    private void ReadEpisodeTwoToPageSix()
    {
        CacheEpisode2Manifest();
        StartNamed("Bob");
        Do("swipe left", "wait 1", "tap downloadStart/episodeButton", "wait 1", "tap comicButton", "wait 8", "touch 500 400", "wait 5");
        Do("tap tapButton", "wait 2", "swipe left on ComicSwipeGesture", "wait 2", "drag arrowButton 300 0", "wait 8");
        Do("touch InstructionsToolSelect", "wait 5", "tap tapButton", "wait 2", "drag arrowButton 300 0", "wait 4");
        Do("tap tapButton", "wait 2", "drag arrowButton 300 0", "wait 4");
        Do("tap skipButton", "wait 4", "drag arrowButton 300 0", "wait 4");
    }

    // What the analytics stand-in logs (on standard error) while the commands run.
    private string Logged(params string[] lines)
    {
        TextWriter standardError = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try
        {
            Do(lines);
        }
        finally
        {
            Console.SetError(standardError);
        }
        return log.ToString();
    }

    private static float X(string name)
    {
        return Commands.Find(name).transform.localPosition.x;
    }

    [Fact]
    public void TiltPansTheHundredEightyDegreePageAfterItsCoachMarkTheFirstTimeAndItsBeaconLater()
    {
        ReadEpisodeTwoToPageSix();
        Assert.Equal(PageType.ONE_EIGHTY, PageSequenceController.GetCurrentPage().pageType);
        Assert.True(IsShowing("InstructionsDegreePanel"));

        // Turned 0.2 radians (11.5 of the 90 degrees that reach the background's end): the background
        // pans by an eighth of its 2048 pixels past the screen, the layers before it two and three
        // times as far. The coach mark closes past a quarter of 90 degrees.
        Do("tilt 0 0.2 1");
        Assert.Equal(130.4f, X("backgroundPP"), 1);
        Assert.Equal(260.8f, X("Layer 20"), 1);
        Assert.Equal(391.1f, X("Layer 40"), 1);
        Assert.True(IsShowing("InstructionsDegreePanel"));
        Do("tilt 0 0.3 1");
        Assert.False(IsShowing("InstructionsDegreePanel"));
        Assert.Equal("false", SavedGame().Element("firstTimeTracker").Element("firstDegreePage").Value);

        // The next page moves with the tilt by 0.8 of its degrees (GyroParallax): across by the
        // turn about y, up by the turn about x.
        Do("drag arrowButton 300 0", "wait 4", "tilt 0.2 0.1 1");
        Vector3 moved = PageSequenceController.GetCurrentPage().transform.localPosition;
        Assert.Equal(-4.58f, moved.x, 2);
        Assert.Equal(9.17f, moved.y, 2);

        // Back on the 180-degree page, the beacon glows in place of the coach mark.
        Do("tap expandButton", "wait 1", "touch firstThumbnail(Clone)#5", "wait 2");
        Assert.True(IsShowing("ParallaxPageBeacon"));
        Assert.False(IsShowing("InstructionsDegreePanel"));
        Assert.Empty(commands.Errors);
    }

    [Fact]
    public void PhysicsPanelsFlingABodyPutOutAFireAndPushSmokeAfterTheirCoachMark()
    {
        ReadEpisodeTwoToPageSix();
        Do("touch 500 400", "wait 2", "drag arrowButton 300 0", "wait 4");

        // The first group completed shows the coach mark; the body's panel shows its beacon once it closes.
        Assert.True(IsShowing("InstructionsSimplePhysics"));
        Assert.False(IsShowing("SimplePhysicsDragNFlick/beacon"));
        Do("touch 500 400", "wait 2");
        Assert.False(IsShowing("InstructionsSimplePhysics"));
        Assert.True(IsShowing("SimplePhysicsDragNFlick/beacon"));

        // The body follows the finger on its spring from 300 pixels left of the middle, and flung it
        // goes on past where the finger left it. Only the first drag is logged.
        string first = Logged("drag Body 300 0");
        Assert.Contains("SimplePhysicsInteraction InteractionType=DRAG Episode=2", first);
        float flung = X("Body");
        Assert.True(flung > 0f);
        Do("wait 1");
        Assert.True(X("Body") > flung);
        Assert.DoesNotContain("SimplePhysicsInteraction", Logged("drag Body -100 0"));

        // Eight taps put the first fire out; two seconds after the last it grows back a share each
        // half second, and the other fire burns on. No coach mark now: the beacon at once.
        Do("tap tapButton", "wait 2");
        Assert.False(IsShowing("InstructionsSimplePhysics"));
        Assert.True(IsShowing("SimplePhysicsFire/beacon"));
        ParticleSystem fire = Commands.Find("Fire 1/Flames").GetComponent<ParticleSystem>();
        Assert.Contains("InteractionType=FIRE", Logged("touch 262 384 262 384 262 384 262 384 262 384 262 384 262 384 262 384"));
        Assert.Equal(0f, fire.emissionRate);
        Assert.Equal(0, fire.maxParticles);
        Do("wait 1.2");
        Assert.Equal(12, fire.maxParticles);
        Do("wait 4");
        Assert.Equal(96, fire.maxParticles);
        Assert.Equal(10f, fire.emissionRate);
        Assert.Equal(96, Commands.Find("Fire 2/Flames").GetComponent<ParticleSystem>().maxParticles);

        // A finger dragged from the middle 200 pixels right pushes the smoke on its way to the right,
        // and none behind it.
        Do("tap tapButton", "wait 2");
        Assert.True(IsShowing("SimplePhysicsSmoke/beacon"));
        Assert.Contains("InteractionType=SMOKE", Logged("drag smokeHitArea 200 0"));
        ParticleSystem smoke = Commands.Find("smokeParticleSystem").GetComponent<ParticleSystem>();
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[smoke.particleCount];
        smoke.GetParticles(particles);
        for (int i = 0; i < particles.Length; i++)
        {
            Assert.Equal(particles[i].position.x >= 0f, particles[i].velocity.x > 0f);
        }
        Assert.Empty(commands.Errors);
    }
}
