/*
 * Plays the menu sections that rest on saved data: episode downloads named by a manifest cached in
 * PlayerPrefs, the dossier's answers, the rewards opened by collected clues, the credits' frame
 * slider and the instruction tabs. Helpers write the manifest, create local bundle files of a
 * chosen size and read the dossier's answers back from the saved game.
 */
using System.IO;
using System.Linq;
using Trigger.Download;
using UnityEngine;
using Xunit;

// The episode downloads, the dossier, the rewards, the credits' frames and the comic instructions,
// played through the player.
public class MenuSectionsTest : PlayerTest
{
    [Fact]
    public void EpisodeIsDownloadedUpdatedAndDeletedInSettings()
    {
        // The episode manifest, as cached from an earlier launch, names episode 2's bundle, 3 MB.
        string v1 = Bundle("episode2-v1.bundle", 3 << 20);
        // 3 << 20 is 3 × 1,048,576 = 3,145,728 bytes. Each endpoint pairs a platform, episode and
        // version key with the local path of its bundle.
        Manifest("\"android-episode2-v1\": \"" + v1 + "\"");
        StartNamed("Bob");

        Do("swipe left", "wait 1");
        Assert.Equal("This episode is not on your device yet.", Shown("downloadStart/messageLabel"));
        Assert.Equal("Download episode 2", Shown("downloadStart/episodeButton/Label"));
        Assert.True(IsShowing("footer/notDownloadedOverlay"));

        Do("tap downloadStart/episodeButton");
        Assert.Equal("Downloading...", Shown("downloadProgress/messageLabel"));
        Assert.Equal("30%", Shown("downloadProgress/progressBar/PercentLabel"));

        Do("wait 3");
        Assert.Equal(NativeDownload.Status.STATUS_INSTALLED, NativeDownload.GetStatus(v1));
        Assert.False(IsShowing("footer/notDownloadedOverlay"));

        // A newer version is listed at the next launch: it replaces the one installed.
        string v2 = Bundle("episode2-v2.bundle", 10);
        // The old key stays listed beside the new one; v2 is a 10-byte file, and the update swaps
        // which version is installed.
        Manifest("\"android-episode2-v1\": \"" + v1 + "\", \"android-episode2-v2\": \"" + v2 + "\"");
        // PlayerPrefs.Save writes the new manifest to storage before the relaunch.
        PlayerPrefs.Save();
        Restart();
        Do("swipe left", "wait 1");
        Assert.Equal("A new version of this episode is ready.", Shown("downloadUpdate/messageLabel"));
        // The install path is read while v1 is still installed, so its file can be checked as
        // deleted after the update.
        string oldFile = NativeDownload.GetInstallPath(v1);
        Do("tap updateButton", "wait 1");
        Assert.Equal(NativeDownload.Status.STATUS_NEVER_DOWNLOADED, NativeDownload.GetStatus(v1));
        Assert.False(File.Exists(oldFile));
        Assert.Equal(NativeDownload.Status.STATUS_INSTALLED, NativeDownload.GetStatus(v2));
        Assert.Null(Shown("downloadUpdate/messageLabel"));

        Do("tap settingsButton", "wait 1", "tap episodesButton", "wait 1");
        // Read before the delete, for the same reason as the old file's path.
        string newFile = NativeDownload.GetInstallPath(v2);
        // In the delete-episodes slider, the episode's button removes its installed bundle and its
        // file.
        Do("tap episode2Button");
        Assert.Equal(NativeDownload.Status.STATUS_NEVER_DOWNLOADED, NativeDownload.GetStatus(v2));
        Assert.False(File.Exists(newFile));
        Assert.Empty(commands.Errors);
    }

    [Fact]
    public void DownloadWithNoNetworkShowsTheWifiErrorAndAMissingFileFails()
    {
        // A path in the data folder where no file is ever written, named as episode 2's bundle.
        string missing = Path.Combine(dataPath, "episode2.bundle");
        Manifest("\"android-episode2-v1\": \"" + missing + "\"");
        // The player's --offline start.
        Host.InternetReachability = NetworkReachability.NotReachable;
        Start();
        // The name is typed by hand, so this is the first visit to the episode select.
        Do("type agentNameText Bob", "tap doneButton", "wait 1");

        // The first visit offers to download every episode, and shows no other dialog.
        Assert.Equal("New episodes are ready. Download them all now?", Shown("downloadWelcome/messageLabel"));
        Assert.Null(Shown("downloadWifiError/messageLabel"));
        Do("tap downloadWelcome/okayButton");
        // Accepting the offer while the network is unreachable brings up the wifi error instead of
        // a download.
        Assert.Equal("Downloads need a wifi connection.", Shown("downloadWifiError/messageLabel"));
        Do("tap downloadWifiError/continueButton");
        Assert.Null(Shown("downloadWifiError/messageLabel"));

        Do("swipe left", "wait 1");
        Assert.Equal("This episode is not on your device yet.", Shown("downloadStart/messageLabel"));
        Host.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Do("tap downloadStart/episodeButton");
    }

