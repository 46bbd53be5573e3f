using System;
using System.Collections.Generic;
using UnityEngine;

// The scenes of the build, as the host builds them when the code loads one: the root objects that
// the code needs, blank placeholders carrying their scripts and the inspector values that the code
// reads, woken in the order that their Awake needs.
public static class Scenes
{
    public const string MainMenu = "Main Menu";

    // The debug build (the player's --debug): PersistentData.debugBuild is set, and the scenes also
    // hold the developer's tools (DebugScene).
    public static bool DebugBuild;

    // The mini-game scenes' names are inspector values (EpisodeSelectFooter.miniGameScene,
    // ProfileScreenCenter.episodeNames) that are not in the code: these plain names are chosen here.
    public static readonly string[] MiniGameScenes =
    {
        "Mini Game Episode 1",
        "Mini Game Episode 2",
        "Mini Game Episode 3",
        "Mini Game Episode 4",
        "Mini Game Episode 5",
    };

    // Build index to scene name: [0] the first scene (TextureTracker's "Custom Action" loads index 0),
    // [1..5] the comics, [6..10] the mini-games, so that AssetBundleManager.GetEpisodeIdForLevel's
    // indices 2-5 and 7-10 are the scenes of episodes 2-5.
    public static readonly string[] BuildList =
    {
        MainMenu,
        "Comic Episode 1",
        "Comic Episode 2",
        "Comic Episode 3",
        "Comic Episode 4",
        "Comic Episode 5",
        MiniGameScenes[0],
        MiniGameScenes[1],
        MiniGameScenes[2],
        MiniGameScenes[3],
        MiniGameScenes[4],
    };

    // The game of each mini-game scene, by episode; the pairing is an inspector choice, read off the
    // code: vehicle chase, Obstacle's "VehicleEngine/Episode1" path; fight, AudioController's
    // "SFX_Game2_Music", AnimateState's "Vo_e2p4d" and EndState's "Vo_e4p7g" voices; deflector, a brick
    // game, ProfileScreenCenter gates the games of episodes 1 and 3 to tablets; tank shooter,
    // ShooterStartState's "SFX_Game5_Music".
    internal static readonly Type[] MiniGames =
    {
        typeof(VehicleEngineWorld),
        typeof(GameController),
        typeof(DeflectorMinigame),
        typeof(GameController),
        typeof(ShooterGameplayManager),
    };

    // AssetBundleManager.BuiltinManifest: the app's own manifest lists no downloadable episode.
    private const string BuiltinManifest = "{ \"configuration\": { \"endpoints\": { } } }";

    // The device as a phone (the player's --phone): a 4-inch screen, 1136 x 640 pixels at 326 dpi, on which
    // PersistentData.IsTablet() is false. After Host.Reset, which gives the tablet back, and before the
    // first scene loads.
    public static void Phone()
    {
        Screen.width = 1136;
        Screen.height = 640;
        Screen.dpi = 326f;
    }

    // The host's part: the build list, the scene hook and the prefabs that the code loads by path.
    // Call it after Host.Reset, which clears registered resources.
    public static void Install()
    {
        Host.SceneNames.Clear();
        Host.SceneNames.AddRange(BuildList);
        Host.BuildScene = Build;
        MenuPrefabs.Register();
        ComicScenes.Register();
        global::MiniGameScenes.Register();
        ToolPrefabs.Register();
        PersistentData._debugBuild = DebugBuild;
    }

    // As the player starts: the first scene of the build list is loaded at the end of a frame.
    public static void LoadFirstScene()
    {
        Application.LoadLevel(0);
        Host.Frame();
    }

    public static void Build(string name)
    {
        int index = Array.IndexOf(BuildList, name);
        if (index < 0)
        {
            Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return;
        }

        List<GameObject> wakeOrder = new List<GameObject>();
        GameObject uiRoot = CommonRoots(wakeOrder);
        if (index == 0)
        {
            wakeOrder.Add(Child(uiRoot, "MainMenuManager", typeof(MainMenuManager)));
        }
        else if (index <= 5)
        {
            ComicScenes.Build(index, uiRoot, wakeOrder);
        }
        else
        {
            global::MiniGameScenes.Build(uiRoot, index - 5, MiniGames[index - 6], wakeOrder);
        }
        if (DebugBuild)
        {
            DebugScene.Add(index, wakeOrder);
        }

        foreach (GameObject go in wakeOrder)
        {
            go.SetActive(true);
        }
    }

