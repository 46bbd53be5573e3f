using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The mini-game scenes' content, as the editor would hold it (the scenes and the prefabs are not in
// the repository): what every game's scene shares (the intro with its play and skip buttons, the
// result's stars, the countdown and pause prefabs), then each game's own content, which its own file
// adds through its set-up method (FightScene.cs, ChaseScene.cs, ShooterScene.cs, DeflectorScene.cs:
// "static partial void SetUpFight(MiniGameScene scene) { ... }" in this partial class). Blank
// placeholder art, and the inspector values that the code reads.
public static partial class MiniGameScenes
{
    private const string Prefabs = "General/Prefabs/General/MiniGame/";

    // Each game's own content, added to the scene before it wakes; a game with no set-up has only the
    // shell.
    static partial void SetUpChase(MiniGameScene scene);
    static partial void SetUpFight(MiniGameScene scene);
    static partial void SetUpDeflector(MiniGameScene scene);
    static partial void SetUpShooter(MiniGameScene scene);

    private static readonly Dictionary<Type, Action<MiniGameScene>> SetUps = new Dictionary<Type, Action<MiniGameScene>>
    {
        { typeof(VehicleEngineWorld), scene => SetUpChase(scene) },
        { typeof(GameController), scene => SetUpFight(scene) },
        { typeof(DeflectorMinigame), scene => SetUpDeflector(scene) },
        { typeof(ShooterGameplayManager), scene => SetUpShooter(scene) },
    };

    // The prefabs that every game loads by path.
    public static void Register()
    {
        Host.RegisterResource(Prefabs + "MiniGameCountDown", CountDown());
        Host.RegisterResource(Prefabs + "UI Root (2D)", PauseScreenRoot());
    }

    // The scene of a game: the intro and the result under the NGUI root (they wake with it), the
    // game's root, then the game's own content; the game's root wakes last.
    public static void Build(GameObject uiRoot, int episode, Type gameType, List<GameObject> wakeOrder)
    {
        MiniGameScene scene = new MiniGameScene();
        scene.Episode = episode;
        scene.UIRoot = uiRoot;
        scene.WakeOrder = wakeOrder;

        // A plain object: a placeholder would answer GetComponent<CountDownTimer>() by adding one,
        // which blocks the pause (GameController.PauseGame) and then resumes the game.
        GameObject game = new GameObject(gameType.Name);
        game.SetActive(false);
        scene.Game = (MiniGame)game.AddComponent(gameType);
        scene.Game.EpisodeID = episode;

        scene.Instructions = Intro(uiRoot, episode, gameType == typeof(DeflectorMinigame));
        scene.Rating = Result(uiRoot, game);

        SetUps[gameType](scene);
        wakeOrder.Add(game);
    }

    // The intro: a title, Play and Skip on the start screen, Continue (which does as Skip) on the
    // tablet-only screen; its panel fades out on Play.
    private static InstructionsScreen Intro(GameObject uiRoot, int episode, bool isDeflector)
    {
        InstructionsScreen screen = MenuPrefabs.Part<InstructionsScreen>(uiRoot, "InstructionsScreen", typeof(UIPanel));
        screen.episodeID = episode;
        screen.isDeflector = isDeflector;
        screen.fadeOutTime = 0.5f;
        // The shooter's camera and agent, and a game's HUD, are that game's to set.
        Scenes.Replace(ref screen.camara_Move_First_Pos, null);
        Scenes.Replace(ref screen.PlayerAnimator, null);
        Scenes.Replace(ref screen.ui, null);
        Label(screen.startScreen, "titleLabel", "ep" + episode + "_select_game_text");
        // A phone's deflector shows this screen in place of the start screen.
        Label(screen.tabletOnlyScreen, "titleLabel", "ab_tablet_only");
        screen.playButton.transform.SetParent(screen.startScreen.transform, false);
        screen.skipButton.transform.SetParent(screen.startScreen.transform, false);
        screen.continueButton.transform.SetParent(screen.tabletOnlyScreen.transform, false);
        MenuPrefabs.MakeButtons(screen.transform);
        return screen;
    }

    // The result: three stars (lit or dimmed), a message, the agent's name, Replay and Continue. It
    // slides up from below the screen.
    private static StarRating Result(GameObject uiRoot, GameObject game)
    {
        StarRating rating = MenuPrefabs.Part<StarRating>(uiRoot, "StarRating", typeof(UIPanel));
        rating.tweenDuration = 0.5f;
        rating.initialPosition = new Vector3(0f, -PersistentData.fixedScreenHeight, 0f);
        rating.successString = "mini_game_success";
        rating.failString = "mini_game_fail";
        rating.msgLabelUILocalize.gameObject.AddComponent<UILabel>();
        // The shooter's game, camera and agent play on a replay; other games have none.
        Scenes.Replace(ref rating.playAnimion, game.GetComponent<ShooterGameplayManager>());
        Scenes.Replace(ref rating.camara_Move_First_Pos, null);
        Scenes.Replace(ref rating.PlayerAnimator, null);

        Type starType = Field(rating, "stars").FieldType.GetElementType();
        Array stars = Array.CreateInstance(starType, 3);
        for (int i = 0; i < stars.Length; i++)
        {
            object star = Activator.CreateInstance(starType, true);
            Set(star, "starSprite", Sprite(rating.gameObject, "Star" + (i + 1), "Star"));
            stars.SetValue(star, i);
        }
        Set(rating, "stars", stars);
        MenuPrefabs.MakeButtons(rating.transform);
        return rating;
    }

