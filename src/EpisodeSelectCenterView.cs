/*
 * Runs a five-episode carousel of background textures for the episode select screen, keeping only
 * three loaded at once: the centred current episode and its wrap-around neighbours. Init picks the
 * starting episode from the saved last-played episode, loads the three pages, sets their draw
 * depths and shows the matching digital panel. AdvanceToNextPage and AdvanceToPreviousPage tween
 * the pages one slot over, destroy the one leaving, shift the three shared indexes with
 * wrap-around, load the newly exposed neighbour and swap the digital panel. Swipes reach those
 * methods through EpisodeSelectScreenManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class EpisodeSelectCenterView : CenterSreenBaseClass
{
    /// <summary>
    /// Draw depths, higher on top: the centre page (3) covers both neighbours while they slide past
    /// it; NEW_DEPTH is given on load and replaced by AdjustEpisodeDepths straight after.
    /// </summary>
    private const int PREVIOUS_DEPTH = 0;
    private const int CURRENT_DEPTH = 3;
    private const int NEXT_DEPTH = 1;
    private const int NEW_DEPTH = 2;

    private const float slideSpeed = 0.6f;
    /// <summary>
    /// Gap between slots in local units: previous at -1024, current at 0, next at +1024, all at the
    /// same y offset.
    /// </summary>
    private const float episodeImageDisplacment = 1024f;
    private const float episodeImageYDisplacement = -5.2f;
    private const int numberOfEpisodes = 5;

    public GameObject episodesContainer;
    public GameObject digitalPanelContainer;

    /// <summary>
    /// Suffixed with the one-based episode number, so zero-based index 2 loads DigitalPanel_EP_3.
    /// </summary>
    private const string digitalPanelResourcePath =
        "General/Prefabs/General/GUI/Episode Select Prefabs/DigitalPanels/DigitalPanel_EP_";

    private Vector2 previousEpisodePosition = new Vector2(-episodeImageDisplacment, episodeImageYDisplacement);

    private Vector2 currentEpisodePosition = new Vector2(0, episodeImageYDisplacement);

    private Vector2 nextEpisodePosition = new Vector2(episodeImageDisplacment, episodeImageYDisplacement);

    /// <summary>
    /// One EpisodePreview per episode, indexed by zero-based episode id; entries persist and only
    /// their episodePrefab is created and destroyed.
    /// </summary>
    private List<EpisodePreview> episodesList = new List<EpisodePreview>();
    /// <summary>
    /// Kept as three consecutive episodes modulo five; the initial 4 and 1 fit current 0 and are
    /// overwritten by SetEpisodeIndexs in Init.
    /// </summary>
    private int CURRENT_EPISODE_ID_INDEX;
    private int PREVIOUS_EPISODE_ID_INDEX = 4;
    private int NEXT_EPISODE_ID_INDEX = 1;
    private UIPanel oldDigitalPanel;
    private UIPanel newDigitalPanel;

    /// <summary>
    /// Loads and releases the texture for one episode; the descriptor lasts for the whole screen,
    /// the texture only while the episode fills one of the three slots.
    /// </summary>
    public class EpisodePreview
    {
        public UITexture episodePrefab;
        public int episodeID;
        private GameObject prefabContainer;

        private string resourcePath = "General/Prefabs/General/GUI/Episode Select Prefabs/Episodes/EpisodeSelectBG_";

        public EpisodePreview() { }

        public EpisodePreview(int _episodeID, GameObject _parentPrefabContainer)
        {
            episodeID = _episodeID;
            // Episode id 0 loads EpisodeSelectBG_1.
            resourcePath = resourcePath + (_episodeID + 1);
            prefabContainer = _parentPrefabContainer;
        }

        public void InstantiateEpisodePrefab()
        {
            // The x is left as loaded; callers set it afterwards.
            episodePrefab = ElletecHelper.InstantiatePrefabFromResources<UITexture>
                (resourcePath, prefabContainer);
            episodePrefab.transform.localPosition = new Vector2(episodePrefab.transform.localPosition.x,
                episodeImageYDisplacement);
        }

        /// <summary>
        /// Used as a tween-finished callback once a page has slid off-screen; clearing the
        /// reference marks the slot unloaded, and unused assets are released so off-screen textures
        /// leave memory.
        /// </summary>
        public void DestroyEpisodePrefab()
        {
            GameObject.Destroy(episodePrefab.gameObject);
            episodePrefab = null;
            Resources.UnloadUnusedAssets();
        }

        public void SetEpisodeDepth(int depth)
        {
            episodePrefab.depth = depth;
        }
    }

    /// <summary>
    /// Moves one episode forward and returns the new zero-based current index. The first three
    /// tweens use the old indexes, and each callback is bound to its own EpisodePreview, so the
    /// index shift afterwards doesn't redirect them. The page destroyed (current - 1) and the page
    /// loaded (current + 2) differ: from current 0 it destroys 4 and loads 2.
    /// </summary>
    public int AdvanceToNextPage()
    {
        // The old previous page moves a further 1024 left and is destroyed when the tween ends.
        ElletecHelper.Tween<TweenPosition>
            (episodesList[PREVIOUS_EPISODE_ID_INDEX].episodePrefab.gameObject,
                episodesList[PREVIOUS_EPISODE_ID_INDEX].episodePrefab.transform.localPosition,
                new Vector2(
                    episodesList[PREVIOUS_EPISODE_ID_INDEX].episodePrefab.transform.localPosition.x -
                    episodeImageDisplacment, episodeImageYDisplacement),
                slideSpeed,
                CustomAnimationCurves.Instance.easeInCurve,
                new EventDelegate(episodesList[PREVIOUS_EPISODE_ID_INDEX].DestroyEpisodePrefab),
                0f);

        ElletecHelper.Tween<TweenPosition>
            (episodesList[NEXT_EPISODE_ID_INDEX].episodePrefab.gameObject,
                episodesList[NEXT_EPISODE_ID_INDEX].episodePrefab.transform.localPosition,
                currentEpisodePosition,
                slideSpeed,
                CustomAnimationCurves.Instance.easeInCurve);

        // Only this tween carries the page-complete callback; all slides share slideSpeed and
        // curve, so it ends with the others.
        ElletecHelper.Tween<TweenPosition>
            (episodesList[CURRENT_EPISODE_ID_INDEX].episodePrefab.gameObject,
                episodesList[CURRENT_EPISODE_ID_INDEX].episodePrefab.transform.localPosition,
                previousEpisodePosition,
                slideSpeed,
                CustomAnimationCurves.Instance.easeInCurve,
                new EventDelegate(OnAdvanceToPageComplete));

        // Must precede InstantiateNextPage, which loads whatever NEXT_EPISODE_ID_INDEX then names.
        IncreaseIndexes();

        // Placed 1024 beyond the new current page's x as read now, while that page is only
        // starting its slide, then tweened into the next slot.
        InstantiateNextPage();
        AdjustEpisodeDepths();

        ElletecHelper.Tween<TweenPosition>
            (episodesList[NEXT_EPISODE_ID_INDEX].episodePrefab.gameObject,
                episodesList[NEXT_EPISODE_ID_INDEX].episodePrefab.transform.localPosition,
                nextEpisodePosition,
                slideSpeed,
                CustomAnimationCurves.Instance.easeInCurve);

        ChangeDigitalPanels();

        return CURRENT_EPISODE_ID_INDEX;
    }

    /// <summary>
    /// Mirror of AdvanceToNextPage: the old next page slides right and is destroyed, the old
    /// previous takes the centre, and the episode two before the old current is loaded on the left.
    /// From current 0 it destroys 1 and loads 3.
    /// </summary>
    public int AdvanceToPreviousPage()
    {
        ElletecHelper.Tween<TweenPosition>
            (episodesList[PREVIOUS_EPISODE_ID_INDEX].episodePrefab.gameObject,
                episodesList[PREVIOUS_EPISODE_ID_INDEX].episodePrefab.transform.localPosition,
                currentEpisodePosition,
                slideSpeed,
                CustomAnimationCurves.Instance.easeInCurve);

        ElletecHelper.Tween<TweenPosition>
            (episodesList[NEXT_EPISODE_ID_INDEX].episodePrefab.gameObject,
                episodesList[NEXT_EPISODE_ID_INDEX].episodePrefab.transform.localPosition,
                new Vector2(
                    episodesList[NEXT_EPISODE_ID_INDEX].episodePrefab.transform.localPosition.x +
                    episodeImageDisplacment, episodeImageYDisplacement),
                slideSpeed,
                CustomAnimationCurves.Instance.easeInCurve,
                new EventDelegate(episodesList[NEXT_EPISODE_ID_INDEX].DestroyEpisodePrefab),
                0f);

        ElletecHelper.Tween<TweenPosition>
            (episodesList[CURRENT_EPISODE_ID_INDEX].episodePrefab.gameObject,
                episodesList[CURRENT_EPISODE_ID_INDEX].episodePrefab.transform.localPosition,
                nextEpisodePosition,
                slideSpeed,
                CustomAnimationCurves.Instance.easeInCurve,
                new EventDelegate(OnAdvanceToPageComplete));

        // Must precede InstantiatePreviousPage so the right episode is loaded.
        DescreaseIndexes();

        InstantiatePreviousPage();
        AdjustEpisodeDepths();

        ElletecHelper.Tween<TweenPosition>
            (episodesList[PREVIOUS_EPISODE_ID_INDEX].episodePrefab.gameObject,
                episodesList[PREVIOUS_EPISODE_ID_INDEX].episodePrefab.transform.localPosition,
                previousEpisodePosition,
                slideSpeed,
                CustomAnimationCurves.Instance.easeInCurve);

        ChangeDigitalPanels();

        return CURRENT_EPISODE_ID_INDEX;
    }
    /// <summary>
    /// Must run before either advance method. The current page is loaded first because the
    /// neighbours are positioned from its x.
    /// </summary>
    public void Init()
    {
        SetEpisodeIndexs();

        for (int i = 0; i < numberOfEpisodes; i++)
        {
            EpisodePreview _currentEpisode = new EpisodePreview(i, episodesContainer);
            episodesList.Add(_currentEpisode);
        }

        episodesList[CURRENT_EPISODE_ID_INDEX].InstantiateEpisodePrefab();

        InstantiateNextPage();
        InstantiatePreviousPage();

        AdjustEpisodeDepths();

        // The first panel is created directly, as there is no earlier panel to end.
        newDigitalPanel = ElletecHelper.InstantiatePrefabFromResources<UIPanel>
            (digitalPanelResourcePath + (CURRENT_EPISODE_ID_INDEX + 1), digitalPanelContainer);

        newDigitalPanel.GetComponent<EpisodeSelectDigitalPanel>().BeginPanel(slideSpeed);
    }

    /// <summary>
    /// A saved value of 0 counts as episode one; otherwise it is read as one-based, so 3 gives
    /// current 2, next 3, previous 1. Neighbours wrap: 5 gives current 4, next 0, previous 3.
    /// </summary>
    private void SetEpisodeIndexs()
    {
        if (GameDataManager.Instance.lastEpisodePlayed == 0)
        {
            CURRENT_EPISODE_ID_INDEX = 0;
        }
        else
        {
            CURRENT_EPISODE_ID_INDEX = GameDataManager.Instance.lastEpisodePlayed - 1;
        }

        NEXT_EPISODE_ID_INDEX = CURRENT_EPISODE_ID_INDEX + 1;
        PREVIOUS_EPISODE_ID_INDEX = CURRENT_EPISODE_ID_INDEX - 1;

        if (NEXT_EPISODE_ID_INDEX > numberOfEpisodes - 1)
        {
            NEXT_EPISODE_ID_INDEX = 0;
        }

        if (PREVIOUS_EPISODE_ID_INDEX < 0)
        {
            PREVIOUS_EPISODE_ID_INDEX = numberOfEpisodes - 1;
        }
    }

    /// <summary>
    /// Runs when the centre page's slide ends.
    /// </summary>
    private void OnAdvanceToPageComplete()
    {
        EpisodeSelectScreenManager.instance.ResetEpisodeSwipeDirection();
        EpisodeSelectScreenManager.instance.PlayEpisodeTitleClip();
    }

    /// <summary>
    /// Each index wraps from 4 to 0 on its own: previous 4, current 0, next 1 becomes 0, 1, 2.
    /// </summary>
    private void IncreaseIndexes()
    {
        if (PREVIOUS_EPISODE_ID_INDEX + 1 >= numberOfEpisodes)
        {
            PREVIOUS_EPISODE_ID_INDEX = 0;
        }
        else
        {
            PREVIOUS_EPISODE_ID_INDEX++;
        }
        if (CURRENT_EPISODE_ID_INDEX + 1 >= numberOfEpisodes)
        {
            CURRENT_EPISODE_ID_INDEX = 0;
        }
        else
        {
            CURRENT_EPISODE_ID_INDEX++;
        }
        if (NEXT_EPISODE_ID_INDEX + 1 >= numberOfEpisodes)
        {
            NEXT_EPISODE_ID_INDEX = 0;
        }
        else
        {
            NEXT_EPISODE_ID_INDEX++;
        }
    }

    /// <summary>
    /// Each index wraps from 0 to 4: previous 0, current 1, next 2 becomes 4, 0, 1.
    /// </summary>
    private void DescreaseIndexes()
    {
        if (PREVIOUS_EPISODE_ID_INDEX - 1 < 0)
        {
            PREVIOUS_EPISODE_ID_INDEX = numberOfEpisodes - 1;
        }
        else
        {
            PREVIOUS_EPISODE_ID_INDEX--;
        }
        if (CURRENT_EPISODE_ID_INDEX + -1 < 0)
        {
            CURRENT_EPISODE_ID_INDEX = numberOfEpisodes - 1;
        }
        else
        {
            CURRENT_EPISODE_ID_INDEX--;
        }
        if (NEXT_EPISODE_ID_INDEX - 1 < 0)
        {
            NEXT_EPISODE_ID_INDEX = numberOfEpisodes - 1;
        }
        else
        {
            NEXT_EPISODE_ID_INDEX--;
        }
    }

    /// <summary>
    /// Needs the current page loaded, since the x comes from it.
    /// </summary>
    private void InstantiateNextPage()
    {
        episodesList[NEXT_EPISODE_ID_INDEX].InstantiateEpisodePrefab();
        episodesList[NEXT_EPISODE_ID_INDEX].episodePrefab.transform.localPosition =
            new Vector2(episodesList[CURRENT_EPISODE_ID_INDEX].episodePrefab.transform.localPosition.x +
                episodeImageDisplacment, episodeImageYDisplacement);
        episodesList[NEXT_EPISODE_ID_INDEX].SetEpisodeDepth(NEW_DEPTH);
    }

    private void InstantiatePreviousPage()
    {
        episodesList[PREVIOUS_EPISODE_ID_INDEX].InstantiateEpisodePrefab();
        episodesList[PREVIOUS_EPISODE_ID_INDEX].episodePrefab.transform.localPosition =
            new Vector2(episodesList[CURRENT_EPISODE_ID_INDEX].episodePrefab.transform.localPosition.x -
                episodeImageDisplacment, episodeImageYDisplacement);
        episodesList[PREVIOUS_EPISODE_ID_INDEX].SetEpisodeDepth(NEW_DEPTH);
    }

    /// <summary>
    /// Run after every load or shift so the centre page stays above the sliding neighbours.
    /// </summary>
    private void AdjustEpisodeDepths()
    {
        episodesList[NEXT_EPISODE_ID_INDEX].SetEpisodeDepth(NEXT_DEPTH);
        episodesList[PREVIOUS_EPISODE_ID_INDEX].SetEpisodeDepth(PREVIOUS_DEPTH);
        episodesList[CURRENT_EPISODE_ID_INDEX].SetEpisodeDepth(CURRENT_DEPTH);
    }

    /// <summary>
    /// The outgoing panel's EndPanel slides its groups down and the panel destroys its own
    /// GameObject when those tweens end, so only the reference is kept here.
    /// </summary>
    private void ChangeDigitalPanels()
    {
        oldDigitalPanel = newDigitalPanel;
        oldDigitalPanel.GetComponent<EpisodeSelectDigitalPanel>().EndPanel(slideSpeed);

        newDigitalPanel = ElletecHelper.InstantiatePrefabFromResources<UIPanel>
            (digitalPanelResourcePath + (CURRENT_EPISODE_ID_INDEX + 1), digitalPanelContainer);

        newDigitalPanel.GetComponent<EpisodeSelectDigitalPanel>().BeginPanel(slideSpeed);
    }

    /// <summary>
    /// Expects oldDigitalPanel to have been set by ChangeDigitalPanels.
    /// </summary>
    private void DestroyOldDigitalPanel()
    {
        GameObject.Destroy(oldDigitalPanel.gameObject);
        oldDigitalPanel = null;
    }

    /// <summary>
    /// Negative x movement brings in the next episode, positive the previous; x exactly 0 does
    /// nothing.
    /// </summary>
    private void OnSwipe(SwipeGesture gesture)
    {
        //don't use swipes while the settings are active
        if (!MainMenuManager.instance.settingsActive)
        {
            Vector2 __swipeInput = gesture.Move;

            if (__swipeInput.x < 0)
            {
                EpisodeSelectScreenManager.instance.AdvanceToNextPage();
            }
            else if (__swipeInput.x > 0)
            {
                EpisodeSelectScreenManager.instance.AdvanceToPreviousPage();
            }
        }
    }
}