    // What every scene holds, as its scripts reach them: PersistentData and GameDataHelper's Instance, the
    // UIRoot that PersistentData.Start reads (UIRoot.list[0]), the audio controller with the sound prefab
    // that it instantiates, the analytics and the bundle manager; returns the NGUI root.
    private static GameObject CommonRoots(List<GameObject> wakeOrder)
    {
        // Before PersistentData, whose Awake sets the language through Localization.instance.
        wakeOrder.Add(Root("Localization", typeof(Localization)));

        GameObject persistent = Root("PersistentData", typeof(PersistentData));
        PersistentData data = persistent.GetComponent<PersistentData>();
        // Filled at run time by GameDataHelper; empty in the scene.
        Replace(ref data.comicUIRoot, null);
        Replace(ref data.guiCamera, null);
        Replace(ref data.mainCamera, null);
        Replace(ref data.tapRecognizerComponent, null);
        wakeOrder.Add(persistent);

        GameObject mainCamera = Root("Main Camera", typeof(Camera));
        mainCamera.tag = "MainCamera";

        // GameDataHelper finds its UIRoot on its own object; its gui camera, panel container and tap
        // recogniser are placeholder children named after the fields.
        GameObject uiRoot = Root("UI Root", typeof(UIRoot), typeof(GameDataHelper));
        UIRoot root = uiRoot.GetComponent<UIRoot>();
        root.scalingStyle = UIRoot.Scaling.FixedSize;
        root.manualHeight = (int)PersistentData.fixedScreenHeight;
        Replace(ref uiRoot.GetComponent<GameDataHelper>().mainCamera, mainCamera.GetComponent<Camera>());
        // NGUI's camera sees the root's two units of height, on both sides of the UI's plane.
        Camera guiCamera = uiRoot.GetComponent<GameDataHelper>().guiCamera;
        guiCamera.orthographic = true;
        guiCamera.orthographicSize = 1f;
        guiCamera.nearClipPlane = -10f;
        guiCamera.farClipPlane = 10f;
        wakeOrder.Add(uiRoot);
        wakeOrder.Add(mainCamera);

        GameObject audio = Root("ElletecAudioController", typeof(ElletecAudioController));
        GameObject sound = Host.CreatePrefab("Sound", true);
        sound.AddComponent<AudioSource>();
        sound.AddComponent<ElletecAudioComponent>();
        Replace(ref audio.GetComponent<ElletecAudioController>().soundPrefab, sound);
        wakeOrder.Add(audio);

        wakeOrder.Add(Root("ElletecFlurryManager", typeof(ElletecFlurryManager)));

        GameObject bundles = Root("AssetBundleManager", typeof(AssetBundleManager));
        bundles.GetComponent<AssetBundleManager>().BuiltinManifest = new TextAsset(BuiltinManifest);
        wakeOrder.Add(bundles);

        return uiRoot;
    }

    // A placeholder root, kept inactive until the whole scene is built.
    internal static GameObject Root(string name, params Type[] scripts)
    {
        GameObject go = Host.CreatePlaceholder(name);
        go.SetActive(false);
        foreach (Type script in scripts)
        {
            go.AddComponent(script);
        }
        return go;
    }

    internal static GameObject Child(GameObject parent, string name, params Type[] scripts)
    {
        GameObject go = Root(name, scripts);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    // Sets a reference that the placeholder filled with a child of its own, and removes that child.
    internal static void Replace<T>(ref T field, T value) where T : UnityEngine.Object
    {
        UnityEngine.Object old = field;
        field = value;
        Component oldComponent = old as Component;
        GameObject oldObject = oldComponent != null ? oldComponent.gameObject : old as GameObject;
        if (oldObject != null && Host.IsPlaceholder(oldObject) && oldObject.transform.parent != null)
        {
            UnityEngine.Object.DestroyImmediate(oldObject);
        }
    }
}
