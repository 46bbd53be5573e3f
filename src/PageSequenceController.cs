/*
 * Drives a comic episode page by page. It keeps up to three live pages in previous, current and
 * next slots and preloads the following page after each transition. It picks a slide, 3D, dialogue
 * or mini-game transition from the incoming and outgoing page types. Each page's completion
 * callback calls NextPage, which either advances through AdvanceToSelectedPage or, on the last
 * page, shows the preloader and loads the end screen. Outgoing pages wait in a garbage list until
 * an outro finishes or the new page settles. The static Instance is set in Awake and cleared in
 * OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

public class PageSequenceController : MonoBehaviour
{
    public enum Directions
    {
        NEXT,
        PREVIOUS
    };

    public bool allowSoloPlayback = false;

    /// <summary>
    /// Indices into the three activePages slots.
    /// </summary>
    public const int PREVIOUS = 0;
    public const int CURRENT = 1;
    public const int NEXT = 2;

    private const float PageDisplacementAmount = 1000.0f;
    public UIAtlas thumbnailAtlas;
    public PageSequenceObject pageSequence = new PageSequenceObject();
    public static PageSequenceController Instance;
    public string MusicBedPath;

    public Directions direction = Directions.NEXT;
    public bool isAnimating;
    public int currentPageID;
    /// <summary>
    /// Duration in seconds of the page slide and rotation tweens; in 3D mode half of it is also
    /// used for the outro fade.
    /// </summary>
    private float pageAnimationSpeed = 1.6f;
    /// <summary>
    /// The slots are indexed by PREVIOUS, CURRENT and NEXT, and any slot may be null.
    /// </summary>
    internal ComicPage[] activePages = new ComicPage[3];
    /// <summary>
    /// Outgoing pages that DestroyExcessGarbage removes once their transitions no longer need them.
    /// </summary>
    private List<ComicPage> excessGarbage = new List<ComicPage>();
    /// <summary>
    /// The page left behind a mini-game. It stays out of the garbage list so it remains until the
    /// mini-game fades out or is skipped.
    /// </summary>
    private ComicPage minigameBackground;
    static ComicPage.OnGestureSuccess hu;

    /// <summary>
    /// Switches transitions from a horizontal slide to pushing the old page back in depth with
    /// rotation and fade.
    /// </summary>
    public bool use3DTransition = false;

    void Awake()
    {
        Instance = this;
        // The chained assignment turns off autorotation to portrait, upside-down portrait and
        // landscape-right.
        Screen.autorotateToPortrait = Screen.autorotateToPortraitUpsideDown = Screen.autorotateToLandscapeRight = false;
        // Never, ever remove this, it is used for solo playback when working on specific pages.
        allowSoloPlayback = false;
        if (allowSoloPlayback)
        {
            Debug.LogError("Solo Play Mode");
            GameDataHelper.Instance.HideGUIObjects();
        }

    }

    void Start()
    {
        DebugMenu.currentDebugState = DebugMenu.DebugState.COMIC;

        if (!allowSoloPlayback)
            Init();
    }

    void OnDestroy()
    {
        thumbnailAtlas = null;
        // After teardown, GetCurrentPage returns null instead of touching a destroyed controller.
        Instance = null;
        PersistentData.Instance.CleanUpMemory();
    }

    /// <summary>
    /// Returns null when no controller exists or the current slot is still empty.
    /// </summary>
    public static ComicPage GetCurrentPage()
    {
        ComicPage returnComicPage = null;

        if (Instance != null)
        {
            returnComicPage = Instance.activePages[CURRENT];
        }

        return returnComicPage;
    }

    void Init()
    {
		PersistentData.currentComicEpisodeID = pageSequence.comicEpisodeID;
		GameDataManager.Instance.SetCurrentEpisode(pageSequence.comicEpisodeID);

        currentPageID = 0;

        // An empty sequence is rejected here because every later step indexes pageObjects by page
        // ID.
        if (pageSequence.pageObjects.Count < 1)
            throw new UnityException("You must have at least one page added to the Page Sequence Controller");

        PersistentData.currentComicEpisodePage = currentPageID;

        // The first page is built in a coroutine and stays inactive until StartInitialPage shows
        // it.
        StartCoroutine(LoadComicPageCacheOnInit());

        SwipeRecognizer swipeRecognizer = GetComponent<SwipeRecognizer>();

        PlayMusicBedLayer();

        ElletecFlurryManager.logEvent("Comic_Play_Ep" + PersistentData.currentComicEpisodeID);
        // The replay event is only logged when the episode was already started before.
        if (GameDataManager.Instance.CheckEpisodeStarted(PersistentData.currentComicEpisodeID))
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters["Episode"] = PersistentData.currentComicEpisodeID.ToString();
            ElletecFlurryManager.logEventWithParameters("Ep_Replay", parameters);
        }
    }

    IEnumerator LoadComicPageCacheOnInit()
    {
        activePages[CURRENT] = InstantiatePage(currentPageID, PageStartPositions.MAIN_POSITION);
        activePages[CURRENT].InitPanelGroups();
        // Only the first page's first panel group is loaded up front.
        activePages[CURRENT].LoadNextPanelGroup();

        CheckPageTypes();
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Does nothing if the first page isn't built yet. Otherwise it passes NextPage as the page's
    /// completion callback, so each finished page chains into the next.
    /// </summary>
    public static void StartInitialPage()
    {
        if (Instance.activePages[CURRENT] == null)
            return;

        Instance.activePages[CURRENT].gameObject.SetActive(true);

        Instance.activePages[CURRENT].StartPage(() => Instance.NextPage());
    }

    public static void PreloadNextPage()
    {
        // For example, on page 3 of 5 it builds page 4 off to the right; on the last page nothing
        // is preloaded.
        int pageId = Instance.currentPageID + 1;

        if (pageId < Instance.pageSequence.pageObjects.Count)
        {
            Instance.activePages[NEXT] = Instance.InstantiatePage(pageId, PageStartPositions.NEXT_POSITION);
            Instance.activePages[NEXT].InitPanelGroups();
        }
    }

    void SetPageStartPositions()
    {
        float currentUIHeight = PersistentData.Instance.comicUIRoot.activeHeight;
        // The width comes from the UI height times the camera aspect; for example, 768 × 16/9 ≈
        // 1365 puts the side positions at ±1365.
        float currentUIWidth = currentUIHeight * PersistentData.Instance.guiCamera.aspect;

        PageStartPositions.PREVIOUS_POSITION = new Vector3(-currentUIWidth, 0);
        PageStartPositions.NEXT_POSITION = new Vector3(currentUIWidth, 0);
    }

    void CheckPageTypes()
    {
        if (activePages[CURRENT] is ComicPageDialogue)
        {
            ComicPageDialogue page = activePages[CURRENT] as ComicPageDialogue;
            page.SetEndPositions();
            page.Intro(OnPageIntroComplete);
            return;
        }

        if (activePages[CURRENT] is ComicPageMiniGame)
        {
            ComicPageMiniGame page = activePages[CURRENT] as ComicPageMiniGame;
            page.ShowMiniGameScreen();
        }
    }

    public void NextPage(bool isGesture = false)
    {
        // With 4 pages, reaching page ID 3 counts as complete, so the end screen loads instead of
        // advancing.
        if (CheckEpisodeComplete())
        {
            // Show the preloader overlay, with LoadEndScreen() as its callback
            Preloader.ShowSectionPreloading(new EventDelegate(LoadEndScreen));
            // The ambient track fades out over half a second while the preloader covers the
            // switch.
            activePages[CURRENT].FadeOutAmbientTrack(0.5f, 0.0f);
            return;
        }

        currentPageID++;
        PersistentData.currentComicEpisodePage = currentPageID;

        int pageID = currentPageID;
        direction = Directions.NEXT;
        AdvanceToSelectedPage(pageID);

        Resources.UnloadUnusedAssets();
    }

    private bool CheckEpisodeComplete()
    {
        bool retval = false;

        if (currentPageID == pageSequence.pageObjects.Count - 1)
        {
            retval = true;
        }

        return retval;
    }

    void LoadEndScreen()
    {
        // Background loading runs at low priority while the end screen initialises, then returns
        // to normal.
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        EndGameScreenManager.Init(gameObject);
        Preloader.SectionPreloadingComplete();
        Application.backgroundLoadingPriority = ThreadPriority.Normal;
    }

    public void SelectedPage(int page_id)
    {
        // Choosing the page already shown is ignored, so no transition starts.
        if (currentPageID == page_id)
            return;

        // Direction comes from comparing IDs; it decides which side the pages move to and which
        // neighbour is cleaned up later.
        if (currentPageID > page_id)
        {
            direction = Directions.PREVIOUS;
        }
        else if (currentPageID < page_id)
        {
            direction = Directions.NEXT;
        }

        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters["FromPage"] = PersistentData.currentComicEpisodePage.ToString();

        AdvanceToSelectedPage(page_id);
    }

    void AdvanceToSelectedPage(int selectedPageID)
    {
        bool usedPreloadedPage = false;
        // fromPosition is the outgoing page object, not a position.
        ComicPage fromPosition = activePages[CURRENT];
        Vector3 toPosition = PageStartPositions.NEXT_POSITION;
        Vector3 tempPosition = PageStartPositions.PREVIOUS_POSITION;

        // Going backwards swaps the two sides, so the outgoing page heads right and a new page
        // starts left.
        if (direction == PageSequenceController.Directions.PREVIOUS)
        {
            toPosition = PageStartPositions.PREVIOUS_POSITION;
            tempPosition = PageStartPositions.NEXT_POSITION;
        }

        activePages[CURRENT].FadeOutAmbientTrack(pageAnimationSpeed, 0.0f);

        // A preloaded page is reused only when it is the target. For example, moving from 2 to 3
        // reuses a preloaded 3, while jumping to 5 destroys it and builds 5 fresh.
        if (activePages[NEXT] != null)
        {
            if (activePages[NEXT].pageID == selectedPageID)
            {
                activePages[CURRENT] = activePages[NEXT];
                activePages[CURRENT].gameObject.SetActive(true);
                usedPreloadedPage = true;
            }
            else
            {
                Destroy(activePages[NEXT].gameObject);
            }
        }

        if (!usedPreloadedPage)
        {
            activePages[CURRENT] = InstantiatePage(selectedPageID, toPosition);
            activePages[CURRENT].gameObject.SetActive(true);
            activePages[CURRENT].InitPanelGroups();
        }

        // The incoming page's type picks the case, and the outgoing page's type picks the
        // transition inside it.
        switch (activePages[CURRENT].pageType)
        {
            case PageType.PANEL:
                excessGarbage.Add(fromPosition);
                if (fromPosition.pageType == PageType.PANEL ||
                    fromPosition.pageType == PageType.ONE_EIGHTY)
                {
                    // Panel to panel: the old page slides out and the new one slides in. The
                    // outro's completion destroys the garbage, and the intro's completion starts
                    // PageLoadSequence.
                    OutroPage(fromPosition, tempPosition);
                    IntroPage(activePages[CURRENT], PageStartPositions.MAIN_POSITION);
                }
                else if (fromPosition.pageType == PageType.DIALOGUE)
                {
                    // Coming from a dialogue, the new page snaps to centre x and the dialogue's
                    // own outro starts the load sequence.
                    activePages[CURRENT].transform.localPosition = new Vector3(PageStartPositions.MAIN_POSITION.x,
                            activePages[CURRENT].transform.localPosition.y, activePages[CURRENT].transform.localPosition.z);
                    ComicPageDialogue page = fromPosition as ComicPageDialogue;
                    page.Outro(OnPageIntroComplete);
                }
                else if (fromPosition.pageType == PageType.MINI_GAME)
                {
                    PageSelectGUIManager.instance.ShowMenu(null);
                    IntroPage(activePages[CURRENT], PageStartPositions.MAIN_POSITION);
                    // The music bed restarts here because entering a mini-game stops it.
                    PlayMusicBedLayer();
                }
                PageSelectGUIManager.instance.CloseMenu(null);
                break;

            case PageType.DIALOGUE:
                excessGarbage.Add(fromPosition);
                // An incoming dialogue doesn't slide, so the outgoing page is cleaned up at once.
                fromPosition.Cleanup();
                ComicPageDialogue comicPageDialogue = activePages[CURRENT] as ComicPageDialogue;
                comicPageDialogue.transform.localPosition = new Vector3(PageStartPositions.MAIN_POSITION.x,
                        activePages[CURRENT].transform.localPosition.y, activePages[CURRENT].transform.localPosition.z);
                comicPageDialogue.Intro(OnPageIntroComplete);
                PageSelectGUIManager.instance.CloseMenu(null);
                break;

            case PageType.MINI_GAME:
                // The outgoing page stays as the mini-game's background instead of being queued as
                // garbage.
                minigameBackground = fromPosition;
                IntroMiniGameMenu(activePages[CURRENT], PageStartPositions.MAIN_POSITION);
                PageSelectGUIManager.instance.HideMenu(null);
                ElletecAudioController.StopLayer("MUSICBED");
                break;

            case PageType.ONE_EIGHTY:
                excessGarbage.Add(fromPosition);
                if (fromPosition.pageType == PageType.PANEL ||
                    fromPosition.pageType == PageType.ONE_EIGHTY)
                {
                    OutroPage(fromPosition, tempPosition);
                    IntroPage(activePages[CURRENT], PageStartPositions.MAIN_POSITION);
                }
                else if (fromPosition.pageType == PageType.DIALOGUE)
                {
                    activePages[CURRENT].transform.localPosition = new Vector3(PageStartPositions.MAIN_POSITION.x,
                            activePages[CURRENT].transform.localPosition.y, activePages[CURRENT].transform.localPosition.z);
                    ComicPageDialogue page = fromPosition as ComicPageDialogue;
                    page.Outro(OnPageIntroComplete);
                }
                else if (fromPosition.pageType == PageType.MINI_GAME)
                {
                    IntroPage(activePages[CURRENT], PageStartPositions.MAIN_POSITION);
                }
                PageSelectGUIManager.instance.CloseMenu(null);

                break;
        }

        // Clear out all queued-up agent actions
        AgentIntelManager.ClearActiveIntel();

        // isAnimating stays true until PageLoadSequence finishes loading the new page.
        isAnimating = true;
        // Set here because SelectedPage doesn't change currentPageID itself.
        currentPageID = selectedPageID;
        PersistentData.currentComicEpisodePage = currentPageID;

        PageSelectGUIManager.instance.PageUnlocked(currentPageID);

        // This removes the new character locator from the outgoing page.
        if (fromPosition.pageType == PageType.PANEL ||
                    fromPosition.pageType == PageType.ONE_EIGHTY)
        {
            StoryBubble tempBubble = fromPosition.gameObject.GetComponentInChildren<StoryBubble>();
            if (tempBubble != null)
                tempBubble.RemoveAnchors();
        }
    }

    ComicPage InstantiatePage(int pageNumber, Vector3 pagePosition)
    {
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        // The prefab is loaded by the entry's pageName and parented to the controller.
        ComicPage comicPage = ElletecHelper.InstantiatePrefabFromResources<ComicPage>(pageSequence.pageObjects[pageNumber].pageName, this.gameObject);
        // Any start other than centre is replaced by the camera frustum width, so new side pages
        // are placed on the right.
        if (pagePosition != PageStartPositions.MAIN_POSITION)
        {
            Camera mainCamera = ElletecHelper.FindCameraByName("Main Camera");
            pagePosition = new Vector3(ElletecHelper.GetFrustumWidth(mainCamera, comicPage.gameObject), comicPage.transform.localPosition.y, comicPage.transform.localPosition.z); 
        }
        // Names are one-based, so index 0 becomes "Comic Page 1".
        comicPage.name = "Comic Page " + (pageNumber + 1);
        comicPage.pageID = pageNumber;
        comicPage.transform.localPosition = new Vector3(pagePosition.x, comicPage.transform.localPosition.y, comicPage.transform.localPosition.z);
        comicPage.Init();
        // Pages stay inactive until a transition or StartInitialPage activates them.
        comicPage.gameObject.SetActive(false);
        return comicPage;
    }

    ComicPage IntroPage(ComicPage page, Vector3 toPosition)
    {
        isAnimating = true;

        if (!use3DTransition)
        {
            // Only x is tweened; y and z keep the page's current values.
            ElletecHelper.Tween<TweenPosition>(page.gameObject, page.transform.localPosition, new Vector3(toPosition.x, page.transform.localPosition.y, page.transform.localPosition.z), pageAnimationSpeed, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(OnPageIntroComplete));
        }
        else
        {
            ElletecHelper.Tween<TweenPosition>(page.gameObject, page.transform.localPosition, new Vector3(toPosition.x, page.transform.localPosition.y, page.transform.localPosition.z), pageAnimationSpeed, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(OnPageIntroComplete), pageAnimationSpeed);
            // In 3D mode the page also turns from 100° further around Y back to its current angle.
            ElletecHelper.Tween<TweenRotation>(page.gameObject, new Vector3(page.transform.localEulerAngles.x, page.transform.localEulerAngles.y + 100, page.transform.localEulerAngles.z), page.transform.localEulerAngles, pageAnimationSpeed, CustomAnimationCurves.Instance.easeInCurve, null, pageAnimationSpeed);
        }

        return page;
    }

    ComicPage OutroPage(ComicPage page, Vector3 toPosition)
    {
        Camera mainCamera = ElletecHelper.FindCameraByName("Main Camera");

        if (!use3DTransition)
        {
            // The toPosition argument is replaced: a slide moves the page one frustum width to the
            // left, and 3D mode pushes it 5000 back in z.
            toPosition = new Vector3(-ElletecHelper.GetFrustumWidth(mainCamera, page.gameObject), page.transform.localPosition.y, page.transform.localPosition.z);
        }
        else
        {
            toPosition = new Vector3(page.transform.localPosition.x, page.transform.localPosition.y, page.transform.localPosition.z + 5000);
        }

        ElletecHelper.Tween<TweenPosition>(page.gameObject, page.transform.localPosition, toPosition, pageAnimationSpeed, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(OnPageOutroComplete));

        if (use3DTransition)
        {
            ElletecHelper.Tween<TweenRotation>(page.gameObject, page.transform.localEulerAngles, new Vector3(-20, 40, 0), pageAnimationSpeed, null, null);
            // The fade lasts half the animation speed, 0.8 seconds with the default 1.6.
            ElletecHelper.FadeUIPanels(page.gameObject, 1, 0, pageAnimationSpeed - (pageAnimationSpeed / 2), null, null, pageAnimationSpeed / 2);
        }

        // Input is disabled at the start of the outro so the leaving page can't be used
        // mid-transition.
        page.DisableInteractions();

        return page;
    }

    private ComicPage IntroMiniGameMenu(ComicPage page, Vector3 toPosition)
    {
        isAnimating = true;
        // The mini-game screen is placed straight at centre and runs its own intro with the travel
        // direction.
        page.gameObject.transform.localPosition = PageStartPositions.MAIN_POSITION;
        ComicPageMiniGame miniGamePage = (ComicPageMiniGame)page;
        miniGamePage.IntroMiniGameScreen(new EventDelegate(OnPageIntroComplete), direction);

        minigameBackground.Cleanup();

        // Called directly because no slide runs here. It clears garbage queued earlier, but the
        // background is not in that list so it survives.
        OnPageOutroComplete();

        return page;
    }

    public void OutroMiniGameMenu()
    {
        isAnimating = true;

        ComicPage miniGame = activePages[CURRENT];

        if (minigameBackground != null)
            ElletecHelper.FadeUIPanels(minigameBackground.gameObject, 1, 0, 1, null, new EventDelegate(OnMiniGameIntroComplete));

        ElletecHelper.FadeUIPanels(miniGame.gameObject, 1, 0, 1);
    }

    void OnMiniGameIntroComplete()
    {
        Destroy(minigameBackground.gameObject);
    }

    public void SkipMinigame()
    {
        // The background is queued first so the outro's completion can destroy it after NextPage
        // has started the next page.
        excessGarbage.Add(minigameBackground);
        NextPage();
        OutroPage(minigameBackground, PageStartPositions.PREVIOUS_POSITION);
    }

    void OnPageIntroComplete()
    {
        // Run as a coroutine so preloading waits until the end of the frame.
        StartCoroutine("PageLoadSequence");
    }

    IEnumerator PageLoadSequence()
    {
        yield return new WaitForEndOfFrame();

        int nextPageID = currentPageID + 1;

        // No next page is preloaded behind a mini-game, and none is preloaded past the last page.
        if (activePages[CURRENT].pageType != PageType.MINI_GAME)
        {
            if (nextPageID >= 0 && nextPageID < pageSequence.pageObjects.Count)
            {
                activePages[NEXT] = InstantiatePage(nextPageID, PageStartPositions.NEXT_POSITION);
            }
            else
            {
                activePages[NEXT] = null;
            }
        }
        else
        {
            activePages[NEXT] = null;
        }

        // The current page's next panel group loads only after the preload decision.
        activePages[CURRENT].LoadNextPanelGroup();

        isAnimating = false;

        InitializeAndCleanupPage();
    }

    void OnPageOutroComplete()
    {
        DestroyExcessGarbage();
    }

    /// <summary>
    /// Clears out the page the sequence moved away from, prepares the neighbouring pages, and
    /// starts the current page with NextPage as its completion callback.
    /// </summary>
    void InitializeAndCleanupPage()
    {
        // While a mini-game is current, queued garbage is left for a later outro or skip.
        if (activePages[CURRENT].pageType != PageType.MINI_GAME)
            DestroyExcessGarbage();

        if (direction == Directions.NEXT)
        {
            // Unity's implicit bool check is false both for null and for destroyed pages.
            if (activePages[PREVIOUS])
            {
                Debug.Log("InitializeAndCleanupPage: " + direction + " - " + activePages[PREVIOUS]);
                activePages[PREVIOUS].Cleanup();
                if (activePages[CURRENT].pageType != PageType.MINI_GAME)
                    activePages[PREVIOUS].gameObject.SetActive(false);
            }
        }
        else if (direction == Directions.PREVIOUS && activePages[NEXT])
        {
            Debug.Log("InitializeAndCleanupPage: " + direction + " - " + activePages[NEXT]);
            activePages[NEXT].Cleanup();
            if (activePages[CURRENT].pageType != PageType.MINI_GAME)
                activePages[NEXT].gameObject.SetActive(false);
        }

        if (activePages[NEXT] != null)
        {
            activePages[NEXT].InitPanelGroups();
        }
        if (activePages[PREVIOUS] != null)
        {
            activePages[PREVIOUS].InitPanelGroups();
        }

        activePages[CURRENT].StartPage(() => NextPage());
    }

    void DestroyExcessGarbage()
    {
        for (int x = 0; x < excessGarbage.Count; x++)
        {
            // Mini-game pages get Cleanup before destruction; other pages were already handled by
            // their transitions.
            if (excessGarbage[x].pageType == PageType.MINI_GAME)
                excessGarbage[x].Cleanup();

            Destroy(excessGarbage[x].gameObject);
        }
        // A new list replaces the old one, so pages destroyed above are no longer referenced.
        excessGarbage = new List<ComicPage>();
        Resources.UnloadUnusedAssets();
    }

    private void PlayMusicBedLayer()
    {
        // An empty path skips the music bed.
        if(MusicBedPath.Length > 0)
        {
            ElletecAudioController.CreateSound("MusicBed", "MUSICBED", MusicBedPath, null, null, true, 1f, true, null);
        }            
    }
}
