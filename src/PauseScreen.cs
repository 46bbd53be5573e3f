/*
 * Runs the pause menu, which Initialize loads from a Resources prefab. Awake places the top and
 * bottom panels off-screen. Start applies the saved SFX and VO settings and slides both panels in,
 * and the buttons become active only after the bottom slide finishes. Resume and restart disable
 * their button, slide the panels out and then destroy the menu's root object. Quit calls
 * MiniGame.Continue. SFX and VO toggles write their volumes to PersistentData.
 * InitializeComicPause drives an existing instance through the same steps with the component
 * disabled.
 */
using UnityEngine;

public class PauseScreen : MonoBehaviour
{
	protected const string pauseScreen = "General/Prefabs/General/MiniGame/UI Root (2D)";
	
    [SerializeField]
    protected StateButtons SFXStateButtons;
    
    [SerializeField]
    protected StateButtons VOStateButtons;

    /// <summary>
    /// Exactly one of the two buttons is active after TurnOn or TurnOff. Both are clicked through
    /// the same handler, which flips the state.
    /// </summary>
    [System.Serializable]
    protected class StateButtons
    {
        public UIImageButton OnButton;
        public UIImageButton OffButton;

        public void TurnOff()
        {
            this.OnButton.gameObject.SetActive(false);
            this.OffButton.gameObject.SetActive(true);
        }

        public void TurnOn()
        {
            this.OnButton.gameObject.SetActive(true);
            this.OffButton.gameObject.SetActive(false);
        }

        public void Clear()
        {
            this.OnButton = null;
            this.OffButton = null;	
        }
    }

    public float slideTime = 0.5f;
    public ShooterGameplayManager animationPlay;
	public UIImageButton crossButton;
    public UIImageButton quitButton;
    public UIImageButton restartButton;
    
    public GameObject topPanel;
    public GameObject bottomPanel;

    public UISprite topBaseSprite;
    public UISprite bottomBaseSprite;

    public UIAnchor anchor;
    public UISprite backgroundSprite;
    public UITexture backgroundTexture;

    protected bool isVoiceOn = true;
    protected bool isSfxOn = true;
    
    protected bool listenersAdded = false;

    protected virtual void Awake()
    {
        this.PlacePAnelsToStartPositions();
    }

    protected virtual void Start () 
	{
        // The toggle methods take the current state and invert it. If IsSfxOn is true,
        // ToggleSfx(false) takes the on branch and sets the volumes to 1.
        this.ToggleSfx(!PersistentData.IsSfxOn);
        this.ToggleVoice(!PersistentData.IsVOOn);
        this.BringInTopPanel();
        this.BringInBottomPanel();
	}

    protected void OnDestroy()
    {
        this.RemoveListeners();
        
        this.ClearReferences();
    }
	
    public static void Initialize()
    {
        // Loads the prefab at pauseScreen through ElletecHelper, passing the MiniGame instance's
        // GameObject.
        ElletecHelper.InstantiatePrefabFromResources<Transform>(PauseScreen.pauseScreen, MiniGame.Instance.gameObject);
    }
	
	public static void InitializeComicPause (PauseScreen _instance)
	{
		// Unity does not call Start on a disabled component, so the steps Start would perform are
		// run here by hand.
		_instance.enabled = false;
        _instance.PlacePAnelsToStartPositions();
        _instance.ToggleSfx(!PersistentData.IsSfxOn);
        _instance.ToggleVoice(!PersistentData.IsVOOn);
        _instance.BringInTopPanel();
        _instance.BringInBottomPanel();
	}

    /// <summary>
    /// These offsets must match the start values used in BringInTopPanel and BringInBottomPanel:
    /// the top panel's base sprite height upward and 150 units downward.
    /// </summary>
    protected void PlacePAnelsToStartPositions()
    {
        if (this.topPanel != null)
        {
            this.topPanel.transform.localPosition = Vector3.up * this.topBaseSprite.height;
        }
        
        // Unlike topPanel, bottomPanel is required and is not null-checked.
        this.bottomPanel.transform.localPosition = (Vector3.down * 150);
    }

    protected void BringInTopPanel()
    {
        if (this.topPanel != null)
        {
            // The background fade is tied to the top panel and is skipped when topPanel is absent.
            ElletecHelper.Tween<TweenPosition>(this.topPanel, Vector3.up * this.topBaseSprite.height, Vector3.zero, this.slideTime, 
                CustomAnimationCurves.Instance.easeInCurve, null);
            ElletecHelper.Tween<TweenAlpha>(this.backgroundTexture.gameObject, 0.0f, 1.0f, this.slideTime, 
                null, null);
        }
    }

    protected void BringInBottomPanel()
    {
        // Listeners are added only when the bottom slide finishes, so the buttons do nothing while
        // the menu is still moving in.
        ElletecHelper.Tween<TweenPosition>(this.bottomPanel, Vector3.down * 150, Vector3.zero, this.slideTime, 
            CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(this.AddListeners));
    }

    protected void RemovePanelsFromView()
    {
        // Only the bottom panel's slide carries DeletePanel, so the menu is destroyed when that
        // slide ends. The top panel's tween has no callback.
        ElletecHelper.Tween<TweenPosition>(this.bottomPanel, this.bottomPanel.transform.localPosition, Vector3.down * 150, this.slideTime, 
            CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(this.DeletePanel));
        
        if (this.topPanel != null)
        {
            ElletecHelper.Tween<TweenPosition>(this.topPanel, bottomPanel.transform.localPosition, Vector3.up * this.topBaseSprite.height, this.slideTime, 
                CustomAnimationCurves.Instance.easeInCurve, null);
            ElletecHelper.Tween<TweenAlpha>(this.backgroundTexture.gameObject, 1.0f, 0.0f, this.slideTime, 
                null, null);
        }
    }

