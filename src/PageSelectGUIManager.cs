/*
 * Runs a slide-in page-select menu: a row of comic page thumbnails that can be dragged sideways,
 * with each page's unlock state saved to XML. Initialize builds the thumbnails from firstThumbnail
 * and lays them out 225 units apart from near the left screen edge. It also works out world-space
 * swipe limits, loads the unlock data and parks the menu offscreen. Drags move
 * thumbNailGroupSlider, with extra resistance past either end and a snap-back on release. Taps
 * raycast to a thumbnail; if its page is unlocked, the page is selected and OnItemSelected is
 * raised.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PageSelectGUIManager : SlideInMenuBaseClass
{
    /// <summary>
    /// Raised only after a tap on an unlocked thumbnail has passed its page to
    /// PageSequenceController.SelectedPage.
    /// </summary>
    public static event System.Action OnItemSelected;

    #region Variables
    internal const string XML_SAVE_NAME = "PagesUnlocked.xml";
    /// <summary>
    /// In the editor, saves go to a relative "PersistentData" folder; on a device they go to
    /// Application.persistentDataPath.
    /// </summary>
    private static string XML_SAVE_PATH
    {
        get
        {
            return Application.isEditor ? "PersistentData" : Application.persistentDataPath;
        }
    }
    private PageSelectThumbnailPanelManager thumbnailPanelManager;
    public GameObject thumbNailPanel;

    /// <summary>
    /// Per-episode unlock flags, filled by LoadUnlockedLockedData during Initialize; PageUnlocked
    /// and UpdateGUI need it to be set.
    /// </summary>
    private CollectedEpisodePages _collectedEpisodePages;

    public GameObject thumbNailGroupSlider;
    public GameObject firstThumbnail;
    /// <summary>
    /// World-space x bounds set in Initialize; only the x component is ever read.
    /// </summary>
    private Vector2 swipeRightLimit;
    private Vector2 swipeLeftLimit;

    /// <summary>
    /// True only while a drag that began on a collider with this object's own tag is in progress;
    /// EndInputCleanup clears it.
    /// </summary>
    private bool pageSelectDrag;

    public Transform rightAlignGameObject;
    public Transform leftAlignGameOjbect;

    public string gameTitleAudio;

    /// <summary>
    /// Divisor for each drag delta; it rises once the row is past either end to resist further
    /// dragging, and resets to 1 on release.
    /// </summary>
    private float sliderDampening = 1.0f;
    /// <summary>
    /// Caps rightward drag deltas at 100 per event; leftward deltas are not clamped.
    /// </summary>
    Vector2 maxSliderAmount = new Vector2(100, 0);

    /// <summary>
    /// While true, OpenMenu returns at once; TempDisable sets it for one second.
    /// </summary>
    private bool _tempDelay;

    public ComicPause comicPause;
    public ComicPauseScreen comicPauseScreen;


    //used to slow down the drag amount when the pageselect menu is dragging across the screen
    private float dragLimiter = .5f;

    /// <summary>
    /// Set in Awake so it exists before any Start runs; static UnlockAllPages relies on it.
    /// </summary>
    public static PageSelectGUIManager instance;
    #endregion





    #region main

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {

        Initialize();

        // Screen.width / Screen.dpi is the screen width in inches. For example, 1080 px at 400 dpi
        // gives 2.7 in, under 7, so small screens drag at full rate while larger ones keep the
        // half rate.
        if(Screen.width / Screen.dpi < 7.0f)
        {
            dragLimiter = 1.0f;
        }


    }

    void OnDestroy()
    {
        instance = null;
        AgentIntelManager.OnIntelFound -= thumbnailPanelManager.ClueFound;
        UnregisterButtonCallbacks();
        comicPause = null;
        comicPauseScreen = null;
        PersistentData.Instance.CleanUpMemory();
    }

    #region NGUI EventCallbacks
    public override void TurnOffMenuResetValues()
    {
        //handle ending touch input type stuffs
        base.TurnOffMenuResetValues();
        // Thumbnails stop taking taps while the menu is off, and any drag in progress is ended
        // with a snap-back.
        TurnOffThumbnailColliders();
        EndInputCleanup();
    }

    public override void TurnOnMenuInitValues()
    {
        base.TurnOnMenuInitValues();
        TurnOnThumbnailColliders();
        // Each time the menu turns on, the row starts scrolled back to its first thumbnail.
        thumbNailGroupSlider.transform.localPosition = Vector3.zero;
    }
    #endregion

    public void TempDisable()
    {
        _tempDelay = true;
        StartCoroutine(Coroutine_TempDisable());
    }

    private IEnumerator Coroutine_TempDisable()
    {
        yield return new WaitForSeconds(1.0f);
        _tempDelay = false;
    }

    private void DetectInputPosition(Vector2 position)
    {
        Ray ray = PersistentData.Instance.guiCamera.ScreenPointToRay(position);

        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, Mathf.Infinity, targetLayer.value))
        {
            if (hit.collider.tag == "Thumbnail")
            {
                // The thumbnail's PageID doubles as its index in thumbNailArray inside
                // PressedThumbnail.
                PressedThumbnail(hit.collider.GetComponent<PageSelectThumbnail>().PageID);
            }
        }
    }

    private void CheckDragArea(Vector2 position)
    {
        Ray ray = PersistentData.Instance.guiCamera.ScreenPointToRay(position);

        RaycastHit hit;

        // The menu's own collider is enabled only at drag start in OnDrag, so only a drag that
        // starts on it sets pageSelectDrag.
        if(Physics.Raycast(ray, out hit, Mathf.Infinity, targetLayer.value) && hit.collider.tag == this.tag)
        {
            pageSelectDrag = true;
        }
    }

    private void EndInputCleanup()
    {
        CheckMaxSliderLimits();
        sliderDampening = 1.0f;
        pageSelectDrag = false;

        // The menu collider stays enabled only for the length of a drag.
        collider.enabled = false;
    }

    private bool CheckOutOfBounds()
    {
        // True when the first thumbnail sits right of the left limit or the last sits left of the
        // right limit.
        if (thumbnailPanelManager.thumbNailArray[0].transform.position.x > swipeLeftLimit.x || thumbnailPanelManager.thumbNailArray[thumbnailPanelManager.thumbNailArray.Length - 1].transform.position.x < swipeRightLimit.x)
        {
            return true;
        }

        return false;
    }

    private void CheckMaxSliderLimits()
    {
        // Overshoot at the left end tweens the slider back to zero over 0.15 s, the position where
        // the first thumbnail lines up with the left align object.
        if (thumbnailPanelManager.thumbNailArray[0].transform.position.x > swipeLeftLimit.x)
        {

            TweenPosition.Begin(thumbNailGroupSlider, 0.15f, Vector3.zero);

        }
        if (thumbnailPanelManager.thumbNailArray[thumbnailPanelManager.thumbNailArray.Length - 1].transform.position.x < swipeRightLimit.x)
        {

            // Overshoot at the right end is corrected frame by frame in BounceBack.
            StartCoroutine("BounceBack");
        }


    }

    private void TurnOffThumbnailColliders()
    {
        for (int i = 0; i < thumbnailPanelManager.thumbNailArray.Length; i++)
        {
            thumbnailPanelManager.thumbNailArray[i].collider.enabled = false;
        }
    }

    private void TurnOnThumbnailColliders()
    {
        for (int i = 0; i < thumbnailPanelManager.thumbNailArray.Length; i++)
        {
            thumbnailPanelManager.thumbNailArray[i].collider.enabled = true;
        }
    }
    private IEnumerator BounceBack()
    {
        // Mathf.Lerp clamps t = 50 to 1, so each frame simply adds 25 local units to the slider x
        // until the last thumbnail reaches swipeRightLimit.
        while (thumbnailPanelManager.thumbNailArray[thumbnailPanelManager.thumbNailArray.Length - 1].transform.position.x < swipeRightLimit.x)
        {
            yield return null;
            thumbNailGroupSlider.transform.localPosition =
            new Vector3(Mathf.Lerp(thumbNailGroupSlider.transform.localPosition.x, (thumbNailGroupSlider.transform.localPosition.x + 25f), 50f), thumbNailGroupSlider.transform.localPosition.y);

        }
    }

    private void PressedThumbnail(int _pageID)
    {
        // Taps on locked pages are ignored.
        if (thumbnailPanelManager.thumbNailArray[_pageID].Unlocked)
        {
            PageSequenceController.Instance.SelectedPage(_pageID);
            if (OnItemSelected != null) OnItemSelected();
        }
    }


    #endregion




    #region CALLBACK REGISTRATION

    protected override void Initialize()
    {
        thumbnailPanelManager = new PageSelectThumbnailPanelManager(firstThumbnail);
        float firstThumbnailYPosition = thumbnailPanelManager.thumbNailArray[0].transform.localPosition.y;
        float thumbnailZDepth = thumbnailPanelManager.thumbNailArray[0].transform.localPosition.z;


        // Bottom-right screen corner at the thumbnails' depth, moved 337.5 local units left; the
        // last thumbnail may not scroll left of this point.
        var worldPosition = PersistentData.Instance.guiCamera.ScreenToWorldPoint(new Vector3(PersistentData.Instance.guiCamera.pixelWidth, 0.0f, thumbnailZDepth));
        rightAlignGameObject.position = worldPosition;
        rightAlignGameObject.localPosition = new Vector2(rightAlignGameObject.localPosition.x - 337.5f, 0.0f);
        swipeRightLimit = new Vector2(rightAlignGameObject.position.x, 0);

        // Bottom-left corner moved 112.5 local units right becomes the first thumbnail's resting
        // spot and the left swipe limit.
        var worldPosition2 = PersistentData.Instance.guiCamera.ScreenToWorldPoint(new Vector3(0.0f, 0.0f,thumbnailZDepth));
        leftAlignGameOjbect.position = worldPosition2;
        leftAlignGameOjbect.localPosition = new Vector2(leftAlignGameOjbect.localPosition.x + 112.5f, firstThumbnailYPosition);
        swipeLeftLimit = new Vector2(leftAlignGameOjbect.position.x, 0);

        
        //the swipe limitations are based off of the widgets
        thumbnailPanelManager.thumbNailArray[0].transform.localPosition = leftAlignGameOjbect.localPosition;

        // Each thumbnail goes 225 units right of the one before, so with the first at x = L the
        // third sits at L + 450.
        for (int i = 1; i < thumbnailPanelManager.thumbNailArray.Length; i++)
        {
            thumbnailPanelManager.thumbNailArray[i].transform.localPosition = new Vector3(thumbnailPanelManager.thumbNailArray[i - 1].transform.localPosition.x + 225, firstThumbnailYPosition, thumbnailZDepth);
        }



        // Moves the align object back to the bare screen edge, so startDisplacement below reads
        // the edge x without the 112.5 offset.
        leftAlignGameOjbect.position = worldPosition2;

        slideOutDirection = SlideOutDirection.Left;

        //turn off collider for close button and the back menu
        collider.enabled = false;
        TurnOffThumbnailColliders();
        closeAreaButton.collider.enabled = false;
        // Paired with the removal in OnDestroy, which uses the same thumbnailPanelManager
        // instance.
        AgentIntelManager.OnIntelFound += thumbnailPanelManager.ClueFound;


        // Must follow building the thumbnails, because loading can call UpdateGUI, which activates
        // thumbnails for unlocked pages.
        LoadUnlockedLockedData();

        startDisplacement = leftAlignGameOjbect.localPosition.x;

        //the offscreen adjustments are dynamic based off of the width of the panels used in the prefab
        buttonOffscreenPosition = new Vector3(-NGUIMath.CalculateRelativeWidgetBounds(expandButton.transform).size.x, leftPanel.transform.localPosition.y, leftPanel.transform.localPosition.z);
        menuOnScreenPosition = new Vector3(startDisplacement, leftPanel.transform.localPosition.y, leftPanel.transform.localPosition.z);
        menuOffScreenPosition = new Vector3(startDisplacement + buttonOffscreenPosition.x, menuOnScreenPosition.y, menuOnScreenPosition.z);
        RegisterButtonCallbacks();

        SetupMenuOffscreen();
    }

    #region GESTURE_CALLBACK_METHODS
    /// <summary>
    /// Drags are ignored unless the menu is open; the Started phase turns on the menu collider and
    /// checks whether the drag began on it.
    /// </summary>
    private void OnDrag(DragGesture gesture)
    {
        if(!menuOpen)
        {
            return;
        }
      

        var phase = gesture.Phase;
        var posX = gesture.DeltaMove;

        if (phase == ContinuousGesturePhase.Started)
        {
            collider.enabled = true;

            CheckDragArea(gesture.Position);
        }

        if (pageSelectDrag)
        {

            if (posX.x > maxSliderAmount.x)
            {
                posX = maxSliderAmount;
            }





            // The slider moves by delta × dragLimiter / sliderDampening; for example, a delta of
            // 40 with limiter 0.5 and dampening 1 moves it 20.
            thumbNailGroupSlider.transform.localPosition = new Vector2(thumbNailGroupSlider.transform.localPosition.x + (posX.x * dragLimiter) / sliderDampening, 0);

            if (thumbNailGroupSlider.transform.localPosition.x > 0)
            {
                // Past the left end, the divisor is half the overshoot; at x = 60, later deltas
                // are divided by 30.
                sliderDampening = thumbNailGroupSlider.transform.localPosition.x / 2;
            }

            //outofbounds check
            else if (thumbnailPanelManager.thumbNailArray[thumbnailPanelManager.thumbNailArray.Length - 1].transform.position.x < swipeRightLimit.x)
            {

                // Past the right end, the divisor is five times the world distance of the last
                // thumbnail from the limit, floored at 1.
                sliderDampening = Vector2.Distance(thumbnailPanelManager.thumbNailArray[thumbnailPanelManager.thumbNailArray.Length - 1].transform.position, swipeRightLimit) * 5;

                if (sliderDampening < 1.0f)
                {
                    sliderDampening = 1.0f;
                }


            }

            else
            {
                sliderDampening = 1.0f;
            }

        }

        if (phase == ContinuousGesturePhase.Ended)
        {
            EndInputCleanup();
        }

    } //drag method

    private void OnTap(TapGesture gesture)
    {
        // Taps do nothing while a page is animating or the menu is closed.
        if (!PageSequenceController.Instance.isAnimating && menuOpen)
        {
            DetectInputPosition(gesture.Position);
        }
    }
    #endregion
    #endregion


    #region PageSelect Logic

    /// <summary>
    /// Saves to disk only when the page was not already unlocked; the thumbnails refresh either
    /// way. GetPage returns false for an index past the saved list, so such a page is unlocked and
    /// the list is padded.
    /// </summary>
    public void PageUnlocked(int _pageNumber)
    {
        if (!_collectedEpisodePages.GetPage(PageSequenceController.Instance.pageSequence.comicEpisodeID, _pageNumber))
        {
            _collectedEpisodePages.UnlockPage(PageSequenceController.Instance.pageSequence.comicEpisodeID, _pageNumber);

            ElletecXMLSerializer.SerializeToXML<CollectedEpisodePages>(XML_SAVE_PATH, XML_SAVE_NAME, _collectedEpisodePages, true);
        }


        UpdateGUI();
    }

    private void UpdateGUI()
    {
        // If the current episode has no saved entry, it is added with all pages locked and page 0
        // is unlocked, which calls UpdateGUI again now that the episode exists.
        List<bool> tempCheckList = _collectedEpisodePages.GetEpisode(PageSequenceController.Instance.pageSequence.comicEpisodeID);
        if (tempCheckList == null)
        {
            _collectedEpisodePages.AddNewEpisode(PageSequenceController.Instance.pageSequence.comicEpisodeID, PageSequenceController.Instance.pageSequence.pageObjects.Count);
            PageUnlocked(0);
        }
        else
            for (int i = 0; i < tempCheckList.Count; i++)
            {
                // Only activates thumbnails; nothing here deactivates a thumbnail whose page is
                // locked.
                if (tempCheckList[i])
                    thumbnailPanelManager.ActivateThumbnail(i);
            }
    }

    private void GetUnlockedEpisodePages()
    {
        _collectedEpisodePages = ElletecXMLSerializer.DeserializeFromXML<CollectedEpisodePages>(XML_SAVE_PATH, XML_SAVE_NAME);

    }

    /// <summary>
    /// Every page that was not yet unlocked causes its own XML write.
    /// </summary>
    public static void UnlockAllPages()
    {
        for (int i = 0; i < PageSequenceController.Instance.pageSequence.pageObjects.Count; i++)
        {
            instance.PageUnlocked(i);
        }
    }
    public void LoadUnlockedLockedData()
    {
        GetUnlockedEpisodePages();
        // A null result starts fresh data with this episode and page 0 unlocked and saved.
        if (_collectedEpisodePages == null)
        {
            _collectedEpisodePages = new CollectedEpisodePages();
            _collectedEpisodePages.AddNewEpisode(PageSequenceController.Instance.pageSequence.comicEpisodeID, PageSequenceController.Instance.pageSequence.pageObjects.Count);
            PageUnlocked(0);
        }
        else
        {
            UpdateGUI();
        }



    }
    #endregion


    #region NGUI BUTTON CALLBACKS



    protected override void RegisterButtonCallbacks()
    {
        base.RegisterButtonCallbacks();
    }

    protected override void UnregisterButtonCallbacks()
    {
        base.UnregisterButtonCallbacks();
    }



    /// <summary>
    /// Toggles the menu: it turns off if active, otherwise turns on with MenuActivated as its
    /// callback.
    /// </summary>
    protected override void ExpandCloseButtonHit()
    {

        if (menuActive)
        {
            TurnOffMenu();
        }

        else
        {
            TurnOnMenu(new EventDelegate(MenuActivated));
        }
        
    }

    //open this menu
    public override void OpenMenu(EventDelegate onCompleteCallback = null)
    {

        // Opening is blocked during the one-second window set by TempDisable.
        if (_tempDelay)
        {
            return;
        }


        // The callback passed in is not used; MenuActivated is always sent to the base class.
        base.OpenMenu(new EventDelegate(MenuActivated));
        ComicPause.Pause();


        if (dimBackgroundObject != null)
        {
            ElletecHelper.Tween<TweenAlpha>(dimBackgroundObject, 0.0f, 0.7f, 0.50f);
        }

        thumbNailGroupSlider.transform.localPosition = Vector3.zero;
    }

    //close this menu
    public override void CloseMenu(EventDelegate onCompleteCallback = null)
    {
        base.CloseMenu(onCompleteCallback);
        // Closing, hiding and turning the menu off each also remove the comic pause screen's
        // panels.
        comicPauseScreen.RemovePanels();
    }

    public override void HideMenu(EventDelegate onCompleteCallback = null)
    {
        base.HideMenu(onCompleteCallback);
        comicPauseScreen.RemovePanels();
    }

    public override void TurnOffMenu(EventDelegate onCompleteCallback = null)
    {
        base.TurnOffMenu(onCompleteCallback);
        
        comicPauseScreen.RemovePanels();
    }



    protected override void OnCloseMenuComplete()
    {
        base.OnCloseMenuComplete();
    }


    #endregion


    private void MenuActivated()
    {
    }

    /// <summary>
    /// Maps episode IDs to page flags as a list of key/value nodes; lookups are linear and the
    /// first matching key wins.
    /// </summary>
    public class CollectedEpisodePages
    {
        public List<CollectedPagesNode> episodeNodes = new List<CollectedPagesNode>();

        public bool CheckEpisodeInCollected(int _episodeID)
        {
            foreach (CollectedPagesNode pagesNode in episodeNodes)
            {
                if (pagesNode.key == _episodeID)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Replaces the page list of an existing episode only; an unknown key is ignored.
        /// </summary>
        public void Add(int _key, List<bool> _value)
        {
            foreach (CollectedPagesNode pagesNode in episodeNodes)
            {
                if (pagesNode.key == _key)
                {
                    pagesNode.value = _value;
                    return;
                }
            }
        }

        public void AddNewEpisode(int _episodeID, int _numberOfPages)
        {
            CollectedPagesNode newEpisode = new CollectedPagesNode(_episodeID, _numberOfPages);
            episodeNodes.Add(newEpisode);
        }

        public List<bool> GetEpisode(int _episodeID)
        {
            foreach (CollectedPagesNode pagesNode in episodeNodes)
            {
                if (pagesNode.key == _episodeID)
                {
                    return pagesNode.value;
                }
            }
            return null;
        }

        public bool GetPage(int _episodeID, int _pageID)
        {

            // Logs and returns false when the page index is beyond the saved list; GetEpisode
            // returns null for an unknown episode, so that case throws.
            if (GetEpisode(_episodeID).Count <= _pageID)
            {
                Debug.LogError("About to get index out of range error. Be sure to erase UnlockedPages.xml before adding more pages to episode");
                return false;
            }

            return GetEpisode(_episodeID)[_pageID];
        }

        public void UnlockPage(int _episodeID, int _pageID)
        {
            // Assumes the episode exists; a saved list too short for _pageID is padded with locked pages.
            List<bool> pages = GetEpisode(_episodeID);
            // Pads with locked pages so the index exists; GetEpisode must find the episode, or
            // this throws.
            while (pages.Count <= _pageID)
            {
                pages.Add(false);
            }
            pages[_pageID] = true;
        }



    }
    public class CollectedPagesNode
    {
        public int key;
        public List<bool> value;

        /// <summary>
        /// The public parameterless constructor lets XmlSerializer create nodes when loading.
        /// </summary>
        public CollectedPagesNode()
        {

        }
        public CollectedPagesNode(int _key)
        {
            key = _key;
            value = new List<bool>();
        }
        public CollectedPagesNode(int _key, List<bool> _value)
        {
            key = _key;
            value = _value;
        }

        /// <summary>
        /// All of the episode's pages start locked.
        /// </summary>
        public CollectedPagesNode(int _key, int _numberOfPages)
        {
            key = _key;
            value = new List<bool>();
            for (int i = 0; i < _numberOfPages; i++)
            {
                value.Add(false);
            }
        }
        List<bool> GetValue()
        {
            return value;
        }
    }
}
