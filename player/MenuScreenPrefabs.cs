using System.Reflection;
using UnityEngine;

// The content of the menu screens that open from the profile and the settings (rewards, the comic
// instructions), of the episode select's download dialogs, tablet-only pop-up, info panels and episode
// pictures, of the profile's groups for phones and of the dossier, as the editor would hold it (see MenuPrefabs).
public static partial class MenuPrefabs
{
    private const string RewardPagesPath = "General/Textures/Rewards/Episode";
    private const int RewardPageCount = 3;
    private const string TabletPopupPath = Gui + "Episode Select Prefabs/PopupTabletOnly";

    private static void RegisterMenuScreens()
    {
        Add(Gui + "Profile Screen Prefabs/Rewards/RewardsSection", RewardsSection, typeof(UIPanel), typeof(RewardsScreenCenter));
        Add(Gui + "Insructions Screen Prefabs/InstructionScreenManagerHub", Instructions, typeof(UIPanel), typeof(InstructionsScreenManager));
        Add(Gui + "Insructions Screen Prefabs/InstructionScreenManager", Instructions, typeof(UIPanel), typeof(InstructionsScreenManager));
        Add(Gui + "Dossier Menu Prefabs/Question Group", QuestionGroup, typeof(DossierQuestionPanel));
        // The episode select's pop-up on a phone: what the game keeps for tablets, and its ContinueButton.
        Add(TabletPopupPath, prefab => Text(prefab.transform, "messageLabel", "popup_tablet_only"), typeof(PopupTabletOnly));
        for (int i = 0; i < VehiclePanels.Length; i++)
        {
            Add(Gui + "Episode Select Prefabs/DigitalPanels/DigitalPanel_EP_" + (i + 1), DigitalPanel, typeof(UIPanel), typeof(EpisodeSelectDigitalPanel));
            Add(Gui + "Episode Select Prefabs/Episodes/EpisodeSelectBG_" + (i + 1), EpisodePicture, typeof(UITexture));
        }
    }

    // An episode's picture in the episode select's carousel, with its title, a texture per language.
    private static void EpisodePicture(GameObject prefab)
    {
        Part<EpisodeSelectTitleLocalization>(prefab, "title", typeof(UITexture)).episodeID = prefab.name.Substring(prefab.name.LastIndexOf('_') + 1);
    }

    // The episode select's info panels, one per episode: the second group's tools (AppBrickTools)
    // type the codes of the episode's bricks, and the third group types the names of the episode's
    // vehicles, which its script reads from its labels when it starts.
    private static readonly System.Type[] VehiclePanels =
    {
        typeof(AutoVehicleTypeDigitalPanel1), typeof(AutoVehicleTypeDigitalPanel2), typeof(AutoVehicleTypeDigitalPanel3),
        typeof(AutoVehicleTypeDigitalPanel4), typeof(AutoVehicleTypeDigitalPanel5),
    };

    private static readonly System.Type[] BrickPanels =
    {
        typeof(AutoTypeDigitalPanelEp1), typeof(AutoTypeDigitalPanelEp2), typeof(AutoTypeDigitalPanelEp3),
        typeof(AutoTypeDigitalPanelEp4), typeof(AutoTypeDigitalPanelEp5),
    };

    private static void DigitalPanel(GameObject prefab)
    {
        int episode = int.Parse(prefab.name.Substring(prefab.name.LastIndexOf('_') + 1));
        EpisodeSelectDigitalPanel panel = prefab.GetComponent<EpisodeSelectDigitalPanel>();
        panel.AppBrickTools.AddComponent(BrickPanels[episode - 1]);
        Component vehicles = panel.group3.gameObject.AddComponent(VehiclePanels[episode - 1]);
        for (int i = 1; vehicles.GetType().GetField("vehicle_textLabel" + i) != null; i++)
        {
            Text((UILabel)vehicles.GetType().GetField("vehicle_textLabel" + i).GetValue(vehicles), null, "ep_vehicle_" + i);
        }
    }

