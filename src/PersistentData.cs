/*
 * Holds app-wide settings in a singleton that is kept across scene loads, plus static state that
 * other classes read: screen scale factors, language, ABT mode and the on/off volume of the audio
 * layers. Awake keeps one instance, applies the saved or system language once per process, reads
 * the ABT preference and sets scale factors against 1024x768. Start then initialises
 * AgentIntelManager, restores layer volumes from PlayerPrefs and computes NGUI-space screen sizes,
 * which needs UIRoot.list[0] to exist by then. The volume setters push each change to
 * ElletecAudioController and save it to PlayerPrefs immediately.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class PersistentData : MonoBehaviour
{

    public enum ComicDepths
    {
        DIALOGUE = 20,
        PAGE = 1
    }
    private const string languageKey = "Ultra Agents Language";
    private const string abtPrefsKey = "Ultra Agents ABT Mode";
    /// <summary>
    /// Reference resolution that CameraPinchToZoom uses to work out how far a zoomed page may be
    /// dragged.
    /// </summary>
    public const float fixedScreenWidth = 1366f;
    public const float fixedScreenHeight = 768f;
    public static PersistentData Instance;
    public const string legoAgentNameKey = "lego_ua_character_name";
    public const string legoAgentLocalizationKey = "lego_ua_agent";
    [HideInInspector]
    public UIRoot comicUIRoot;
    [HideInInspector]
    public Camera guiCamera;
    [HideInInspector]
    public Camera mainCamera;
    [HideInInspector]
    public TapRecognizer tapRecognizerComponent;
    public bool overrideDefaultLanguage;
    public string defaultLanguage = "English";

    /// <summary>
    /// Set in Awake from a 1024x768 reference, e.g. a 2048x1536 screen gives 2 and 2.
    /// </summary>
    public static float xScreenScale = 1f;
    public static float yScreenScale = 1f;
    public static float screenRatio = 1f;
    public static float screenHeight = 1366f;
    public static float screenWidth = 768f;
    /// <summary>
    /// Pixels per NGUI unit on each axis, set in Start.
    /// </summary>
    public static float screenToNGUIH = 1f;
    public static float screenToNGUIW = 1f;

    public FontList[] fonts;

    public static int currentComicEpisodeID;
    public static int currentComicEpisodePage;

    public static bool instructionActive;
    public static ABTMode abtMode;
    
    public static bool _debugBuild;
    
    public bool FingerABT;
    
    public static bool debugBuild {
        get{
            return _debugBuild;
        }
    }
    
    /// <summary>
    /// Linear search that needs Instance set and every entry to have a font; it matches either the
    /// font asset's name or the entry's id, returns the first match, and returns null if there is
    /// none.
    /// </summary>
    public static Font GetFontByName(string fontName)
    {
        for (int i = 0; i < Instance.fonts.Length; i++)
        {
            if (fontName == Instance.fonts[i].font.name || fontName == Instance.fonts[i].id)
            {
                return Instance.fonts[i].font;
            }
        }

        return null;
    }

    void Awake()
    {
        // A second instance destroys its own object; the first one stays registered and is kept
        // across loads.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        // checkOnStartup is static, so the language is applied only on the first Awake in the
        // process.
        if (checkOnStartup)
        {            
            CheckLanguageOnStartup();
            checkOnStartup = false;
        }
        CheckABTModePreference();

        xScreenScale = Screen.width / 1024f;
        yScreenScale = Screen.height / 768f;
    }
    // Use this for initialization
    void Start()
    {
        AgentIntelManager.Init();
        SetUpElletecAudioLayers();
        SetScreenSizeProperties();
    }

    void Update()
    {
        // Escape is also the Android back button: it quits from the episode selector and otherwise
        // loads "Main Menu".
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (MainMenuManager.IsEpisodeSelectorActive())
            {
                Application.Quit();
            }
            else
            {
                Application.LoadLevel("Main Menu");
            }
        }
    }

    public static float DisplayMetricsDensity;
    public static int DisplayMetricsDensityDPI;

    /// <summary>
    /// Worked example: 2048x1536 with an activeHeight of 768 gives ratio 1.333, screenHeight 768,
    /// screenWidth 1024 and both screenToNGUI factors 2.
    /// </summary>
    private void SetScreenSizeProperties()
    {
        screenRatio = Screen.width * 1f / Screen.height;
        screenHeight = UIRoot.list[0].activeHeight;
        screenWidth = UIRoot.list[0].activeHeight * screenRatio;
        screenToNGUIH = Screen.height * 1f / screenHeight;
        screenToNGUIW = Screen.width * 1f / screenWidth;
    }

    private void CheckABTModePreference()
    {
        // A missing key gives NORMAL, the same as a stored false.
        if (PlayerPrefs.HasKey(abtPrefsKey))
        {
            if (ElletecHelper.GetBool(abtPrefsKey))
            {
                abtMode = ABTMode.FINGER;
            }
            else
            {
                abtMode = ABTMode.NORMAL;
            }
        }
        else
        {
            abtMode = ABTMode.NORMAL;
        }
    }

    /// <summary>
    /// With overrideDefaultLanguage set, the saved choice is deleted and Localization's language is
    /// left as it is; otherwise a saved language wins, and if there is none the mapped system
    /// language is saved and applied.
    /// </summary>
    private void CheckLanguageOnStartup()
    {
        if (overrideDefaultLanguage)
        {
            PlayerPrefs.DeleteKey(languageKey);
            return;
        }
        if (PlayerPrefs.HasKey(languageKey))
        {
            Localization.instance.currentLanguage = PlayerPrefs.GetString(languageKey);
        }
        else
        {
            PlayerPrefs.SetString(languageKey, GetDefaultLanguage(Application.systemLanguage.ToString()));
            Localization.instance.currentLanguage = GetDefaultLanguage(Application.systemLanguage.ToString());
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Applies the language at once, saves it so CheckLanguageOnStartup restores it next launch,
    /// and logs a Language_Set event with the language as parameter.
    /// </summary>
    public static void SetLanguage(string languageType)
    {
        Localization.instance.currentLanguage = languageType;

        PlayerPrefs.SetString(languageKey, languageType);
        PlayerPrefs.Save();
        
        Dictionary<string, string> eventParams = new Dictionary<string, string>();
        eventParams["Language"] = languageType;

        ElletecFlurryManager.logEventWithParameters("Language_Set", eventParams);
    }

    /// <summary>
    /// Takes a SystemLanguage name; only English, German and Russian pass through, and anything
    /// else, e.g. "French", gives "English".
    /// </summary>
    public string GetDefaultLanguage(string language)
    {
        if (language == "English")
        {
            return "English";
        }
        if (language == "German")
        {
            return "German";
        }
        if (language == "Russian")
        {
            return "Russian";
        }
        return "English";
    }

    public string GetCustomAgentName()
    {
        if (this.name == null)
        {
            return "BLANK";
        }

        return GameDataManager.Instance.GetAgentName();
    }

    /// <summary>
    /// A null name gives "BLANK"; otherwise the name is returned in upper case.
    /// </summary>
    public string GetCustomAgentNameInCaps()
    {
        string customAgentName = GameDataManager.Instance.GetAgentName();
        if (customAgentName == null)
        {
            return "BLANK";
        }

        return customAgentName.ToUpper();
    }

    /// <summary>
    /// The coroutine is started by name on this component, so it needs a live, active instance; it
    /// waits 2 seconds, then collects garbage and unloads unused assets.
    /// </summary>
    public void CleanUpMemory()
    {
        if (Instance != null)
        {
            StartCoroutine("CleanUpMemoryCo");
        }
    }

    /// <summary>
    /// Each name in Enums.SoundLayers is used as a layer name, so the enum's member names must
    /// match the audio controller's layer names.
    /// </summary>
    public static void PauseLayers()
    {
        string[] membernames = Enum.GetNames(typeof(Enums.SoundLayers));
        foreach (string name in membernames)
        {
            ElletecAudioController.PauseLayer(name);
        }
    }

    public static void UnPauseLayers()
    {
        string[] membernames = Enum.GetNames(typeof(Enums.SoundLayers));
        foreach (string name in membernames)
        {
            ElletecAudioController.PlayLayer(name);
        }
    }

    private IEnumerator CleanUpMemoryCo()
    {
        yield return new WaitForSeconds(2);
        GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    #region Audio
    public const string sfxLayer = "SFX";
    public const string musicBedLayer = "MUSICBED";
    public const string VOLayer = "VO";
    public const string backgroundLayer = "BACKGROUND";
    public const string menuSFXLayer = "MENU_SFX";
    
    private static int sfxVolume = 1;
    private static int vOVolume = 1;
    private static int musicBedVolume = 1;
    private static bool isSfxOn = true;
    private static bool isVOOn = true;
    private static bool isMusicBedOn = true;

    /// <summary>
    /// For each layer, a missing preference (-1) or a stored 1 turns it on and any other stored
    /// value turns it off; the key strings here must match those the setters write, letter for
    /// letter.
    /// </summary>
    private void SetUpElletecAudioLayers()
    {
        int vOVolumeInt = PlayerPrefs.GetInt("VOLAYERPREFS", -1);
        if (vOVolumeInt == -1 || vOVolumeInt == 1)
        {
            VOVolume = 1;
        }
        else
        {
            VOVolume = 0;
        }
        int sfxVolumeInt = PlayerPrefs.GetInt("SFXLAYERPREFS", -1);
        if (sfxVolumeInt == -1 || sfxVolumeInt == 1)
        {
            SfxVolume = 1;
        }
        else
        {
            SfxVolume = 0;
        }
        int musicBedVolumeInt = PlayerPrefs.GetInt("MUISCBEDLAYERPREFS", -1);
        if (musicBedVolumeInt == -1 || musicBedVolumeInt == 1)
        {
            MusicBedVolume = 1;
        }
        else
        {
            MusicBedVolume = 0;
        }

    }

    public static int SfxVolume
    {
        get
        {
            return sfxVolume;
        }
        set
        {
            // Any non-zero value becomes 1, e.g. 5 is stored as 1, so the layers are only ever
            // fully on or off.
            int volume = (value == 0) ? 0 : 1;
            sfxVolume = volume;
            ElletecAudioController.SetLayerVolume(sfxLayer, volume);
            // This one setting also drives the background and "MENU" layers.
            ElletecAudioController.SetLayerVolume(backgroundLayer, volume);
            ElletecAudioController.SetLayerVolume("MENU", volume);
            if (value == 0)
            {
                isSfxOn = false;
            }
            else
            {
                isSfxOn = true;
            }
            PlayerPrefs.SetInt("SFXLAYERPREFS", sfxVolume);
            PlayerPrefs.Save();
        }
    }

    public static int VOVolume
    {
        get
        {
            return vOVolume;
        }
        set
        {
            int volume = (value == 0) ? 0 : 1;
            vOVolume = volume;
            ElletecAudioController.SetLayerVolume(VOLayer, volume);
            if (value == 0)
            {
                isVOOn = false;
            }
            else
            {
                isVOOn = true;
            }
            PlayerPrefs.SetInt("VOLAYERPREFS", vOVolume);
            PlayerPrefs.Save();
        }
    }

    public static int MusicBedVolume
    {
        get
        {
            return musicBedVolume;
        }
        set
        {
            int volume = (value == 0) ? 0 : 1;
            musicBedVolume = volume;
            ElletecAudioController.SetLayerVolume(musicBedLayer, volume);
            if (value == 0)
            {
                isMusicBedOn = false;
            }
            else
            {
                isMusicBedOn = true;
            }
            PlayerPrefs.SetInt("MUISCBEDLAYERPREFS", musicBedVolume);
            PlayerPrefs.Save();
        }
    }

    public static bool IsSfxOn
    {
        get
        {
            return isSfxOn;
        }
    }

    public static bool IsVOOn
    {
        get
        {
            return isVOOn;
        }
    }
    #endregion

    #region Properties
    public static GameObject panelContainer
    {
        get
        {
            return GameDataHelper.Instance.panelContainer;
        }
    }

    public static bool EpisodeDownloadWelcomeShown
    {
        get
        {
            // A missing key reads as 0, so the flag is false until it is set; the setter does not
            // call PlayerPrefs.Save.
            return PlayerPrefs.GetInt("EpisodeDownloadWelcomeShown") == 0 ? false : true;
        }
        set
        {
            PlayerPrefs.SetInt("EpisodeDownloadWelcomeShown", value ? 1 : 0);
        }
    }
    #endregion

    public const string instructionsIntelToolPath = "General/Prefabs/General/GUI/Insructions Screen Prefabs/Instructions Tool Select/InstructionsToolSelect";

    internal const float DEFAULT_DPI = 162f;

    public static float DPI
    {
        get
        {
            float dpi;

            dpi = Screen.dpi;
            // Screen.dpi is 0 when the platform can't report it, so 162 is used instead; each read
            // also copies the Android display metrics into the static fields.
            dpi = (dpi == 0) ? DEFAULT_DPI : dpi;

            PersistentData.DisplayMetricsDensity = DisplayMetricsAndroid.Density;
            PersistentData.DisplayMetricsDensityDPI = DisplayMetricsAndroid.DensityDPI;

            return dpi;
        }
    }

    public static bool IsTablet()
    {
        bool isTablet = false;
        // Any other platform, including the editor, counts as not a tablet.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            float screenWidth = Screen.width / Screen.dpi;
            float screenHeight = Screen.height / Screen.dpi;
            // Diagonal in inches, e.g. 2048x1536 at 264 dpi gives 7.76 by 5.82, about 9.7, so it
            // is a tablet; 1334x750 at 326 dpi gives about 4.7, so it is not.
            double diagnol = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));
            Debug.Log("Size: " + diagnol);
            if (diagnol >= 6.5)
            {
                isTablet = true;
            }
        }
        return isTablet;
    }

    public static bool IsAndroid()
    {
        return false;
    }

    /// <summary>
    /// Saves the choice and updates the static abtMode right away, so readers of abtMode see it
    /// without a restart.
    /// </summary>
    public static void SetABTMode(bool useFingerMode)
    {
        ElletecHelper.SetBool(abtPrefsKey, useFingerMode);
        PlayerPrefs.Save();
        if (useFingerMode)
        {
            abtMode = ABTMode.FINGER;
        }
        else
        {
            abtMode = ABTMode.NORMAL;
        }
    }

    /// <summary>
    /// Reads the stored preference directly, defaulting to false, rather than the abtMode field.
    /// </summary>
    public static bool GetABTMode()
    {
        return ElletecHelper.GetBool(abtPrefsKey, false);
    }

    public enum ABTMode
    {
        NORMAL,
        FINGER
    }

    /// <summary>
    /// Cleared after the first language check in Awake; while it stays false, no later Awake
    /// reapplies the language.
    /// </summary>
    public static bool checkOnStartup = true;
}
