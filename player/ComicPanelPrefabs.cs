using System.Collections.Generic;
using UnityEngine;

// The comic's panel kinds beyond narration, in the pages of ComicScenes (blank placeholder art):
//   page 1, swipe group: a panel whose events play a sub-animation (a one-second clip whose events
//           play a sound and stop the turning wheel) and the four modifiers (a pulsing light, a
//           turning wheel, a talking mouth, a screen that flips its pictures);
//   page 1, page-turn group: a panel of frame players (a car moved and faded by animation holders
//           inside a clipping window that follows it, a still, a sprite sequence over two atlases, a
//           png sequence) with a story bubble whose locator the page drops when it leaves;
//   page 5: a dialogue page, panned in, whose panel speaks in a speech bubble and ends with the
//           "to be continued" banner; its art may come from the episode's bundle.
// Frame names, atlases and clips are inspector values, chosen here.
public static class ComicPanelPrefabs
{
    private const string Frames = "Comic/Frames/";

    // The sprites of the atlas that the mouth and the spark play.
    private static readonly string[] AtlasSprites = { "mouth0", "mouth1", "mouth2", "spark0", "spark1", "spark2" };

    // The sprite sequence's atlases (SpriteSequence.AtlasInfo.uiSprite), each a prefab with its sprite.
    public static void Register()
    {
        for (int i = 1; i <= 2; i++)
        {
            MenuPrefabs.Add(Frames + "Run Atlas " + i, prefab => MiniGameScenes.Plain<UISprite>(prefab, "sprite"));
        }
    }

    // The swipe group's panel: its events.
    public static void PanelEvents(GameObject panel)
    {
        List<PanelAnimationEvent> events = panel.GetComponent<ComicPanel>().animationEvents;
        UIAtlas atlas = Atlas();

        // The character's clip: a sound early on, and at its end the event handler stops the wheel;
        // its curve (not played here) moves the clipping animator's reveal.
        SubAnimationClip character = MenuPrefabs.Part<SubAnimationClip>(panel, "character", typeof(ClippingAnimator));
        AnimationClip clip = new AnimationClip { name = "character_reveal", length = 1f };
        clip.AddEvent(new AnimationEvent { functionName = "AnimEvent_PlaySound", stringParameter = "reveal", time = 0.2f });
        clip.AddEvent(new AnimationEvent { functionName = "EventTriggeredHandler", stringParameter = "revealed", time = 0.9f });
        character.GetComponent<Animation>().AddClip(clip, clip.name);
        character.targetAnimationClip = clip;
        character.gameObject.AddComponent<AnimEventSoundPlayer>().Sounds = new SoundID_Path[]
        {
            new SoundID_Path { soundID = "reveal", soundPath = "General/Audio/Comic/reveal" },
        };
        events.Add(new PanelAnimationEvent { subAnimation = character, waitForCompletion = true });

        AnimationModifierRotate wheel = MiniGameScenes.Plain<UISprite>(panel, "wheel").gameObject.AddComponent<AnimationModifierRotate>();
        MiniGameScenes.Set(character.gameObject.AddComponent<global::EventHandler>(), "receivers", new global::EventHandler.Receiver[]
        {
            new global::EventHandler.Receiver { eventName = "revealed", receiver = wheel.gameObject, functionName = "StopModifier" },
        });
        events.Add(new PanelAnimationEvent { modifier = wheel });

        AnimationModifierAlpha light = MiniGameScenes.Plain<UISprite>(panel, "light").gameObject.AddComponent<AnimationModifierAlpha>();
        light.fadeDuration = 0.5f;
        events.Add(new PanelAnimationEvent { modifier = light });

        UISprite mouth = MiniGameScenes.Sprite(panel, "mouth", "mouth0");
        mouth.atlas = atlas;
        AnimationModifierTalk talk = mouth.gameObject.AddComponent<AnimationModifierTalk>();
        talk.namePrefix = "mouth";
        events.Add(new PanelAnimationEvent { modifier = talk });

        AnimationModifierTexture screen = MiniGameScenes.Plain<UITexture>(panel, "screen").gameObject.AddComponent<AnimationModifierTexture>();
        screen.bgTex = screen.GetComponent<UITexture>();
        screen.BGTexture = new Texture2D[] { new Texture2D(), new Texture2D() };
        screen.loop = true;
        events.Add(new PanelAnimationEvent { modifier = screen });

        // A spark that plays its atlas frames, each frame's art drawn at its own offset.
        UISprite spark = MiniGameScenes.Sprite(panel, "spark", "spark0");
        spark.atlas = atlas;
        spark.gameObject.AddComponent<UISpriteAnimation>().namePrefix = "spark";
        spark.gameObject.AddComponent<AnimationOffset>().pixelOffsets = new Vector2[] { new Vector2(0f, 0f), new Vector2(4f, 2f), new Vector2(8f, 0f) };
    }

    private static UIAtlas Atlas()
    {
        UIAtlas atlas = Host.CreatePrefab("Comic Atlas").AddComponent<UIAtlas>();
        foreach (string sprite in AtlasSprites)
        {
            atlas.spriteList.Add(new UISpriteData { name = sprite, width = 100, height = 100 });
        }
        return atlas;
    }