    // The eight dialogs start hidden, as does the overlay that dims the footer under them: the
    // screen shows the one that the episode's download status asks for. Each says what it is.
    private static void DownloadDialogs(EpisodeSelectScreenManager screen)
    {
        Dialog(screen.downloadWelcome, "ep_download_welcome");
        Dialog(screen.downloadStart, "ep_download_start");
        Dialog(screen.downloadQueue, "ep_download_queue");
        Dialog(screen.downloadProgress, "ep_download_progress");
        Dialog(screen.downloadInstall, "ep_download_install");
        Dialog(screen.downloadUpdate, "ep_download_update");
        Dialog(screen.downloadWifiError, "ep_download_wifi_error");
        Dialog(screen.downloadStorageError, "ep_download_storage_error");
        // The episode button's label takes the episode's name key (SetEpisodeNameKey).
        Text(screen.downloadStart.episodeButton, "Label", null);
        Text(screen.downloadStart.allEpisodesButton, "Label", "ep_download_all");
        screen.footer.notDownloadedOverlay.SetActive(false);
    }

    private static void Dialog(Component dialog, string key)
    {
        Text(dialog, "messageLabel", key);
        dialog.gameObject.SetActive(false);
    }

    // What the profile shows a phone in place of the app brick, the reward's build and the brick games
    // (ProfileScreenCenter's locked groups): that they are for tablets. The game's play buttons and the
    // reward's build button (with its sprite) sit in the unlocked groups, which a phone hides.
    private static void PhoneGroups(ProfileScreenCenter center)
    {
        foreach (GameObject group in new[] { center.appBrickLockedGroupd, center.RewardLockedGroup, center.MiniGameLockedGroup })
        {
            Text(group.transform, "tabletOnlyLabel", "ab_tablet_only");
        }
        Move(center.playGameButton.transform, center.MiniGameUnlockedGroup.transform);
        Move(center.playGameButtonLock.transform, center.MiniGameUnlockedGroup.transform);
        Move(center.buildButton.transform, center.RewardUnlockedGroup.transform);
        Move(center.BuildimgSprite, center.buildButton.transform);
    }

    // The dossier's parts sit on the panel that slides in and out (mainPanel), in the two groups
    // that it swaps: the creation group (the start page, the question pages and their dots) and
    // the view group (the story and its edit button). The portrait moves on its own.
    private static void DossierGroups(DossierManager dossier)
    {
        Transform creation = dossier.dossierProfileCreationGroup.transform;
        Transform view = dossier.dossierProfileViewGroup.transform;
        Move(dossier.dossierHeader, dossier.mainPanel.transform);
        Move(creation, dossier.mainPanel.transform);
        Move(view, dossier.mainPanel.transform);
        Move(dossier.startScreenGroup.transform, creation);
        Move(dossier.introAgentName, dossier.startScreenGroup.transform);
        Move(dossier.startButton.transform, dossier.startScreenGroup.transform);
        Move(dossier.questionSlider.transform, creation);
        Move(dossier.pageTrackerDotsHolder.transform, creation);
        Move(dossier.pageTrackerDot.transform, dossier.pageTrackerDotsHolder.transform);
        Move(dossier.activePageTracker.transform, dossier.pageTrackerDotsHolder.transform);
        Move(dossier.dossierProfileStory, view);
        Move(dossier.editButton.transform, view);
        Text(dossier.dossierHeader, null, "dos_header");
        Text(dossier.startButton.transform, "Label", "dos_start");
        Text(dossier.editButton.transform, "Label", "dos_edit");
    }

    // One question page: its text is set by the dossier, its button reads Next (the last, Done).
    private static void QuestionGroup(GameObject prefab)
    {
        DossierQuestionPanel panel = prefab.GetComponent<DossierQuestionPanel>();
        Text(panel.buttonText, null, "dos_next");
    }

    // The credits run over four frames side by side, swiped through (OnSwipe is the message of a
    // swipe recogniser on the slider); a marker stands at the locator of the frame shown.
    private static void CreditsFrames(SettingsScreenCreditsSlider credits)
    {
        credits.gameObject.AddComponent<SwipeRecognizer>();
        credits.buttonLocators = new Transform[4];
        for (int i = 0; i < credits.buttonLocators.Length; i++)
        {
            Transform locator = Host.CreatePrefab("buttonLocator" + (i + 1), true).transform;
            locator.SetParent(credits.activeButton.parent, false);
            locator.localPosition = new Vector3(30f * i, 0f, 0f);
            credits.buttonLocators[i] = locator;
        }
    }