    // "MiniGameCountDown": 3, 2 and 1, each shown for a second as it fades, chained by their
    // holders' numbers; then the timer starts or resumes the game and the countdown is destroyed.
    private static GameObject CountDown()
    {
        GameObject prefab = Host.CreatePrefab("MiniGameCountDown");
        prefab.AddComponent<UIPanel>();
        DevFramePanelManager panels = prefab.AddComponent<DevFramePanelManager>();
        prefab.AddComponent<MiniGameTimer>().panelManager = panels;
        for (int count = 3; count >= 1; count--)
        {
            UILabel digit = Plain<UILabel>(prefab, count.ToString());
            digit.text = count.ToString();
            digit.gameObject.SetActive(false);

            AnimationNode node = new AnimationNode();
            node.spriteGO = digit.gameObject;
            node.animationTime = 1f;
            node.childAnimationNumber = count > 1 ? count - 1 : -1;
            node.alpha.animate = true;
            node.alpha.provideInitialPosition = true;
            node.alpha.initial = Vector3.one;
            node.alpha.target = Vector3.zero;

            AnimHolder holder = new AnimHolder(count);
            holder.showAnimation = true;
            holder.objects.Add(node);
            panels.holder.Add(holder);
        }
        return prefab;
    }

    // "UI Root (2D)": the pause screen, three levels down (PauseScreen.DeletePanel destroys the
    // root), with resume (cross), quit, restart and the sound and voice switches.
    private static GameObject PauseScreenRoot()
    {
        GameObject prefab = Host.CreatePrefab("UI Root (2D)");
        prefab.AddComponent<UIRoot>();
        GameObject camera = Plain<Camera>(prefab, "Camera").gameObject;
        GameObject anchor = Plain<UIAnchor>(camera, "Anchor").gameObject;
        PauseScreen screen = MenuPrefabs.Part<PauseScreen>(anchor, "PauseScreen", typeof(UIPanel));
        Scenes.Replace(ref screen.animationPlay, null);
        foreach (string sound in new[] { "SFX", "VO" })
        {
            object buttons = Get<object>(screen, sound + "StateButtons");
            Set(buttons, "OnButton", Plain<UIImageButton>(screen.gameObject, sound.ToLowerInvariant() + "OnButton"));
            Set(buttons, "OffButton", Plain<UIImageButton>(screen.gameObject, sound.ToLowerInvariant() + "OffButton"));
        }
        MenuPrefabs.MakeButtons(prefab.transform);
        return prefab;
    }

    // A plain part under parent with just the component T.
    public static T Plain<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = Host.CreatePrefab(name);
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    // A sprite that shows spriteName.
    public static UISprite Sprite(GameObject parent, string name, string spriteName)
    {
        UISprite sprite = Plain<UISprite>(parent, name);
        sprite.spriteName = spriteName;
        return sprite;
    }

    // A label that shows the text of a language key.
    public static UILabel Label(GameObject parent, string name, string key)
    {
        UILabel label = Plain<UILabel>(parent, name);
        label.gameObject.AddComponent<UILocalize>().key = key;
        return label;
    }

    // An inspector value that the code keeps private ([SerializeField]).
    public static void Set(object target, string field, object value)
    {
        Field(target, field).SetValue(target, value);
    }

    // A part that a private field holds (filled on a placeholder).
    public static T Get<T>(object target, string field)
    {
        return (T)Field(target, field).GetValue(target);
    }

    private static FieldInfo Field(object target, string field)
    {
        FieldInfo info = null;
        for (Type type = target.GetType(); info == null && type != null; type = type.BaseType)
        {
            info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        return info;
    }
}

// The scene being built, as each game's set-up gets it.
public class MiniGameScene
{
    public int Episode;

    // The scene's NGUI root (UIRoot, GameDataHelper), which holds the intro and the result.
    public GameObject UIRoot;

    // The game's script, on its root: a plain object, inactive until the scene wakes.
    public MiniGame Game;

    public InstructionsScreen Instructions;
    public StarRating Rating;

    // The scene's roots in the order that they wake; the game's root is added after the set-up.
    public List<GameObject> WakeOrder;
}
