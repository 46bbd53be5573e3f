using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The comic scenes ("Comic Episode N") and the prefabs that the comic loads, as the editor would hold
// them; neither is in the repository. Each episode has the same five plain pages with blank
// placeholder art, which between them hold every kind of step the reader plays:
//   page 1: a tap group whose panel narrates (a bubble, a voice, a modifier), a swipe-left group and a
//           page-turn group;
//   page 2: the clue page (GAMEPLAY in the sequence): a tap group holding the page's IntelItem, then a
//           page turn;
//   page 3: the antimatter twist page: a tap group offering a hidden group, then a page turn;
//   page 4: the mini-game page, with the episode's game;
//   page 5: a dialogue page (DIALOGUE in the sequence) with one page-turn group, after which the end
//           screen comes.
// The swipe and page-turn groups of page 1 and the dialogue page hold the other panel kinds
// (ComicPanelPrefabs).
// Episode 2 holds two pages more before its end screen (ComicTiltPages.cs): a 180-degree page and the physics panels.
// The prefab paths of pages and groups (PageObject.pageName, PanelGroupObject.panelGroupName) are
// inspector values, chosen here. The UI lies under a UI root scaled as NGUI scales it (2 / 768 of a
// unit a pixel), seen by orthographic cameras of size 1, so a touch finds the part under it.
public static partial class ComicScenes
{
    private const string Gui = "General/Prefabs/General/GUI/";
    private const string Instructions = Gui + "Insructions Screen Prefabs/";
    private const float UIScale = 2f / PersistentData.fixedScreenHeight;

    // The 1-based page of each episode that holds the hidden panel group (ABTTwistController.TwistPage).
    public const int TwistPage = 3;

    // The kind of each page in the episode's sequence: the clue page is GAMEPLAY there.
    private static readonly PageType[] Sequence =
    {
        PageType.PANEL,
        PageType.GAMEPLAY,
        PageType.PANEL,
        PageType.MINI_GAME,
        PageType.DIALOGUE,
    };

    // The kind of an episode's page: one of the five, or one that the episode holds after them
    // (ExtraPages).
    private static PageType Kind(int episode, int page)
    {
        return page <= Sequence.Length ? Sequence[page - 1] : ExtraPages(episode)[page - Sequence.Length - 1];
    }

    private static string PagePath(int episode, int page)
    {
        return "Comic/Episode " + episode + "/Page " + page;
    }

    public static void Register()
    {
        for (int episode = 1; episode <= 5; episode++)
        {
            RegisterEpisode(episode);
        }
        MenuPrefabs.Add("General/Prefabs/General/Gestures/ComicPageTurn", PageTurn, typeof(ScreenRaycaster), typeof(DragRecognizer), typeof(PageTurnSlider));
        MenuPrefabs.Add(Gui + "End Game Screen Prefabs/EndGameScreen", EndScreen, typeof(EndGameScreenManager));
        MenuPrefabs.Add("General/Prefabs/General/ReviewRating/ReviewRating", ReviewPopUp, typeof(ReviewRating));
        MenuPrefabs.Add("General/Prefabs/General/LinkTo2014/LinkTo2014", null, typeof(LinkTo2014));
        MenuPrefabs.Add(Instructions + "Instructions Page Select/InstructionsPageSelect", PageSelectCoachMark, typeof(InstructionsPageSelect), typeof(TapRecognizer));
        MenuPrefabs.Add(Instructions + "Instructions Pinch To Zoom/InstructionsPinchToZoom", prefab => MiniGameScenes.Label(prefab, "instructionsLabel", "instructions_pinch_to_zoom"), typeof(UIPanel), typeof(InstructionsPinchToZoom), typeof(TapRecognizer));
        ComicPanelPrefabs.Register();
        RegisterTiltAndPhysics();
    }