    // The rewards tab: one button per episode (locked until its clues are all found), the episode's
    // title and reward, and the arrows and page count of its reward pages. An episode's rewards
    // open on a start page with a start button; its pages come one at a time (startPrefab, its
    // panelPrefab). Swipes move the pages (OnFingerGesture hears every recogniser).
    private static void RewardsSection(GameObject prefab)
    {
        RewardsScreenCenter center = prefab.GetComponent<RewardsScreenCenter>();
        prefab.AddComponent<SwipeRecognizer>();
        center.initialTransform = new Vector3(0f, -650f, 0f);
        center.RewardButtons = new GameObject[8];
        EpisodeRewards[] rewards = new EpisodeRewards[8];
        for (int i = 0; i < 8; i++)
        {
            RewardButton button = Part<RewardButton>(prefab, "Reward" + (i + 1) + "Button");
            button.gameObject.AddComponent<UIImageButton>();
            button.epID = i + 1;
            button.Number.AddComponent<UILabel>().text = (i + 1).ToString();
            button.Number.SetActive(false);
            button.SelectedOverlay.SetActive(false);
            center.RewardButtons[i] = button.gameObject;

            EpisodeRewards reward = new EpisodeRewards();
            reward.episodeID = i + 1;
            reward.path = RewardPagesPath + (i + 1);
            reward.textureCount = RewardPageCount;
            reward.texturePrefix = "Reward";
            reward.startTexture = "RewardStart";
            rewards[i] = reward;
            // The pages' art is not in the repository: each page is a blank image asset.
            for (int n = 1; n <= RewardPageCount; n++)
            {
                Host.RegisterResource(reward.path + "/Reward" + n + ".jpg", new TextAsset(""));
            }
        }
        typeof(RewardsScreenCenter).GetField("episodeRewards", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(center, rewards);
        // The arrows' own sprites (found in Awake) start hidden.
        Scenes.Replace(ref center.leftButtonSprite, null);
        Scenes.Replace(ref center.rightButtonSprite, null);

        GameObject start = Host.CreatePrefab("EpisodeRewardStart", true);
        EpisodeRewardManager manager = start.AddComponent<EpisodeRewardManager>();
        start.AddComponent<UIPanel>();
        Text(manager.startButton, "Label", "profile_screen_reward_start");
        GameObject page = Host.CreatePrefab("RewardPage", true);
        page.AddComponent<EpisodeRewardScreen>();
        Scenes.Replace(ref manager.panelPrefab, page);
        MakeButtons(start.transform);
        Scenes.Replace(ref center.startPrefab, start);
    }

    // The comic instructions: three tabs (comic, agent hub, intel tools) that share one place on
    // screen, their buttons, a title and the close button in the header.
    private static void Instructions(GameObject prefab)
    {
        InstructionsScreenManager screen = prefab.GetComponent<InstructionsScreenManager>();
        Text(screen.headerPanel, null, "instructions_title");
        Text(screen.comicTab, "textLabel", "instructions_comic");
        Text(screen.agentHubTab, "textLabel", "instructions_hub");
        Text(screen.intelToolsTab, "textLabel", "instructions_tools");
        Text(screen.comicButton, "Label", "instructions_comic_button");
        Text(screen.hubButton, "Label", "instructions_hub_button");
        Text(screen.toolButton, "Label", "instructions_tools_button");
    }

    // A label that shows the text of key (on parent itself when name is null).
    private static void Text(Component parent, string name, string key)
    {
        GameObject go = parent.gameObject;
        if (name != null)
        {
            MiniGameScenes.Label(go, name, key);
            return;
        }
        if (go.GetComponents<UILabel>().Length == 0)
        {
            go.AddComponent<UILabel>();
        }
        go.AddComponent<UILocalize>().key = key;
    }

    private static void Move(Component part, Transform parent)
    {
        part.transform.SetParent(parent, false);
    }
}
