using System;
using System.IO;
using UnityEngine;

// The start: what the engine's player does for the game, and no more. It loads the first scene,
// "Main Menu", and runs the frame loop at a fixed step while it reads the device's input as typed
// commands from standard input (see Commands). Time passes only through the commands, so a script
// of commands always plays the same way.
//
//   Player [--data FOLDER] [--offline] [--phone] [--debug]
//
// Application.persistentDataPath (save files, PlayerPrefs) is FOLDER, else the environment variable
// GAME_DATA_PATH, else the folder "data" beside the program. --offline: the device has no network
// (Application.internetReachability is NotReachable). --phone: the device is a phone (Scenes.Phone),
// not a tablet. --debug plays the debug build (Scenes.DebugBuild).
public static class Program
{
    public static int Main(string[] args)
    {
        string dataPath = null;
        bool offline = false;
        bool phone = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length)
            {
                dataPath = args[++i];
            }
            else if (args[i].StartsWith("--data="))
            {
                dataPath = args[i].Substring("--data=".Length);
            }
            else if (args[i] == "--offline")
            {
                offline = true;
            }
            else if (args[i] == "--phone")
            {
                phone = true;
            }
            else if (args[i] == "--debug")
            {
                Scenes.DebugBuild = true;
            }
            else
            {
                Console.Error.WriteLine("usage: Player [--data FOLDER] [--offline] [--phone] [--debug]   (commands on standard input: tap, type, key, touch, drag, hold, fingers, swipe, tilt, wait, show, quit)");
                return 2;
            }
        }

        Host.Reset(string.IsNullOrEmpty(dataPath) ? Host.PersistentDataPath : Path.GetFullPath(dataPath));
        if (offline)
        {
            Host.InternetReachability = NetworkReachability.NotReachable;
        }
        if (phone)
        {
            Scenes.Phone();
        }
        Scenes.Install();

        Commands commands = new Commands(Console.Out);
        commands.Echo = Console.IsInputRedirected;
        commands.Start();

        string line;
        while (!commands.Finished && (line = Console.ReadLine()) != null)
        {
            commands.Execute(line);
        }
        // The end of the input closes the program as quit does.
        commands.Quit();
        return 0;
    }
}