    protected virtual void DeletePanel()
    {
        // Walks three levels up the hierarchy, so this component must sit exactly that deep under
        // the object to remove.
        Destroy(this.transform.parent.parent.parent.gameObject);
    }

    protected virtual void OnQuitButtonClick(GameObject clickedObject)
    {
        MiniGame.Instance.Continue();
    }

    protected virtual void OnRestartButtonClick(GameObject clickedObject)
    {
        // The collider is disabled so repeat taps cannot trigger during the slide-out. Listeners
        // stay attached until OnDestroy.
        restartButton.collider.enabled = false;
        RemovePanelsFromView();
        MiniGame.Instance.Restart();
    }

    protected virtual void OnResumeButtonClick(GameObject clickedObject)
    {
        // Like restart, resume disables its button's collider, slides the panels out and asks the
        // MiniGame for a resume countdown.
        crossButton.collider.enabled = false;
        RemovePanelsFromView();
        MiniGame.Instance.StartResumeCountdown();
    }

    /// <summary>
    /// A true argument means voice is on now and should be muted, so the state flips and VO volume
    /// becomes 0.
    /// </summary>
    protected void ToggleVoice(bool _isVoiceOn)
    {
        if (_isVoiceOn)
        {
            this.isVoiceOn = false;
            this.VOStateButtons.TurnOff();
            PersistentData.VOVolume = 0;
        }
        else
        {
            this.isVoiceOn = true;
            this.VOStateButtons.TurnOn();
            PersistentData.VOVolume = 1;
        }
    }

    protected void ToggleSfx(bool _isSfxOn)
    {
        // SFX and the music bed are muted and unmuted together.
        if (_isSfxOn)
        {
            this.isSfxOn = false;
            this.SFXStateButtons.TurnOff();
            PersistentData.SfxVolume = 0;
            PersistentData.MusicBedVolume = 0;
        }
        else
        {
            this.isSfxOn = true;
            this.SFXStateButtons.TurnOn();
            PersistentData.SfxVolume = 1;
            PersistentData.MusicBedVolume = 1;
        }
    }
	
	protected virtual void OnSFXClicked(GameObject clickedObject)
	{
		// Passing the current flag makes each click invert it.
		this.ToggleSfx(this.isSfxOn);
	}

    protected virtual void OnVOClicked(GameObject clickedObject)
    {
        this.ToggleVoice(this.isVoiceOn);
    }

    protected void AddListeners()
    {
        if (this.listenersAdded)
        {
			return;
        }
		
        // Guarded by listenersAdded, so the SFX and VO buttons each get OnSFXClicked or
        // OnVOClicked only once even if this runs twice.
        UIEventListener.Get (this.crossButton.gameObject).onClick += this.OnResumeButtonClick;
    
        UIEventListener.Get (this.quitButton.gameObject).onClick += this.OnQuitButtonClick;
    
        UIEventListener.Get (this.restartButton.gameObject).onClick += this.OnRestartButtonClick;
    
        UIEventListener.Get (this.SFXStateButtons.OnButton.gameObject).onClick += this.OnSFXClicked;
        UIEventListener.Get (this.SFXStateButtons.OffButton.gameObject).onClick += this.OnSFXClicked;
        UIEventListener.Get (this.VOStateButtons.OnButton.gameObject).onClick += this.OnVOClicked;
        UIEventListener.Get (this.VOStateButtons.OffButton.gameObject).onClick += this.OnVOClicked;
		
        this.listenersAdded = true;
    }
    
    protected void RemoveListeners()
    {
        if (!this.listenersAdded)
        {
            return;
        }

        UIEventListener.Get (this.crossButton.gameObject).onClick -= this.OnResumeButtonClick;
    
        UIEventListener.Get (this.quitButton.gameObject).onClick -= this.OnQuitButtonClick;
        
        UIEventListener.Get (this.restartButton.gameObject).onClick -= this.OnRestartButtonClick;

        // The flag is cleared partway through, but the remaining unsubscriptions still run because
        // the early-return check has already passed.
        this.listenersAdded = false;
        UIEventListener.Get (this.SFXStateButtons.OnButton.gameObject).onClick -= this.OnSFXClicked;
        UIEventListener.Get (this.SFXStateButtons.OffButton.gameObject).onClick -= this.OnSFXClicked;
        UIEventListener.Get (this.VOStateButtons.OnButton.gameObject).onClick -= this.OnVOClicked;
        UIEventListener.Get (this.VOStateButtons.OffButton.gameObject).onClick -= this.OnVOClicked;
		
    }

    /// <summary>
    /// Must run after RemoveListeners, as in OnDestroy, because unsubscribing reads these buttons
    /// and the StateButtons objects.
    /// </summary>
    protected void ClearReferences()
    {
		this.crossButton = null;
        this.quitButton = null;
        this.restartButton = null;
        
        this.topPanel = null;
        this.bottomPanel = null;

        this.topBaseSprite = null;
        this.bottomBaseSprite = null;

        this.SFXStateButtons.Clear();
        this.VOStateButtons.Clear();
        this.SFXStateButtons = null;
        this.VOStateButtons = null;

        this.anchor = null;
        this.backgroundSprite = null;
        this.backgroundTexture = null;
    }
}