    private static void RegisterEpisode(int episode)
    {
        Page(episode, 1, typeof(ComicPage), page => AmbientTrack(page, episode),
            Group(episode, 1, 1, ProgressInteraction.Tap, panel => Narration(panel, episode)),
            Group(episode, 1, 2, ProgressInteraction.Left, ComicPanelPrefabs.PanelEvents),
            Group(episode, 1, 3, ProgressInteraction.PageTurn, panel => ComicPanelPrefabs.FramePlayers(panel, episode)));
        Page(episode, 2, typeof(ComicPage), null,
            Group(episode, 2, 1, ProgressInteraction.Tap, panel => Clue(panel, episode)),
            Group(episode, 2, 2, ProgressInteraction.PageTurn, null));
        string hidden = PagePath(episode, TwistPage) + " Hidden Group";
        MenuPrefabs.Add(hidden, prefab => GroupContent(prefab, ProgressInteraction.PageTurn, ToolPrefabs.TwistCharacter), typeof(HiddenPanelGroup));
        Page(episode, TwistPage, typeof(ComicPage), page => HiddenPanels(page, hidden),
            Group(episode, TwistPage, 1, ProgressInteraction.Tap, null),
            Group(episode, TwistPage, 2, ProgressInteraction.PageTurn, null));
        Page(episode, 4, typeof(ComicPageMiniGame), page => MiniGamePage(page, episode));
        Page(episode, 5, typeof(ComicPageDialogue), ComicPanelPrefabs.DialoguePage,
            Group(episode, 5, 1, ProgressInteraction.PageTurn, panel => ComicPanelPrefabs.Dialogue(panel, episode)));
    }

    // A page prefab with its panel groups in order; a clipped panel, as ComicPage.Awake needs.
    private static void Page(int episode, int number, Type pageScript, Action<ComicPage> setUp, params string[] groups)
    {
        MenuPrefabs.Add(PagePath(episode, number), prefab =>
        {
            ComicPage page = (ComicPage)prefab.GetComponent(pageScript);
            page.pageType = Kind(episode, number) == PageType.GAMEPLAY ? PageType.PANEL : Kind(episode, number);
            foreach (string group in groups)
            {
                page.panelGroupObjects.Add(new PanelGroupObject { panelGroupName = group });
            }
            if (setUp != null)
            {
                setUp(page);
            }
        }, typeof(UIPanel), pageScript);
    }

    private static string Group(int episode, int page, int number, ProgressInteraction interaction, Action<GameObject> panelSetUp)
    {
        string path = PagePath(episode, page) + " Group " + number;
        MenuPrefabs.Add(path, prefab => GroupContent(prefab, interaction, panelSetUp), typeof(ComicPanelGroup));
        return path;
    }

    // One panel, and the prompt of the group's interaction: a tap button, or the area named
    // "ComicSwipeGesture" where a swipe must start (ComicPage.HandleOnGestureEvent).
    private static void GroupContent(GameObject prefab, ProgressInteraction interaction, Action<GameObject> panelSetUp)
    {
        prefab.GetComponent<ComicPanelGroup>().interactionOnComplete = interaction;
        ComicPanel panel = MenuPrefabs.Part<ComicPanel>(prefab, "Panel 1");
        panel.gameObject.AddComponent<UISprite>();
        if (panelSetUp != null)
        {
            panelSetUp(panel.gameObject);
        }
        if (interaction == ProgressInteraction.Tap)
        {
            ComicTapGesture tap = MenuPrefabs.Part<ComicTapGesture>(prefab, "ComicTapGesture");
            tap.tapButton.transform.localPosition = new Vector3(400f, -250f, 0f);
        }
        else if (interaction != ProgressInteraction.PageTurn)
        {
            ComicSwipeGesture swipe = MenuPrefabs.Part<ComicSwipeGesture>(prefab, "ComicSwipeGesture");
            swipe.gameObject.AddComponent<BoxCollider>().size = new Vector3(800f, 400f, 1f);
        }
    }

    // The panel's event: a narration bubble with its text, its voice on the VO layer and a rumble,
    // played when the panel starts; the panel waits for the voice.
    private static void Narration(GameObject panel, int episode)
    {
        NarationBubble bubble = MenuPrefabs.Part<NarationBubble>(panel, "NarationBubble");
        AnimationModifierRumble rumble = MenuPrefabs.Part<AnimationModifierRumble>(panel, "Rumble");
        panel.GetComponent<ComicPanel>().animationEvents.Add(new PanelAnimationEvent
        {
            audioID = "General/Audio/Comic/Episode " + episode + "/e" + episode + "p1narration",
            audioLayer = Enums.SoundLayers.VO.ToString(),
            narrationObject = bubble,
            localizationKey = "e" + episode + "p1narration",
            modifier = rumble,
            waitForCompletion = true,
        });
    }

