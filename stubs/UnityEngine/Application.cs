// Stand-in for the Unity engine's Application (level loading, platform facts, data path, quit); not Unity's code.
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        OSXWebPlayer = 3,
        OSXDashboardPlayer = 4,
        WindowsWebPlayer = 5,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        Afrikaans = 0,
        Arabic = 1,
        Basque = 2,
        Belarusian = 3,
        Bulgarian = 4,
        Catalan = 5,
        Chinese = 6,
        Czech = 7,
        Danish = 8,
        Dutch = 9,
        English = 10,
        Estonian = 11,
        Faroese = 12,
        Finnish = 13,
        French = 14,
        German = 15,
        Greek = 16,
        Hebrew = 17,
        Hugarian = 18,
        Icelandic = 19,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Latvian = 24,
        Lithuanian = 25,
        Norwegian = 26,
        Polish = 27,
        Portuguese = 28,
        Romanian = 29,
        Russian = 30,
        SerboCroatian = 31,
        Slovak = 32,
        Slovenian = 33,
        Spanish = 34,
        Swedish = 35,
        Thai = 36,
        Turkish = 37,
        Ukrainian = 38,
        Vietnamese = 39,
        Unknown = 40
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public static class Application
    {
        private static int _loadedLevel;
        private static string _loadedLevelName = "";
        private static bool _quitSent;

        // Android: the game is an Android tablet build. PersistentData.IsTablet() measures the screen (size over
        // dpi) only on a mobile platform (IPhonePlayer or Android) and says "not a tablet" elsewhere, and
        // PersistentData.IsAndroid() is the project's own (always false), so Android takes the normal tablet path.
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isMobilePlatform
        {
            get { return true; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return Host.SystemLanguage; }
        }

        public static NetworkReachability internetReachability
        {
            get { return Host.InternetReachability; }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Host.PersistentDataPath;
                try
                {
                    Directory.CreateDirectory(path);
                }
                catch (IOException)
                {
                }
                return path;
            }
        }

        public static string temporaryCachePath
        {
            get { return Path.Combine(persistentDataPath, "cache"); }
        }

        public static string dataPath
        {
            get { return System.AppContext.BaseDirectory; }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(System.AppContext.BaseDirectory, "StreamingAssets"); }
        }

        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

        public static int targetFrameRate { get; set; } = -1;

        public static bool runInBackground { get; set; }

        public static int loadedLevel
        {
            get { return _loadedLevel; }
        }

        public static string loadedLevelName
        {
            get { return _loadedLevelName; }
        }

        public static int levelCount
        {
            get { return Host.SceneNames.Count; }
        }

        public static bool isLoadingLevel { get; private set; }

        // The load happens at the end of the frame (see Host.Frame).
        public static void LoadLevel(string name)
        {
            Host.QueueLevelLoad(name);
            isLoadingLevel = true;
        }

        public static void LoadLevel(int index)
        {
            LoadLevel(LevelName(index));
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            isLoadingLevel = true;
            return Host.QueueLevelLoad(levelName);
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return LoadLevelAsync(LevelName(index));
        }

        private static string LevelName(int index)
        {
            if (index >= 0 && index < Host.SceneNames.Count)
            {
                return Host.SceneNames[index];
            }
            Debug.LogError("Level " + index + " is not in Host.SceneNames");
            return index.ToString();
        }

        internal static void SetLoadedLevel(string name)
        {
            _loadedLevelName = name;
            _loadedLevel = Host.SceneNames.IndexOf(name);
            isLoadingLevel = false;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        // Asks the host to stop; scripts get OnApplicationQuit and PlayerPrefs are saved, as Unity does.
        public static void Quit()
        {
            Host.QuitRequested = true;
            if (!_quitSent)
            {
                _quitSent = true;
                Host.SendApplicationQuit();
                PlayerPrefs.Save();
            }
        }

        internal static void ResetState()
        {
            _loadedLevel = 0;
            _loadedLevelName = Host.SceneNames.Count > 0 ? Host.SceneNames[0] : "";
            _quitSent = false;
            isLoadingLevel = false;
            backgroundLoadingPriority = ThreadPriority.Normal;
        }
    }
}
