using System;
using UnityEngine;

// The menu prefabs that the code instantiates by Resources path, as the editor would hold them. The
// prefabs are not in the repository: each is a blank placeholder with the scripts that its root
// needs (every menu root carries a MenuHandlerBaseClass, which MainMenuManager's swap calls), whose
// serialized references are placeholder children named after the fields, plus the inspector values
// that the code reads (arrays it indexes, scripts on objects that its fields only name as a
// Transform). Prefabs with no entry here (backgrounds) are blank placeholders that gain the
// scripts asked of them.
public static partial class MenuPrefabs
{
    private const string Gui = "General/Prefabs/General/GUI/";

    public static void Register()
    {
        Add(Gui + "Preloader", null, typeof(UIPanel), typeof(Preloader));
        Add(Gui + "Start Screen Prefabs/StartScreenManager", StartScreen, typeof(StartScreenManager));
        Add(Gui + "Episode Select Prefabs/EpisodeSelectManager", EpisodeSelect, typeof(EpisodeSelectScreenManager));
        Add(Gui + "Profile Screen Prefabs/ProfileScreenManager", ProfileScreen, typeof(ProfileScreenManager));
        Add(Gui + "Settings Screen Prefabs/SettingsScreenManager", SettingsScreen, typeof(SettingsScreenManager));
        RegisterMenuScreens();
    }

    internal static void Add(string path, Action<GameObject> setUp, params Type[] scripts)
    {
        GameObject prefab = Host.CreatePrefab(path.Substring(path.LastIndexOf('/') + 1), true);
        foreach (Type script in scripts)
        {
            prefab.AddComponent(script);
        }
        if (setUp != null)
        {
            setUp(prefab);
        }
        MakeButtons(prefab.transform);
        Host.RegisterResource(path, prefab);
    }

    private static void StartScreen(GameObject prefab)
    {
        StartScreenManager screen = prefab.GetComponent<StartScreenManager>();
        // The fades of a center view end the outro (CenterSreenBaseClass): they need a panel.
        screen.center.gameObject.AddComponent<UIPanel>();
        // The name is typed into a text field that shows it in agentNameText.
        screen.agentNameText.gameObject.AddComponent<UIInput>();
    }

    private static void EpisodeSelect(GameObject prefab)
    {
        EpisodeSelectScreenManager screen = prefab.GetComponent<EpisodeSelectScreenManager>();
        screen.centerScreen.gameObject.AddComponent<UIPanel>();
        // EpisodeSelectCenterView.OnSwipe is the message of a swipe recogniser on its object.
        screen.centerScreen.gameObject.AddComponent<SwipeRecognizer>();
        // One title voice per episode; no clip is in the repository, and an empty path plays none.
        screen.episodeTitleAudioClipResourcePath = new string[] { "", "", "", "", "" };
        screen.footer.miniGameScene = (string[])Scenes.MiniGameScenes.Clone();
        DownloadDialogs(screen);
        screen.TabletPopupResourcePath = TabletPopupPath;
        // The cover in the middle opens the active episode's comic.
        Part<EpisodeSelectHubCover>(screen.centerScreen.gameObject, "hubCover");

        EpisodeSelectHeader header = screen.header;
        header.PortraitObjects = new EpisodeSelectPortrait[5];
        for (int i = 0; i < header.PortraitObjects.Length; i++)
        {
            EpisodeSelectPortrait portrait = Part<EpisodeSelectPortrait>(header.gameObject, "Portrait" + (i + 1));
            // Episode 1 ships inside the app; the others are asset bundles.
            portrait.EpisodeId = i == 0 ? "" : "episode" + (i + 1);
            header.PortraitObjects[i] = portrait;
        }
        // The markers stand at the distance where the portraits keep their size
        // (EpisodeSelectHeader.OriginalMarkerDistance).
        header.LeftLimitMarker.localPosition = new Vector3(-1.692708f / 2f, 0f, 0f);
        header.RightLimitMarker.localPosition = new Vector3(1.692708f / 2f, 0f, 0f);
    }

    private static void ProfileScreen(GameObject prefab)
    {
        ProfileScreenManager screen = prefab.GetComponent<ProfileScreenManager>();
        ProfileScreenCenter center = screen.profileCenter;
        center.gameObject.AddComponent<UIPanel>();
        center.episodeNames = (string[])Scenes.MiniGameScenes.Clone();
        center.ratingStars = new ProfileScreenStar[3];
        for (int i = 0; i < center.ratingStars.Length; i++)
        {
            center.ratingStars[i] = Part<ProfileScreenStar>(center.gameObject, "Star" + (i + 1));
            center.ratingStars[i].sprite.spriteName = "Star";
        }
        center.episodeSelectButtons = new GameObject[5];
        for (int i = 0; i < center.episodeSelectButtons.Length; i++)
        {
            ProfileScreenEpisodeButton button = Part<ProfileScreenEpisodeButton>(center.gameObject, "Episode" + (i + 1) + "Button");
            button.gameObject.AddComponent<UIImageButton>();
            button.epID = i + 1;
            center.episodeSelectButtons[i] = button.gameObject;
        }
        PhoneGroups(center);

        // The dossier asks its questions from question panels; the count and the voice clips (intro,
        // then one per question) are inspector values, chosen here.
        DossierManager dossier = screen.dossierCenter;
        DossierGroups(dossier);
        dossier.numberOfQuestions = 3;
        dossier.audioClipResourcePath = new string[]
        {
            "General/Audio/Dossier/dos_intro",
            "General/Audio/Dossier/dos_quest_1",
            "General/Audio/Dossier/dos_quest_2",
            "General/Audio/Dossier/dos_quest_3",
        };
    }