    // The page's ambient track, which it fades in, ducks at a tap and fades out as it leaves. Where the
    // episode's bundle has no such clip, the page asks for it by its bare name: a blank clip lies there.
    private static void AmbientTrack(ComicPage page, int episode)
    {
        page.ambientTrackFilePath = "General/Audio/Comic/Episode " + episode + "/e" + episode + "ambient";
        AudioClip clip = new AudioClip();
        clip.name = ElletecHelper.RemoveParentFolders(page.ambientTrackFilePath);
        Host.RegisterResource(clip.name, clip);
    }

    // The page's clue: an IntelItem whose picture (e{N}p{P}.jpg in src/Resources) is drawn with a
    // material of its own.
    private static void Clue(GameObject panel, int episode)
    {
        IntelItem item = MenuPrefabs.Part<IntelItem>(panel, "IntelItem");
        item.intelImage.material = new Material();
        ToolPrefabs.Clue(item, episode);
    }

    // The twist page: its first group offers the hidden group; the page's background art has a
    // material that the twist shades.
    private static void HiddenPanels(ComicPage page, string hiddenGroup)
    {
        page.hiddenPanels = true;
        page.hiddenPanelGroupObjects.Add(new PanelGroupObject { panelGroupName = hiddenGroup });
        page.backgroundTexture.material = new Material();
    }

    // The mini-game page brings the episode's game as its scene holds it (MiniGameScenes): the game's
    // intro gives way to the page's play and skip (InstructionsScreen.Awake), then its result and the
    // game itself, which wakes with the page. The game's root (the last to wake) keeps the world scale
    // of its own scene, though the page lies under the UI root: the chase rides the same distances.
    private static void MiniGamePage(ComicPage page, int episode)
    {
        ComicPageMiniGame miniGamePage = (ComicPageMiniGame)page;
        Place(miniGamePage.playButton, -150f, -200f);
        Place(miniGamePage.skipButton, 150f, -200f);
        List<GameObject> game = new List<GameObject>();
        MiniGameScenes.Build(page.gameObject, episode, Scenes.MiniGames[episode - 1], game);
        game[game.Count - 1].transform.localScale /= UIScale;
        foreach (GameObject root in game)
        {
            root.transform.SetParent(page.transform, false);
            root.SetActive(true);
        }
    }