    [Fact]
    public void DossierAnswersAreSavedUpperCaseAndToldInTheStory()
    {
        StartNamed("Bob");
        Do("tap profileButton", "wait 1", "tap dossierButton", "wait 1", "tap startButton", "wait 1");

        // An empty answer is not taken; the first question stays.
        Do("type userAnswer#1");
        Assert.Equal(0, GameDataManager.Instance.dossierProfileStory.answers.Count);
        Do("type userAnswer#1 red", "type userAnswer#2 owl", "type userAnswer#3 magic");

        Assert.Equal(new[] { "RED", "OWL", "MAGIC" }, Answers());
        // The story puts the name and the three answers, upper case and in their order, each
        // wrapped in the colour code [FFF000] and closed by [-].
        Assert.Equal("Agent [FFF000]BOB[-] goes on every mission dressed in [FFF000]RED[-], works with a trusted [FFF000]OWL[-] and is feared for [FFF000]MAGIC[-].",
            Shown("dossierProfileViewGroup/dossierProfileStory"));
        Assert.False(IsShowing("dossierProfileCreationGroup"));

        // Editing restarts the questions; answering only the first one replaces it and keeps the
        // other two saved answers.
        Do("tap editButton", "wait 1", "tap startButton", "wait 1", "type userAnswer#1 blue", "wait 1");
        Assert.Equal(new[] { "BLUE", "OWL", "MAGIC" }, Answers());
        Assert.Empty(commands.Errors);
    }

    [Fact]
    public void RewardOfAnEpisodeWithAllItsCluesIsOpenAndPaged()
    {
        StartNamed("Bob");
        // Every clue of episode 1 was found in the comic; episode 2 has none.
        GameDataManager.Instance.collectedIntelProgress[0] = 100;
        Do("tap profileButton", "wait 1", "tap rewardsButton", "wait 1");

        // Opening the rewards with the episode's clues at 100 marks its reward as unlocked in the
        // first-time tracker.
        Assert.True(GameDataManager.Instance.firstTimeTracker.rewardsUnlocked[0]);
        Assert.Equal("1", Shown("Reward1Button/Number"));
        Assert.Equal("Reward 1", Shown("RewardsSection/rewardLabel"));
        Do("tap Reward2Button");
        Assert.Contains("Reward2Button cannot be touched", output.ToString());

        // The start page, then pages 1 to 3; the count shows from page 2 ("1/2").
        Do("tap startButton", "tap rightButton");
        Assert.Equal("1/2", Shown("RewardsSection/sequenceLabel"));
        Do("swipe left");
        Assert.Equal("2/2", Shown("RewardsSection/sequenceLabel"));
        // At page 3 ("2/2") a further swipe left keeps the last page, so the left button goes back
        // to page 2 ("1/2"); a swipe right then reaches page 1, which shows no count.
        Do("swipe left", "tap leftButton");
        Assert.Equal("1/2", Shown("RewardsSection/sequenceLabel"));
        Do("swipe right");
        Assert.Null(Shown("RewardsSection/sequenceLabel"));
        Assert.Empty(commands.Errors);
    }

    [Fact]
    public void CreditsAreSwipedThroughTheirFrames()
    {
        StartNamed("Bob");
        Do("tap settingsButton", "wait 1", "tap creditsButton", "wait 1");
        Transform frames = Commands.Find("creditsSlider/frameContainerSlider").transform;

        // Each frame is 975 wide: two swipes left put the container at 2 × -975 = -1950, and one
        // swipe right brings it back to -975.
        Do("swipe left", "wait 1", "swipe left", "wait 1");
        Assert.Equal(new Vector3(-1950f, 0f, 0f), frames.localPosition);
        Do("swipe right", "wait 1");
        Assert.Equal(new Vector3(-975f, 0f, 0f), frames.localPosition);
        // The active marker follows to the second frame's locator.
        Assert.Equal(Commands.Find("buttonLocator2").transform.localPosition, Commands.Find("activeButton").transform.localPosition);
    }

    [Fact]
    public void InstructionTabsSwitchAndCloseReturnsToSettings()
    {
        StartNamed("Bob");
        Do("tap settingsButton", "wait 1", "tap comicInstructionsButton", "wait 1");
        Assert.Equal("Instructions", Shown("InstructionScreenManagerHub/headerPanel"));

        // The tab shown stands in the active area; the others wait below the screen.
        Do("tap hubButton");
        // The active area sits at y -105 and the waiting position at y -650.
        Assert.Equal(new Vector3(0f, -105f, 0f), Commands.Find("agentHubTab").transform.localPosition);
        Assert.Equal(new Vector3(0f, -650f, 0f), Commands.Find("comicTab").transform.localPosition);
        Do("tap toolButton");
        Assert.Equal(new Vector3(0f, -105f, 0f), Commands.Find("intelToolsTab").transform.localPosition);
        Assert.Equal(new Vector3(0f, -650f, 0f), Commands.Find("agentHubTab").transform.localPosition);

        Do("tap InstructionScreenManagerHub/header/closeButton", "wait 1");
        Assert.False(IsShowing("InstructionScreenManagerHub"));
        Assert.Equal("Settings", Shown("SettingsScreenManager/menuLabel"));
        Assert.Empty(commands.Errors);
    }

    // The dossier's answers as saved in GameDataManager.xml.
    private string[] Answers()
    {
        // Reads the answer elements in document order, taking each element's text as one answer.
        return SavedGame().Element("dossierProfileStory").Element("answers").Elements().Select(e => e.Value).ToArray();
    }

    // A file of that size in the data folder; its path.
    private string Bundle(string name, int size)
    {
        string path = Path.Combine(dataPath, name);
        File.WriteAllBytes(path, new byte[size]);
        return path;
    }

    private static void Manifest(string endpoints)
    {
        // The endpoints are placed as given inside configuration.endpoints, so callers pass quoted
        // "key": "path" pairs joined by commas.
        PlayerPrefs.SetString("EpisodeDownloadManifest", "{ \"configuration\": { \"endpoints\": { " + endpoints + " } } }");
    }
}
