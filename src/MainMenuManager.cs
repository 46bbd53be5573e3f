using UnityEngine;

/// <summary>
/// Hosts one menu prefab at a time and swaps them behind the loading screen; also starts the menu
/// music.
/// </summary>
public class MainMenuManager : MonoBehaviour
{
    public static MainMenuManager instance = null;
    [HideInInspector]
    public bool settingsActive = false;
    private Transform activeMenu;
    private Transform oldMenu;
    private bool menuAnimating = false;
    /// <summary>
    /// Non-zero makes the next main menu open on the profile screen; reset to 0 once used.
    /// </summary>
    public static int screenCheck = 0;

    //Resources
    private const string nameSelectResourcePath = "General/Prefabs/General/GUI/Start Screen Prefabs/StartScreenManager";
    private const string episodeSelectResourcePath = "General/Prefabs/General/GUI/Episode Select Prefabs/EpisodeSelectManager";
    private const string profileScreenResourcePath = "General/Prefabs/General/GUI/Profile Screen Prefabs/ProfileScreenManager";
    private const string settingsScreenResourcePath = "General/Prefabs/General/GUI/Settings Screen Prefabs/SettingsScreenManager";
    //loadingSectionPath stores the path to a resource that will be loaded
    private string loadingSectionPath;

    private const string menuAmbientAudio = "General/Audio/General/MainMenu/lego_agents_menu_music";

    #region Init
    // Use this for initialization
    void Start()
    {
        DebugMenu.currentDebugState = DebugMenu.DebugState.MAIN_MENU;
        ElletecAudioController.CreateSound("MenuAmbient", Enums.SoundLayers.BACKGROUND.ToString(), menuAmbientAudio, null, transform, true);
    }

    void Awake()
    {
        // Awake, not Start, so the first menu exists before other Start methods run.
        instance = this;
        CheckFirstTimePlayer();
    }

    void OnDestroy()
    {
        activeMenu = null;
        oldMenu = null;
        instance = null;
    }
    #endregion  

    #region Button Event Handlers
    public void StartScreenDoneClicked()
    {
        LoadNewMenu(episodeSelectResourcePath);
    }

    public void EpisodeSelectProfileClicked()
    {
        LoadNewMenu(profileScreenResourcePath);
    }

    public void ProfileScreenCloseClicked()
    {
        LoadNewMenu(episodeSelectResourcePath);
    }

    public void SettingsButtonClicked()
    {
        if (!settingsActive)
            Preloader.ShowSectionPreloading(new EventDelegate(StartSettingsLoad));
    }

    #endregion

    #region Helper Functions

    public static bool IsEpisodeSelectorActive()
    {
        // activeMenu is null only before CheckFirstTimePlayer runs, which happens in Awake.
        if (instance != null && instance.activeMenu.GetComponentInChildren<EpisodeSelectScreenManager>() != null)
            return true;
        else
            return false;
    }
    #endregion

    #region Menu Load Out and In

    //Check for differing starting menus
    private void CheckFirstTimePlayer()
    {
        // No agent name yet means a new player, who gets name entry first.
        if (GameDataManager.Instance.agentName == null)
        {
            activeMenu = ElletecHelper.InstantiatePrefabFromResources<Transform>(nameSelectResourcePath, gameObject);
        }
        else if (screenCheck == 0)
        {
            activeMenu = ElletecHelper.InstantiatePrefabFromResources<Transform>(episodeSelectResourcePath, gameObject);
        }
        else
        {
            activeMenu = ElletecHelper.InstantiatePrefabFromResources<Transform>(profileScreenResourcePath, gameObject);
            screenCheck = 0;
        }
    }

    //Seperated from the Load Out and Load In process so that they can be called as event handlers on button presses
    private void LoadNewMenu(string filePath)
    {
        // Requests are dropped while the previous menu's outro is still running.
        if (!menuAnimating)
        {
            loadingSectionPath = filePath;
            Preloader.ShowSectionPreloading(new EventDelegate(StartMenuLoad));
        }
    }

    //Function Called to start the process of swapping menus
    private void StartMenuLoad()
    {
        // Low background loading priority while instantiating the new prefab, restored to Normal
        // afterwards.
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        // The old menu starts its outro while the new one is built at once, so both exist until
        // the outro completes.
        oldMenu = TransitionMenuOut(activeMenu.gameObject);
        activeMenu = TransitionMenuIn(loadingSectionPath);
        Preloader.SectionPreloadingComplete();
        // Cleared only in OnTransitionMenuOutComplete, so a menu whose outro never calls back
        // blocks further swaps.
        menuAnimating = true;
        Application.backgroundLoadingPriority = ThreadPriority.Normal;
    }

    private void StartSettingsLoad()
    {
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        Transform settingsManagerInstance = ElletecHelper.InstantiatePrefabFromResources<Transform>(settingsScreenResourcePath, gameObject);
        Preloader.SectionPreloadingComplete();
        settingsActive = true;
        Application.backgroundLoadingPriority = ThreadPriority.Normal;
    }

    //Starts the out-intro process for the menu that will disappear
    private Transform TransitionMenuOut(GameObject menu)
    {
         // Every menu prefab root must carry a MenuHandlerBaseClass, or this throws.
         MenuHandlerBaseClass theClass = menu.GetComponent<MenuHandlerBaseClass>();
         //Build event delegate on the fly and attac the event handler to notify MainMenuManager that an outro has completed
         theClass.OutroMenu(new EventDelegate(OnTransitionMenuOutComplete));
         return menu.transform; 
    }

    //directly loads a new scene without extra outro menu overhead
    private Transform TransitionMenuIn(string _filePath)
    {
        Transform initiatedPrefab = ElletecHelper.InstantiatePrefabFromResources<Transform>(_filePath, gameObject);
        return initiatedPrefab;
    }

    //Clean up function upon completion of the out-intro
    private void OnTransitionMenuOutComplete()
    {
        menuAnimating = false;
        // oldMenu is destroyed only here, after its outro; UnloadUnusedAssets then frees what it
        // used.
        Destroy(oldMenu.gameObject);
        Resources.UnloadUnusedAssets();
    }
    #endregion
}