    // The page-turn arrow is dragged from its start to the fill's end (300 units to the right).
    private static void PageTurn(GameObject prefab)
    {
        PageTurnSlider slider = prefab.GetComponent<PageTurnSlider>();
        slider.transform.localPosition = new Vector3(0f, -300f, 0f);
        slider.arrowButton.transform.localPosition = new Vector3(100f, 0f, 0f);
        slider.pageTurnFill.transform.localPosition = new Vector3(400f, 0f, 0f);
        slider.arrowButton.gameObject.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);
        if (slider.arrowAnimation.animationArrow == null)
        {
            slider.arrowAnimation.animationArrow = MenuPrefabs.Part<UISprite>(prefab, "animationArrow");
        }
    }

    private static void EndScreen(GameObject prefab)
    {
        EndGameScreenManager screen = prefab.GetComponent<EndGameScreenManager>();
        screen.centerScreen.gameObject.AddComponent<UIPanel>();
        screen.episodeAtlasLoaderResourcePath = new string[5];
        for (int i = 0; i < screen.episodeAtlasLoaderResourcePath.Length; i++)
        {
            screen.episodeAtlasLoaderResourcePath[i] = Gui + "End Game Screen Prefabs/Atlases/EndScreenAtlas_" + (i + 1);
        }
        MenuPrefabs.Label(screen.centerScreen.buildButton.transform, "Build");
        // A phone's app brick group says that the bricks are for tablets, and its antimatter badge is locked.
        MiniGameScenes.Label(screen.centerScreen.AppBrickPhoneGroup, "tabletOnlyLabel", "ab_tablet_only");
        MiniGameScenes.Sprite(screen.centerScreen.AntimatterLockBadge, "badge", "AntimatterLocked");
    }

    // The review pop-up's title and message, localized by their keys, which the store's dialog asks with too.
    private static void ReviewPopUp(GameObject prefab)
    {
        ReviewRating review = prefab.GetComponent<ReviewRating>();
        review.titleKey = review.popUpTitleKey = "review_title";
        review.messageKey = review.popUpMessageKey = "review_message";
    }

    // The coach mark's panel is scaled by its anchor over its reference position.
    private static void PageSelectCoachMark(GameObject prefab)
    {
        InstructionsPageSelect coachMark = prefab.GetComponent<InstructionsPageSelect>();
        coachMark.scaleAnchor.localPosition = new Vector3(400f, 0f, 0f);
        coachMark.scaleOrignalPostion.localPosition = new Vector3(400f, 0f, 0f);
    }

    // The comic's root objects under the UI root, in the order their Awake needs.
    public static void Build(int episode, GameObject uiRoot, List<GameObject> wakeOrder)
    {
        GameDataHelper helper = uiRoot.GetComponent<GameDataHelper>();
        uiRoot.transform.localScale = new Vector3(UIScale, UIScale, UIScale);
        // The comic's rays come from the main camera, 10 units before the pages, seeing what NGUI's
        // camera sees.
        Camera mainCamera = helper.mainCamera;
        mainCamera.transform.position = new Vector3(0f, 0f, -10f);
        mainCamera.orthographic = true;
        mainCamera.orthographicSize = 1f;

        // The comic's pause screen plays in no mini-game.
        GameObject pause = Scenes.Child(uiRoot, "ComicPause", typeof(ComicPause), typeof(ComicPauseScreen));
        Scenes.Replace(ref pause.GetComponent<ComicPauseScreen>().animationPlay, null);
        MenuPrefabs.MakeButtons(pause.transform);
        // The pause screen's buttons ride on its bottom panel, which waits below the screen's bottom
        // edge until the pause brings it in.
        ComicPauseScreen pauseScreen = pause.GetComponent<ComicPauseScreen>();
        Place(pause, 0f, -384f);
        OnPanel(pauseScreen.crossButton, pauseScreen.bottomPanel, 300f);
        OnPanel(pauseScreen.quitButton, pauseScreen.bottomPanel, -100f);
        OnPanel(pauseScreen.restartButton, pauseScreen.bottomPanel, 100f);
        SoundSwitch(pauseScreen, "SFX", -300f);
        SoundSwitch(pauseScreen, "VO", -200f);
        wakeOrder.Add(pause);

        GameObject twist = Scenes.Child(uiRoot, "ABTTwistController", typeof(ABTTwistController));
        twist.GetComponent<ABTTwistController>().TwistPage = TwistPage;
        wakeOrder.Add(twist);

        GameObject intelFinder = Scenes.Child(uiRoot, "ABTIntelFinderController", typeof(ABTIntelFinderController));
        intelFinder.GetComponent<ABTIntelFinderController>().abtResources = new IntelFinderResources[] { new IntelFinderResources(), ToolPrefabs.GadgetBuilder() };
        wakeOrder.Add(intelFinder);

        wakeOrder.Add(ToolPrefabs.ToolSelect(uiRoot));

        // The zoom hears the pinches and drags of recognisers on its own object.
        GameObject zoom = Scenes.Child(uiRoot, "CameraPinchToZoom", typeof(CameraPinchToZoom), typeof(PinchRecognizer), typeof(DragRecognizer));
        Scenes.Replace(ref zoom.GetComponent<CameraPinchToZoom>().mainCamera, helper.mainCamera);
        wakeOrder.Add(zoom);

        // The pages' swipes are recognised here, starting on the object under the finger.
        GameObject comic = Scenes.Child(uiRoot, "PageSequenceController", typeof(PageSequenceController), typeof(ScreenRaycaster), typeof(SwipeRecognizer));
        PageSequenceController sequence = comic.GetComponent<PageSequenceController>();
        sequence.pageSequence.comicLocation = (Location)episode;
        for (int page = 1; page <= Sequence.Length + ExtraPages(episode).Length; page++)
        {
            sequence.pageSequence.pageObjects.Add(new PageObject { pageName = PagePath(episode, page), pageType = Kind(episode, page) });
        }
        sequence.MusicBedPath = "General/Audio/Comic/Episode " + episode + "/musicbed";
        wakeOrder.Add(comic);

        wakeOrder.Add(PageSelect(uiRoot, pause));

        GameObject intro = Scenes.Child(uiRoot, "EpisodeIntro", typeof(EpisodeIntro));
        EpisodeIntro episodeIntro = intro.GetComponent<EpisodeIntro>();
        episodeIntro.gameTitleAudioPrefix = "General/Audio/Comic/episode_title_";
        GameObject location = Scenes.Child(intro, "Location " + episode, typeof(MapLocation));
        location.GetComponent<MapLocation>().location = (Location)episode;
        location.GetComponent<MapLocation>().NameLabel.gameObject.AddComponent<UILocalize>().key = "ep" + episode + "_map_location";
        episodeIntro.locationZones = new LocationZone[] { new LocationZone { locationZone = location.GetComponent<MapLocation>() } };
        wakeOrder.Add(location);
        wakeOrder.Add(intro);
    }

    // The page-select tray: a collider for its drags, tap and drag recognisers, and the thumbnail
    // that it copies for each page, on the strip that slides along the top of the screen.
    private static GameObject PageSelect(GameObject uiRoot, GameObject pause)
    {
        GameObject tray = Scenes.Child(uiRoot, "PageSelectGUIManager", typeof(BoxCollider), typeof(TapRecognizer), typeof(DragRecognizer), typeof(PageSelectGUIManager));
        PageSelectGUIManager manager = tray.GetComponent<PageSelectGUIManager>();
        Scenes.Replace(ref manager.comicPause, pause.GetComponent<ComicPause>());
        Scenes.Replace(ref manager.comicPauseScreen, pause.GetComponent<ComicPauseScreen>());
        GameObject thumbnail = manager.firstThumbnail;
        thumbnail.transform.SetParent(manager.thumbNailGroupSlider.transform, false);
        thumbnail.transform.localPosition = new Vector3(0f, 300f, 0f);
        thumbnail.tag = "Thumbnail";
        thumbnail.AddComponent<BoxCollider>().size = new Vector3(200f, 150f, 1f);
        // The mark of a page without intel, which a phone shows on every page (PageSelectThumbnail.IsNotTablet).
        thumbnail.AddComponent<PageSelectThumbnail>().NoIntelSprite.spriteName = "NoIntel";
        MenuPrefabs.MakeButtons(tray.transform);
        Place(manager.expandButton, -480f, -330f);
        Place(manager.closeButton, -480f, -250f);
        Place(manager.closeAreaButton, 0f, -330f);
        return tray;
    }

    // Buttons apart from the middle of the screen, where the swipes start.
    private static void Place(Component button, float x, float y)
    {
        Place(button.gameObject, x, y);
    }

    private static void Place(GameObject button, float x, float y)
    {
        button.transform.localPosition = new Vector3(x, y, 0f);
    }

    // The on and off buttons of a sound switch (PauseScreen's SFXStateButtons, VOStateButtons), named
    // after what they switch, one over the other.
    private static void SoundSwitch(PauseScreen screen, string sound, float x)
    {
        FieldInfo field = typeof(PauseScreen).GetField(sound + "StateButtons", BindingFlags.Instance | BindingFlags.NonPublic);
        object buttons = field.GetValue(screen);
        foreach (string state in new string[] { "On", "Off" })
        {
            UIImageButton button = (UIImageButton)buttons.GetType().GetField(state + "Button").GetValue(buttons);
            button.name = sound + state + "Button";
            OnPanel(button, screen.bottomPanel, x);
        }
    }

    private static void OnPanel(Component button, GameObject panel, float x)
    {
        button.transform.SetParent(panel.transform, false);
        Place(button, x, 60f);
    }
}
