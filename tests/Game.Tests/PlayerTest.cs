using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Base of the tests that use the program as a user would: the player's scene table and menu prefabs
/// installed, the first scene loaded through the frame loop, and typed commands (tap, type, key,
/// swipe, wait). A fresh engine, data folder and game state each (EngineTest).
/// </summary>
public abstract class PlayerTest : EngineTest
{
    protected readonly StringWriter output = new StringWriter();
    protected Commands commands;

    protected PlayerTest()
    {
        Scenes.Install();
        commands = new Commands(output);
    }

    // The program starts: "Main Menu" is loaded and settles.
    protected void Start()
    {
        commands.Start();
    }

    // The program starts again on the same device: a new process state, the same data folder.
    protected void Restart()
    {
        Host.Reset(dataPath);
        RestartProgram();
        Scenes.Install();
        commands = new Commands(output);
        commands.Start();
    }

    // A first run that enters the agent name, ending on the episode select.
    protected void StartNamed(string agentName)
    {
        Start();
        Do("type agentNameText " + agentName, "tap doneButton", "wait 1", "tap downloadWelcome/cancelButton");
    }

    // Episode 2's bundle, a local file that the episode manifest cached by an earlier launch names;
    // the episode select's download installs it.
    protected void CacheEpisode2Manifest()
    {
        string bundle = Path.Combine(dataPath, "episode2.bundle");
        File.WriteAllText(bundle, "bundle");
        PlayerPrefs.SetString("EpisodeDownloadManifest", "{ \"configuration\": { \"endpoints\": { \"android-episode2-v1\": \"file://" + bundle + "\" } } }");
    }

    protected void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            commands.Execute(line);
        }
    }

    // The text of the label shown on screen whose path ends with pathEnd, or null when none shows.
    protected string Shown(string pathEnd)
    {
        string found = null;
        foreach (string line in commands.ScreenLines())
        {
            int colon = line.IndexOf(": ");
            if (colon > 0 && ("/" + line.Substring(0, colon)).EndsWith("/" + pathEnd))
            {
                found = line.Substring(colon + 2);
            }
        }
        return found;
    }

    protected static bool IsShowing(string nameOrPath)
    {
        return Commands.Find(nameOrPath) != null;
    }

    // GameDataManager.xml as saved in the data folder.
    protected XElement SavedGame()
    {
        return XDocument.Load(Path.Combine(dataPath, "GameDataManager.xml")).Root;
    }

    // The episode's mini-game rating in GameDataManager.xml.
    protected int SavedRating(int episode)
    {
        return (int)SavedGame().Element("miniGames").Elements().Single(e => (int)e.Element("episodeID") == episode).Element("rating");
    }

    // How much of each of the three stars of a result (StarRating) or of the profile shows.
    protected static float[] Stars(string screen)
    {
        float[] alphas = new float[3];
        for (int i = 0; i < alphas.Length; i++)
        {
            GameObject star = Commands.Find(screen + "/Star" + (i + 1));
            UISprite sprite = star.GetComponent<ProfileScreenStar>() != null ? star.GetComponent<ProfileScreenStar>().sprite : star.GetComponent<UISprite>();
            alphas[i] = sprite.alpha;
        }
        return alphas;
    }

    // The PlayerPrefs key under which PersistentData keeps the language.
    protected static string LanguageKey
    {
        get { return (string)typeof(PersistentData).GetField("languageKey", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
    }
}