    // The page-turn group's panel: its frame players, each done within a second, and its story.
    public static void FramePlayers(GameObject panel, int episode)
    {
        // The car drives across its window (holder 0), then fades (holder 1); holder 2 ends the chain.
        AnimatedPanelManger animated = MiniGameScenes.Plain<AnimatedPanelManger>(panel, "drive");
        animated.LayerID = Enums.SoundLayers.SFX.ToString();
        DynamicClippingScript window = MiniGameScenes.Plain<DynamicClippingScript>(animated.gameObject, "window");
        window.panel = window.gameObject.AddComponent<UIPanel>();
        window.panel.clipping = UIDrawCall.Clipping.SoftClip;
        window.panel.clipRange = new Vector4(0f, 0f, 300f, 200f);
        window.trackX = true;
        GameObject car = MiniGameScenes.Plain<UISprite>(window.gameObject, "car").gameObject;
        window.target = car.transform;
        AnimatedObject drive = new AnimatedObject
        {
            spriteGO = car, animatePosition = true, animateFromSamePosition = true, initialPosition = new Vector3(-200f, 0f, 0f),
            targetPosition = new Vector3(200f, 0f, 0f), animationTime = 0.6f, childAnimationNumber = 1,
            attachSound = true, ID = "car", animationAudio = "General/Audio/Comic/car",
        };
        AnimatedObject fade = new AnimatedObject { spriteGO = car, animateAlpha = true, targetAlpha = 0.3f, animationTime = 0.3f, parentAnimationNumber = 1, childAnimationNumber = 2 };
        animated.holder = new List<AnimationHolder> { new AnimationHolder(0), new AnimationHolder(1), new AnimationHolder(2) };
        animated.holder[0].objects.Add(drive);
        animated.holder[1].objects.Add(fade);

        MiniGameScenes.Plain<UITexture>(panel, "still").gameObject.AddComponent<StaticPanelManager>();

        SpriteSequence run = MiniGameScenes.Plain<SpriteSequence>(panel, "run");
        FrameNames(run, "run", 6, 10f);
        run.atlasInfo = new SpriteSequence.AtlasInfo[]
        {
            new SpriteSequence.AtlasInfo { numFrames = 3, uiSprite = "Run Atlas 1" },
            new SpriteSequence.AtlasInfo { numFrames = 3, uiSprite = "Run Atlas 2" },
        };

        // Blank frames, loaded one by one; the first is on the texture from the start.
        PngSequence film = MiniGameScenes.Plain<PngSequence>(panel, "film");
        FrameNames(film, "film", 4, 8f);
        film.uiTexture = film.gameObject.AddComponent<UITexture>();
        film.uiTexture.mainTexture = (Texture)Resources.Load(Frames + "film0", typeof(Texture));

        // The story bubble, with the locator that points at the new character.
        StoryBubble story = MenuPrefabs.Part<StoryBubble>(panel, "StoryBubble");
        story.transform.localPosition = new Vector3(-300f, 250f, 0f);
        MiniGameScenes.Plain<UISprite>(story.gameObject, "locator").gameObject.AddComponent<UIAnchor>();
        panel.GetComponent<ComicPanel>().animationEvents.Add(new PanelAnimationEvent { narrationObject = story, localizationKey = "e" + episode + "p1story" });
    }

    // A frame player's frames: prefix000.. under the frames' folder, not looping.
    private static void FrameNames(BaseFramePanelManager player, string prefix, int frames, float framerate)
    {
        MiniGameScenes.Set(player, "resourcesPath", Frames);
        MiniGameScenes.Set(player, "prefix", prefix);
        MiniGameScenes.Set(player, "frameNums", frames);
        MiniGameScenes.Set(player, "framerate", framerate);
    }

    // The dialogue page: its background, which holds the page's art, pans in before its group
    // starts, and its art is the episode's bundle's where the bundle has it.
    public static void DialoguePage(ComicPage page)
    {
        PanBackgroundIntroEffect pan = MenuPrefabs.Part<PanBackgroundIntroEffect>(page.gameObject, "background");
        pan.introTime = 1f;
        Scenes.Replace(ref page.background, pan);
        page.backgroundTexture.transform.SetParent(pan.transform, false);
        page.waitForPageEffect = true;
        page.backgroundTexture.gameObject.AddComponent<AssetReference>().TexturePath = "Page 5 Background";
    }

    // The dialogue page's panel: a character speaks, and when the panel ends the banner comes in.
    public static void Dialogue(GameObject panel, int episode)
    {
        SpeechBubble speech = MenuPrefabs.Part<SpeechBubble>(panel, "SpeechBubble");
        speech.transform.localPosition = new Vector3(200f, 150f, 0f);
        panel.GetComponent<ComicPanel>().animationEvents.Add(new PanelAnimationEvent { narrationObject = speech, localizationKey = "e" + episode + "p5speech" });

        TBCPanel banner = MenuPrefabs.Part<TBCPanel>(panel, "TBCPanel", typeof(UIPanel), typeof(UIAnchor));
        banner.LocalizationString = "comic_to_be_continued";
        banner.Background.width = 600;
        banner.transform.localPosition = new Vector3(200f, -250f, 0f);
    }
}
