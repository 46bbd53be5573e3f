/*
 * Runs the intro screen shown before a mini-game starts. In Awake the screen removes itself when a
 * ComicPageMiniGame is in the scene. Otherwise it chooses between the start screen and the
 * tablet-only screen, and on Android tablets it swaps two label keys. Start wires the buttons and
 * publishes episodeID to PersistentData. The first Update initializes the MiniGame. Pressing play
 * fades every child panel out, and when the first panel's fade finishes the panels are destroyed
 * and the MiniGame countdown begins. Skip, continue and the end of the game all load the Main Menu
 * scene.
 */
using UnityEngine;

public class InstructionsScreen : MonoBehaviour
{
	public UIImageButton playButton;
	public UIImageButton skipButton;
   
    public UIImageButton continueButton;
    public GameObject startScreen;
    public GameObject tabletOnlyScreen;

	public int episodeID;
	public float fadeOutTime;

    public bool isDeflector;

    private UIPanel[] panels;
    /// <summary>
    /// Destroy only takes effect at the end of the frame, so this flag lets Start skip setup on an
    /// instance already marked for removal in Awake.
    /// </summary>
    private bool wasDestroyed;
	
	public Animator camara_Move_First_Pos,PlayerAnimator;

    public UIController ui;
	
	void Awake()
	{
		
		ComicPageMiniGame comicMg = FindObjectOfType<ComicPageMiniGame>();
        if (comicMg != null)
		{
			Destroy(this.gameObject);
			this.wasDestroyed = true;
		}
        else
        {
            // A deflector screen on a tablet that is not Android keeps the start screen and hides
            // the tablet-only one. Phones and Android tablets get the reverse.
            if (isDeflector)
            {
                if (PersistentData.IsTablet() && !PersistentData.IsAndroid())
                {
                    this.tabletOnlyScreen.gameObject.SetActive(false);
                }
                else
                {
                    this.startScreen.gameObject.SetActive(false);
                }
            }
            else if(this.tabletOnlyScreen != null)
            {
                this.tabletOnlyScreen.gameObject.SetActive(false);
            }

            // On Android tablets both matching keys are changed to the Android variant. Localize
            // is called because changing the key alone does not refresh the shown text.
            if (PersistentData.IsTablet() && PersistentData.IsAndroid())
            {
                UILocalize[] localizeComponents = this.gameObject.GetComponentsInChildren<UILocalize>(true);

                foreach (UILocalize label in localizeComponents)
                {
                    if (label.key == "profile_screen_app_brick_experience" || label.key == "ab_tablet_only")
                    {
                        label.key = "profile_screen_app_brick_experience_android";
                        label.Localize();
                    }
                }
            }
        }
	}
	
	void OnDestroy()
	{
		// Listeners are removed before the button fields are nulled, because RemoveListeners reads
		// those buttons.
		this.RemoveListeners();
		this.playButton = null;
		this.skipButton = null;
		panels = null;
		PersistentData.Instance.CleanUpMemory();
	}
	
    void Start ()
    {
        if (this.wasDestroyed)
        {
            return;
        }
        
        this.AddListeners();
		panels = GetComponentsInChildren<UIPanel>();
		PersistentData.currentComicEpisodeID = episodeID;
    }
	
	private bool isNotInitialized = true;
	//Start was getting called before MiniGame Initialize. So loading graphics in Update(). Will not affect performance much (only for 1 frame)
	void Update()
	{
		// The flag is cleared after every Update, so Initialize runs only on this component's
		// first frame.
		if(isNotInitialized)
			MiniGame.Instance.Initialize();
		isNotInitialized = false;
	}

	/// <summary>
	/// Handed to StartCountDown as the game's completion callback. It ignores success and always
	/// returns to the Main Menu.
	/// </summary>
	void OnComplete (bool success)
	{
		Application.LoadLevel("Main Menu");
	}
	
	void OnPlayButtonClicked(GameObject buttonClicked)
	{
		// Only the fade of panels[0] carries the completion delegate, so FadeOutComplete fires
		// once no matter how many panels exist. The panels array filled in Start must not be
		// empty.
		ElletecHelper.Tween<TweenAlpha> (this.panels[0].gameObject, 1.0f, 0.0f, this.fadeOutTime, null, new EventDelegate (this.FadeOutComplete));
		for (int i = 1; i < this.panels.Length; ++i) 
		{
			ElletecHelper.Tween<TweenAlpha> (this.panels [i].gameObject, 1.0f, 0.0f, this.fadeOutTime, null);
		}
		
		if(camara_Move_First_Pos != null)
		{
			camara_Move_First_Pos.Play("CamFirstPos");
		}
		
		// Unsubscribing stops a second click from starting another fade and countdown.
		this.RemoveListeners();
	}
	
	private void FadeOutComplete()
	{
        // The countdown starts before the panels are destroyed, and panels is then nulled. Any
        // later OnPlayButtonClick would fail, which is why the listeners were already removed.
        MiniGame.Instance.StartCountDown(this.OnComplete);
		for (int i = 0; i < this.panels.Length; ++i) 
		{
			Destroy(this.panels[i].gameObject);
		}
		this.panels = null;
	}

    /// <summary>
    /// The skip button and the optional continue button both route here.
    /// </summary>
    void OnSkipButtonClicked(GameObject buttonClicked)
    {
        Application.LoadLevel("Main Menu");
    }

    void AddListeners()
    {
        UIEventListener.Get(this.playButton.gameObject).onClick += OnPlayButtonClicked;
        UIEventListener.Get(this.skipButton.gameObject).onClick += OnSkipButtonClicked;
        
        if (this.continueButton != null)
        {
            // continueButton is optional, so it is subscribed only when assigned. RemoveListeners
            // mirrors the same check.
            UIEventListener.Get(this.continueButton.gameObject).onClick += OnSkipButtonClicked;
        }
    }

    void RemoveListeners()
    {
        UIEventListener.Get(this.playButton.gameObject).onClick -= OnPlayButtonClicked;
        UIEventListener.Get(this.skipButton.gameObject).onClick -= OnSkipButtonClicked;
        if (this.continueButton != null)
        {
            UIEventListener.Get(this.continueButton.gameObject).onClick -= OnSkipButtonClicked;
        }
    }
}
