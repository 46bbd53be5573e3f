/*
 * Shows the end-of-game result panel with stars. Start records the static instance, moves the
 * panel to initialPosition and hides it. The static Init stores the star count through
 * GameDataManager, then Initialize activates the panel, slides and fades it in, lights one star
 * per point and picks the success or fail message and voice-over. ResetStars slides the panel back
 * out and stops both sounds. Replay restarts the MiniGame and can replay the camera and player
 * intro animations. Continue calls MiniGame.Continue.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class StarRating : MonoBehaviour
{
    public SoundID_Path successSound;
    public SoundID_Path failSound;
    public string soundPath;
	
	public UILocalize msgLabelUILocalize;
	
	/// <summary>
	/// The on and off sprite names are stored per star, but star state is shown only through
	/// starSprite alpha.
	/// </summary>
	[Serializable]
	private class Star 
	{
		public UISprite starSprite;
		public string onSpriteName;
		public string offSpriteName;
        public void Clear()
        {
            this.starSprite = null;
            this.onSpriteName = null;
            this.offSpriteName = null;
        }
	}
	
	[SerializeField]
	private Star[] stars;
	
	public UIImageButton replayButton;
	public UIImageButton continueButton;
    public float tweenDuration;
    public Vector3 initialPosition;
    public UILabel agentNameLabel;
	
	public string successString = string.Empty;
	public string failString = string.Empty;
	
	public ShooterGameplayManager playAnimion;
	public Animator camara_Move_First_Pos,PlayerAnimator;
	
	
	/// <summary>
	/// Set in Start and cleared in OnDestroy. Init and ResetStars use it without a null check, so
	/// Start must have run first.
	/// </summary>
	private static StarRating instance;
	
	// Use this for initialization
	void Start () 
	{
        StarRating.instance = this;
        this.transform.localPosition = this.initialPosition;
        // The panel hides itself right after setup, and Initialize reactivates it.
        this.gameObject.SetActive(false);

        if (this.agentNameLabel != null)
        {
            this.agentNameLabel.text = GameDataManager.Instance.GetAgentName();
        }
		
	}

	private void OnDestroy()
    {
        this.RemoveListeners();
        
        // A sound is created or stopped only when its soundID is non-empty, which matches the
        // checks in Initialize.
        if (this.successSound.soundID.Length > 0)
        {
            ElletecAudioController.StopSound(this.successSound.soundID);
        }
        if (this.failSound.soundID.Length > 0)
        {
            ElletecAudioController.StopSound(this.failSound.soundID);
        }
        
        this.msgLabelUILocalize = null;
        StarRating.instance = null;
        for (int i = 0; i < this.stars.Length; ++i)
        {
            this.stars[i].Clear();
            this.stars[i] = null;
        }
        this.stars = null;
        this.replayButton = null;
        this.continueButton = null;
        this.agentNameLabel = null;
    }

    public static void Init(int starCount)
    {
        // The result is recorded with the episode ID that InstructionsScreen stored, before the
        // panel is shown.
        GameDataManager.Instance.SetMiniGameInfo(starCount, PersistentData.currentComicEpisodeID);
        StarRating.instance.Initialize(starCount);
    }

    public static void ResetStars()
    {
        StarRating.instance.Reset();
        
        if (StarRating.instance.successSound.soundID.Length > 0)
        {
            ElletecAudioController.StopSound(StarRating.instance.successSound.soundID);
        }
        if (StarRating.instance.failSound.soundID.Length > 0)
        {
            ElletecAudioController.StopSound(StarRating.instance.failSound.soundID);
        }
    }

    public void Initialize(int starCount)
    {
        this.gameObject.SetActive(true);
        this.AddListeners();
        // The position and alpha tweens both end in onComplete, which does nothing. The alpha is
        // set to 0 first so the fade-in does not flash at full opacity.
        ElletecHelper.Tween<TweenPosition>(this.gameObject, this.initialPosition, Vector3.zero, this.tweenDuration,
                                               CustomAnimationCurves.Instance.easeOutSmoothCurve,
                                               new EventDelegate(this.onComplete));

        this.GetComponent<UIPanel>().alpha = 0.0f;

        ElletecHelper.Tween<TweenAlpha>(this.gameObject, 0.0f, 1.0f, this.tweenDuration,
                                               CustomAnimationCurves.Instance.easeOutSmoothCurve,
                                               new EventDelegate(this.onComplete));

		int i = 0;
		// With starCount 2 and three stars, stars 0 and 1 get alpha 1 and star 2 gets 0.25. A
		// count above the array length lights every star. A count of 0 or less dims all of them.
		for (; i < starCount && i < this.stars.Length; ++i) 
		{
			this.stars[i].starSprite.alpha = 1.0f;
		}
		
		for (; i < this.stars.Length; ++i) 
		{
			this.stars[i].starSprite.alpha = 0.25f;
		}
		
		// Any positive count shows successString and plays the success voice-over. Zero or a
		// negative count uses the fail message and sound.
		if (starCount > 0) 
		{
            Dictionary<string, string> pars = new Dictionary<string, string>();
            pars["Result"] = "true";
            pars["Stars"] = starCount.ToString();
            
			this.msgLabelUILocalize.key = this.successString;
			this.msgLabelUILocalize.Localize();
			
			if (this.successSound.soundID.Length > 0)
			{
                ElletecAudioController.CreateSound(this.successSound.soundID, "VO", this.successSound.GetSoundName(this.soundPath));
            }
        } 
        else 
		{
            Dictionary<string, string> pars = new Dictionary<string, string>();
            pars["Result"] = "false";
            pars["Stars"] = "0";
            
            this.msgLabelUILocalize.key = this.failString;
			this.msgLabelUILocalize.Localize();
			
			if (this.failSound.soundID.Length > 0)
			{
                ElletecAudioController.CreateSound(this.failSound.soundID, "VO", this.failSound.GetSoundName(this.soundPath));
			}
		}
	}

    /// <summary>
    /// The camera animation replays even if the panel is hidden. The slide-out runs only when the
    /// panel is active, and OnResetComplete then deactivates it.
    /// </summary>
    public void Reset()
    {
        if (camara_Move_First_Pos != null)
            camara_Move_First_Pos.Play("CamFirstPos");
        
        RemoveListeners();
        
        if (this.gameObject.activeSelf)
        {
            ElletecHelper.Tween<TweenPosition>(this.gameObject, this.transform.localPosition, this.initialPosition, 
                                           this.tweenDuration, null,
                                           new EventDelegate(this.OnResetComplete));

            ElletecHelper.Tween<TweenAlpha>(this.gameObject, 1.0f, 0.0f, this.tweenDuration,
                                           CustomAnimationCurves.Instance.easeOutSmoothCurve, null);
        }
    }

    private void OnResetComplete()
    {
        this.gameObject.SetActive(false);
    }

	private void onComplete()
	{

	}

    /// <summary>
    /// Disables both buttons and pauses any running slide, and OnAppResumed reverses both.
    /// </summary>
    protected void OnAppPaused()
    {
        this.replayButton.isEnabled = false;
        this.continueButton.isEnabled = false;
        TweenPosition tweenPos = this.GetComponent<TweenPosition>();
        
        if (tweenPos != null)
        {
            tweenPos.enabled = false;
        }
    }

    protected void OnAppResumed()
    {
        this.replayButton.isEnabled = true;
        this.continueButton.isEnabled = true;
        TweenPosition tweenPos = this.GetComponent<TweenPosition>();
        
        if (tweenPos != null)
        {
            tweenPos.enabled = true;
        }
    }
	
	protected void AddListeners()
    {
        if (this.replayButton != null)
        {
            UIEventListener.Get(this.replayButton.gameObject).onClick += OnReplayButtonClick;
        }
        if (this.continueButton != null)
        {
            UIEventListener.Get(this.continueButton.gameObject).onClick += OnContinueButtonClick;
        }
    }
    
    protected void RemoveListeners()
    {
        if (this.replayButton != null)
        {
            UIEventListener.Get(this.replayButton.gameObject).onClick -= OnReplayButtonClick;
        }
        if (this.continueButton != null)
        {
            UIEventListener.Get(this.continueButton.gameObject).onClick -= OnContinueButtonClick;
        }
    }
	
	void OnReplayButtonClick(GameObject buttonObject)
	{
       
        Dictionary<string, string> para = new Dictionary<string, string>();
        // Builds the event parameter from the EpisodeID of the first MiniGame in the scene, such
        // as "Game" followed by the ID, and logs it as Game_Replay.
        para["Game"] = "Game" + FindObjectOfType<MiniGame>().EpisodeID;

        ElletecFlurryManager.logEventWithParameters("Game_Replay", para);
		if(playAnimion != null)playAnimion.animationPlay();
        MiniGame.Instance.Restart();
		if(camara_Move_First_Pos != null)
		{
			Debug.Log("Replay button");
			camara_Move_First_Pos.Play("CamFirstPos");
			// The coroutine is started by its name string, so renaming PlayBeginAnimation would
			// stop it from starting.
			StartCoroutine("PlayBeginAnimation");
		}
		this.RemoveListeners();
	}
	
	IEnumerator PlayBeginAnimation()
    {
        // Waits one second after the camera animation starts before triggering restart and then
        // begin on PlayerAnimator.
        yield return new WaitForSeconds(1f);

        Debug.Log("Start");
        PlayerAnimator.SetTrigger("TriggerRestart");
        PlayerAnimator.SetTrigger("TriggerBegin");
    }
	
	void OnContinueButtonClick(GameObject buttonObject)
	{
        MiniGame.Instance.Continue();

        Dictionary<string, string> pars = new Dictionary<string, string>();

        pars["Episode"] = PersistentData.currentComicEpisodeID.ToString();

        // Listeners are removed so a second tap cannot call Continue again. Initialize adds them
        // back the next time the panel is shown.
        this.RemoveListeners();
	}
}