    private static void SettingsScreen(GameObject prefab)
    {
        SettingsScreenManager screen = prefab.GetComponent<SettingsScreenManager>();
        // The sliders are Transform fields; each slider's script sits on that object.
        screen.mainSlider.gameObject.AddComponent<SettingsScreenMainSlider>();
        SettingsScreenCreditsSlider credits = screen.creditsSlider.gameObject.AddComponent<SettingsScreenCreditsSlider>();
        // The terms scroll by a finger dragged on the slider's own collider, as far as their label is high
        // when the slider starts: the prefab's label holds the text that the editor showed for its key.
        SettingsTermsOfUseSlider terms = screen.termsOfUseSlider.gameObject.AddComponent<SettingsTermsOfUseSlider>();
        terms.gameObject.AddComponent<BoxCollider>().size = new Vector3(600f, 500f, 1f);
        terms.gameObject.AddComponent<DragRecognizer>();
        terms.textSlider.gameObject.AddComponent<UILabel>().text = EnglishText("settings_screen_terms_of_use_text");
        terms.textSlider.gameObject.AddComponent<UILocalize>().key = "settings_screen_terms_of_use_text";
        // The scroll bar runs down the right edge from its top marker to its bottom one.
        terms.sliderBar.localPosition = terms.maxSliderBarLimit.localPosition = new Vector3(280f, 200f, 0f);
        terms.minSliderBarLimit.localPosition = new Vector3(280f, -200f, 0f);
        SettingsScreenLanguageSlider language = screen.languageSlider.gameObject.AddComponent<SettingsScreenLanguageSlider>();
        SettingsScreenEpisodesSlider episodes = screen.episodesSlider.gameObject.AddComponent<SettingsScreenEpisodesSlider>();
        CreditsFrames(credits);

        // The screen opens on the main list, titled as BackToSettingsClicked titles it.
        screen.menuLabel.gameObject.AddComponent<UILocalize>().key = "settings_screen_settings";
        // A button's text part ("<button>_Text", the finger-mode toggle's) sits in the button, so that
        // it hides with it.
        foreach (Transform part in Children(screen.mainSlider))
        {
            Transform button = screen.mainSlider.Find(part.name.Replace("_Text", ""));
            if (part.name.EndsWith("_Text") && button != null)
            {
                part.SetParent(button, false);
            }
        }

        // Buttons whose label the code recolours (GetComponentInChildren<UILabel>).
        Label(language.englishButton, "English");
        Label(language.germanButton, "Deutsch");
        Label(language.russianButton, "Русский");
        UIImageButton[] episodeButtons =
        {
            episodes.episode2Button, episodes.episode3Button, episodes.episode4Button, episodes.episode5Button,
            episodes.episode6Button, episodes.episode7Button, episodes.episode8Button,
        };
        for (int i = 0; i < episodeButtons.Length; i++)
        {
            Label(episodeButtons[i], "Episode " + (i + 2));
        }
    }

    // A placeholder part under parent carrying the scripts, then T (its own references filled in turn
    // with the parent's parts or placeholder children); it wakes with its parent.
    internal static T Part<T>(GameObject parent, string name, params Type[] scripts) where T : Component
    {
        GameObject go = Host.CreatePrefab(name, true);
        go.transform.SetParent(parent.transform, false);
        foreach (Type script in scripts)
        {
            go.AddComponent(script);
        }
        return go.AddComponent<T>();
    }

    private static Transform[] Children(Transform t)
    {
        Transform[] children = new Transform[t.childCount];
        for (int i = 0; i < children.Length; i++)
        {
            children[i] = t.GetChild(i);
        }
        return children;
    }

    // The text of a language key in the editor's language, English.
    private static string EnglishText(string key)
    {
        foreach (string line in Resources.Load<TextAsset>("English").text.Split('\n'))
        {
            if (line.StartsWith(key + " = "))
            {
                return line.Substring(key.Length + 3).Trim().Replace("\\n", "\n");
            }
        }
        return key;
    }

    internal static void Label(Component button, string text)
    {
        GameObject go = Host.CreatePrefab("Label", false);
        go.transform.SetParent(button.transform, false);
        go.AddComponent<UILabel>().text = text;
    }

    // A part named "...button" is an NGUI button: NGUI reaches it through its collider (a disabled
    // button is one whose collider is off), and it shows a sprite. (GetComponents, as GetComponent
    // would add the component to a placeholder.)
    internal static void MakeButtons(Transform t)
    {
        if (t.name.EndsWith("button", StringComparison.OrdinalIgnoreCase))
        {
            if (t.GetComponents<Collider>().Length == 0)
            {
                t.gameObject.AddComponent<BoxCollider>();
            }
            if (t.GetComponents<UIWidget>().Length == 0)
            {
                t.gameObject.AddComponent<UISprite>();
            }
        }
        for (int i = 0; i < t.childCount; i++)
        {
            MakeButtons(t.GetChild(i));
        }
    }
}
