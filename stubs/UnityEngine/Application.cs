// Stand-in for the Unity engine's Application (level loading, platform facts, data path, quit); not Unity's code.
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public enum SystemLanguage
    {
        English = 10,
        German = 15,
        Russian = 30
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum ThreadPriority
    {
        Low = 0,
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

        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

        public static int loadedLevel
        {
            get { return _loadedLevel; }
        }

        public static string loadedLevelName
        {
            get { return _loadedLevelName; }
        }

        // The load happens at the end of the frame (see Host.Frame).
        public static void LoadLevel(string name)
        {
            Host.QueueLevelLoad(name);
        }

        public static void LoadLevel(int index)
        {
            LoadLevel(LevelName(index));
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return Host.QueueLevelLoad(levelName);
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
            backgroundLoadingPriority = ThreadPriority.Normal;
        }
    }
}
