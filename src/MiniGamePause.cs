/*
 * Controls the in-game pause button panel. Awake hides the panel and records the static instance.
 * Initialize fades the panel in, and only when that fade completes is the click listener attached.
 * Each accepted click toggles isPaused: pausing raises ApplicationPaused and detaches the
 * listener, while resuming raises ApplicationResumed, reattaches it and shows the panel.
 * isListenersAdded keeps the handler attached at most once. Reset and DisablePauseButton cancel
 * pending fades and hide the panel.
 */
using UnityEngine;
using System;

public class MiniGamePause : MonoBehaviour {
 
 
    private static MiniGamePause instance;
 
    public event Action ApplicationPaused;
    
    public event Action ApplicationResumed;
    
    public static MiniGamePause Instance
    {
        get
        {
            // Both branches yield the stored instance, so this returns null after OnDestroy or
            // before any Awake.
            return MiniGamePause.instance != null ? MiniGamePause.instance : null;
            
        }
    }

    
    public GameObject pauseButton;
    
    public UIPanel parentPanel;
     
    private bool isPaused = false;
    
    private bool isListenersAdded = false;
 
    private void Awake()
    {
        instance = this;
        
        if (parentPanel == null)
        {
            parentPanel = GetComponent<UIPanel>();
        }
        
        // The panel starts invisible and becomes visible through Initialize or a resume.
        parentPanel.alpha = 0.0f;
    }
 
    private void OnDestroy()
    {
        this.RemoveListeners();
        instance = null;
        this.ApplicationPaused = null;
        this.ApplicationResumed = null;
        this.parentPanel = null;
        this.pauseButton = null;
    }
 
    /// <summary>
    /// Runs when the app returns to the foreground (pauseStatus false), the game is not paused and
    /// MiniGame.pauseOnAppBackground is set. Passing pauseButton makes the click guard accept the
    /// call.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
		if(!isPaused && !pauseStatus && MiniGame.pauseOnAppBackground)
		{
            this.OnPauseButtonClick(this.pauseButton);
		}
    }
    
    public void OnPauseButtonClick (GameObject clickedObject)
    {
        // Only the configured pause button is accepted, so a direct call with any other object
        // does nothing.
        if (clickedObject != this.pauseButton)
        {
            return;
        }
        
        // After a pause the click listener is detached, so this resume branch is reached only by a
        // direct call that passes pauseButton.
        if (this.isPaused)
        {
            this.isPaused = false;
            
            if (this.ApplicationResumed != null) {
                this.ApplicationResumed();
            }
            
            this.AddListeners();
            this.parentPanel.alpha = 1.0f;
        }
        else
        {
			MiniGame.pauseOnAppBackground = false; // make it false because we don't want game paused if app is in background because of this pause screen!
			
            if (this.ApplicationPaused != null) {
                this.ApplicationPaused();
            }
            
            this.isPaused = true;
            // Vehicle engine games also need their own PauseGame call on top of the
            // ApplicationPaused event.
            if (MiniGame.Instance is VehicleEngineWorld) {
				VehicleEngineWorld.VEWinstance.PauseGame();
			}
            this.RemoveListeners();
        }
    }
	
	/// <summary>
	/// Destroying the panel's TweenAlpha components stops a running fade-in from finishing, which
	/// would otherwise reattach the listener after this reset.
	/// </summary>
	public void Reset()
    {
        this.isPaused = false;
        this.RemoveListeners();
        if (this.parentPanel.GetComponents<TweenAlpha>()!=null)
        {
            TweenAlpha[] tweenComps = this.parentPanel.GetComponents<TweenAlpha>();
            foreach (TweenAlpha tAlpha in tweenComps)
            {
                Destroy(tAlpha);
            }
        }
        
        this.parentPanel.alpha = 0.0f;
    }
	
	
	public void Initialize()
    {
        // Fades the panel from 0 to 1 over 0.5 seconds. Clicks are ignored until
        // AlphaTweenComplete attaches the listener.
        ElletecHelper.Tween<TweenAlpha> (this.parentPanel.gameObject, 0.0f, 1.0f, 0.5f, null, new EventDelegate(this.AlphaTweenComplete), 0.0f);
    }

    /// <summary>
    /// Cancels fades and hides the panel, like Reset, but leaves isPaused and the click listener
    /// unchanged.
    /// </summary>
    public void DisablePauseButton()
    {
        if (this.parentPanel.GetComponents<TweenAlpha>() != null)
        {
            TweenAlpha[] tweenComps = this.parentPanel.GetComponents<TweenAlpha>();
            foreach (TweenAlpha tAlpha in tweenComps)
            {
                Destroy(tAlpha);
            }
        }

        this.parentPanel.alpha = 0.0f;
    }

    private void AlphaTweenComplete()
    {
        this.AddListeners();
        Destroy(this.parentPanel.GetComponent<TweenAlpha>());
    }

    private void AddListeners()
    {
        // Because of this guard, repeated calls never stack duplicate handlers on the button.
        if (!this.isListenersAdded)
        {
            UIEventListener.Get(this.pauseButton).onClick += this.OnPauseButtonClick;
        }
        
        this.isListenersAdded = true;
    }
    
    private void RemoveListeners()
    {
        if (this.isListenersAdded)
        {
            UIEventListener.Get(this.pauseButton).onClick -= this.OnPauseButtonClick;
        }
        
        this.isListenersAdded = false;
    }
}
