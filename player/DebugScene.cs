using System.Collections.Generic;
using UnityEngine;

// What the debug build (Scenes.DebugBuild) adds to the scenes: the developer's tools that a developer
// places in a scene, with the inspector values that their code reads. "Main Menu" holds the hidden
// debug menu (DebugMenu), the scene switcher (scenechenge), the texture and memory inspectors
// (TextureTracker, OptimizationScript) and the audio tester (TestAudio); each comic scene holds the
// debug menu, whose comic actions (DebugMenu.DebugState.COMIC) work on the comic's pages and clues.
public static class DebugScene
{
    // TextureTracker.assetsInBuild: the build's asset list, one path per line, of which the image files
    // give the names of the textures that "Get Textures" looks for in memory: the rewards' start pages
    // (the reward pages are JPEG bytes, not textures) and the comic's clue mask.
    private const string Assets = "Assets/Resources/";
    private const string RewardStart = "RewardStart";
    private const string IntelFade = "IntelFade";

    // The audio tester plays a sound from a typed Resources path; the game's sound files are not in the
    // repository (their placeholders last 0 s), so the debug build has one silent clip that lasts.
    public const string TestClip = "General/Audio/Debug/test_tone";

    public static void Add(int sceneIndex, List<GameObject> wakeOrder)
    {
        if (sceneIndex > 5)
        {
            return;
        }
        wakeOrder.Add(Scenes.Root("DebugMenu", typeof(DebugMenu)));
        if (sceneIndex > 0)
        {
            return;
        }

        // The scene switcher's buttons, one per scene of the build.
        GameObject switcher = Scenes.Root("scenechenge", typeof(scenechenge));
        scenechenge scenes = switcher.GetComponent<scenechenge>();
        scenes.targetScene = (string[])Scenes.BuildList.Clone();
        scenes.targetSceneDescription = (string[])Scenes.BuildList.Clone();
        scenes.description = "Scenes";
        wakeOrder.Add(switcher);

        GameObject tracker = Scenes.Root("TextureTracker", typeof(TextureTracker));
        List<string> assets = new List<string>();
        for (int i = 1; i <= 8; i++)
        {
            assets.Add(Assets + "General/Textures/Rewards/Episode" + i + "/" + RewardStart + ".png");
            assets.Add(Assets + "General/Textures/Rewards/Episode" + i + "/Reward1.jpg.bytes");
        }
        assets.Add(Assets + "General/Images/Intel/" + IntelFade + ".png");
        tracker.GetComponent<TextureTracker>().assetsInBuild = new TextAsset(string.Join("\n", assets));
        wakeOrder.Add(tracker);

        // Its Panel is the object that its last button destroys to see the memory freed.
        GameObject optimization = Scenes.Root("OptimizationScript", typeof(OptimizationScript));
        optimization.GetComponent<OptimizationScript>().textturesinBuild = new List<string> { RewardStart, IntelFade };
        wakeOrder.Add(optimization);

        AudioClip tone = new AudioClip();
        tone.name = "test_tone";
        tone.length = 5f;
        Host.RegisterResource(TestClip, tone);
        wakeOrder.Add(Scenes.Root("TestAudio", typeof(TestAudio)));
    }
}
