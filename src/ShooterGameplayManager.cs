using UnityEngine;
using System;

/// <summary>
///  Main component of Mini Game Controller Object.
/// Contains a state machine and current states of game
/// Other minigame controlller is game specific such as Player Controller and Enemy Controller
/// </summary>
public class ShooterGameplayManager : MiniGame
{
    #region PRIVATE VARIABLES
    [SerializeField]
    private ShooterGameFSM stateMachine; //our state machine
    [SerializeField]
    public Animator[] gameAnimators;
    public SpyclopsShotController SpyclopsShotController;
    #endregion

    private bool success;
    public GameObject EnemyGameObject;

    #region METHODS
    public static bool damed_Target=false;

    /// <summary>
    /// Initialize references and variables here
    /// </summary>
    void Start ()
    {
        // Animators start frozen at speed 0; nothing moves until animationPlay sets them back to 1
        // when the countdown starts.
        animationPause();
    }

    void OnApplicationPause(bool isPaused)
    {
        // Acts only when the game is not already in Pause and pauseOnAppBackground is set; the
        // work runs on the isPaused == false call.
        if (!GSM.Instance.FSM.CurrentState.Equals(ShooterGameFSM.GameStates.Pause) && pauseOnAppBackground)
        {
            if (!isPaused)
            {
               animationPause();
               GSM.Instance.FSM.Pause();
            }
        }
    }

    public void animationPause()
    {
        for (int i = 0; i < gameAnimators.Length; i++)
        {
            // Speed 0 freezes each animator at its current frame, so animationPlay continues from
            // there rather than restarting.
            gameAnimators[i].speed = 0;
        }
    }
    public void animationPlay()
    {
        // The enemy is shown every time animations resume, including resume and restart, not only
        // on the first start.
        EnemyGameObject.SetActive(true);
        for (int i = 0; i < gameAnimators.Length; i++)
        {
            gameAnimators[i].speed = 1;
        }
    }
    void OnDestroy()
	{
        // Drops the callback so a late Continue on this instance invokes nothing.
        OnComplete = null;
        stateMachine = null;
	}

    protected override void Awake()
    {
        Assertion.AssertNotNull(stateMachine, "ShooterGameplayManager.Initialize|stateMachine");
        base.Awake();
    }

    /// <summary>
    /// Initialize the state machine
    /// </summary>
    public override void Initialize()
    {
        stateMachine.Initialize();
    }

    /// <summary>
    /// This will start the minigame. Shows objectives. 
    /// Set callback method to receive completed event
    /// </summary>
    public override void StartGame(Action<bool> onComplete)
    {
        // A null callback keeps the one stored earlier.
        if (onComplete != null)
        {
            OnComplete = onComplete;
        }

        // This runs before base.StartGame, so the state machine gets hasGameStarted as it was
        // before this call.
        stateMachine.StartGame(hasGameStarted);
        base.StartGame(onComplete);

        this.SpyclopsShotController.gameObject.SetActive(true);
    }

    /// <summary>
    /// Start count down. Should be called after objectives is displayed
    /// </summary>
    /// <param name="onComplete"></param>
    public override void StartCountDown(Action<bool> onComplete)
    {
        animationPlay();
        base.StartCountDown(onComplete);

        // The intro voice line plays only before the first start, and is made interruptible by its
        // object's instance id.
        if (!hasGameStarted)
        {
            GSM.Instance.SFX.MakeInterruptible(GSM.Instance.SFX.PlayOneShot("Vo_e5p4g1", GSM.DefaultVoiceOverOptions, StringConstants.AudioCategoryVO).gameObject.GetInstanceID().ToString());
        }

        GSM.Instance.FSM.ChangeState(ShooterGameFSM.GameStates.CountDown);
    }


    protected override int GetStarRating()
    {
        return GSM.Instance.FSM.StarsAcquired;
    }

    /// <summary>
    /// Press resume in pause menu
    /// </summary>
    public override void Resume()
    {
        base.Resume();
        animationPlay();
        GSM.Instance.FSM.Unpause();
    }

    /// <summary>
    /// Call after pression the controls button
    /// </summary>
    public override void StartResumeCountdown()
    {
        animationPlay();
        GSM.Instance.BGM.SetVolume(PersistentData.SfxVolume);

        if (Vehicle.Ref != null)
        {
            Vehicle.Ref.SetVolume(PersistentData.SfxVolume); // set the sfxvolume tothe sfx of the vehicle. This does not cascade to the children yet so this needs to be set manually
        }

        GSM.Instance.FSM.ChangeState(ShooterGameFSM.GameStates.CountDown);
        base.StartResumeCountdown();
    }

    /// <summary>
    /// This allows the minigame to be restarted
    /// </summary>
    public override void Restart()
    {
        // Restart re-initializes and goes straight to the countdown, skipping StartGame and its
        // objectives; the null callback keeps the stored OnComplete.
        base.Restart();
        GSM.Instance.UI.FadeOut();
        MiniGame.Instance.Initialize();
        MiniGame.Instance.StartCountDown(null);
    }

    /// <summary>
    /// Set base Success/Fail panel
    /// </summary>
    /// <param name="success"></param>
    public override void Completed(bool success)
    {

        this.success = success;
        

        //pause game here
        OnApplicationPause(false);

        if (success)
        {
            BringInSuccessPanel();
        }
        else
        {
            BeingInFailPanel();
        }
    }

    /// <summary>
    /// Dismisses the gameover window and call the OnComplete Callback
    /// </summary>
    public override void Continue()
    {
        GSM.Instance.BGM.StopAll();
        GSM.Instance.SFX.StopAll();
        // The global listener is unpaused before the callback runs, so audio it starts can be
        // heard.
        AudioListener.pause = false;

        if (OnComplete != null)
        {
            OnComplete.Invoke(success);
        }
    }

    public void StopCountDown()
    {
        // Removing the timer component stops the countdown; does nothing if none is attached.
        if (GetComponent<CountDownTimer>() != null)
        {
            Destroy(GetComponent<CountDownTimer>());
        }
    }

    #endregion
}
