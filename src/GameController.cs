/*
 * Runs one round of a minigame on top of MiniGame and owns the DDRStateMachine that drives it.
 * Initialize creates a fresh PlayerStatus, registers this controller with the machine under "Game
 * Controller" and then initializes the machine. StartCountDown switches the machine to Countdown,
 * and StartGame starts it. States reach audio, UI, animations and the player through the read-only
 * properties. SetPause tears down any countdown and pauses the machine. GameOver disables the
 * machine and records the result, which Continue later passes to the stored OnComplete callback.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameController : MiniGame
{
  public AudioController Audio
  {
    get
    {
      return this.audioController;
    }
  }

  public UIController UI
  {
    get
    {
      return this.ui;
    }
  }

  public DDRAnimationController GameAnimations
  {
    get
    {
      return this.animController;
    }
  }

  public PlayerStatus Player
  {
    get
    {
      return this.player;
    }
  }

  public bool IsRestarting
  {
    get
    {
      return this.gameRestart;
    }
  }

  public void GameRestarted()
  {
    this.gameRestart = false;
  }

  public bool IsPaused
  {
    get
    {
      return this.pause;
    }
  }

  /// <summary>
  /// A request is ignored while a CountDownTimer component exists or within one second of the last
  /// accepted pause, so quick repeated requests open the pause screen only once.
  /// </summary>
  public void PauseGame()
  {
    if (this.GetComponent<CountDownTimer>() != null)
      return;
    if (!this.allowPause)
      return;
    this.SetPause(true);
    this.allowPause = false;
    this.StartCoroutine(this.ReEnablePausing());
  }

  private IEnumerator ReEnablePausing()
  {
    yield return new WaitForSeconds(1f);
    this.allowPause = true;
  }

  private void SetPause(bool value)
  {
    // Cleared on every call, so OnApplicationPause ignores returning from the background until the
    // flag is set again.
    MiniGame.pauseOnAppBackground = false;
    this.pause = value;
    if (this.pause)
    {
      this.RemoveCountdown();
      PauseScreen.Initialize();
      this.stateMachine.Pause();
      this.ui.FadeOut();
    }
    else
    {
      // After Continue or ResetGame, FromState is None, so there is no paused state to restore and
      // Unpause is skipped.
      if (PauseState.FromState.Equals(DDRStateMachine.GameStates.None))
        return;
      this.stateMachine.Unpause();
    }
  }

  private void Start()
  {
    // With invokeOnStart false, nothing runs here, and Initialize and StartCountDown must be
    // called from elsewhere.
    if (!this.invokeOnStart)
      return;
    MiniGame.Instance.Initialize();
    MiniGame.Instance.StartCountDown(this.OnCountdownComplete);
  }

  public override void Initialize()
  {
    Time.timeScale = 1f;
    this.player = new PlayerStatus(this.instructionCount);
    this.SetPause(false);
    // This must come before stateMachine.Initialize so that states can fetch the controller by
    // this key, as InputState does.
    this.stateMachine.AddSharedObject("Game Controller", this);
    this.stateMachine.Initialize();
  }

  public override void StartGame(Action<bool> onComplete)
  {
    // A null callback keeps the stored OnComplete instead of clearing it.
    if (onComplete != null)
      this.OnComplete = onComplete;
    this.GameAnimations.Resume();
    this.stateMachine.StartGame();
    base.StartGame(onComplete);
  }

  public override void StartCountDown(Action<bool> onComplete)
  {
    if (!this.hasGameStarted)
      this.audioController.PlayPreGameAudio();
    // A null callback falls back to the stored OnComplete, so ResetGame keeps reporting to the
    // same callback.
    if (onComplete == null)
      base.StartCountDown(this.OnComplete);
    else
      base.StartCountDown(onComplete);
    this.stateMachine.ChangeState(DDRStateMachine.GameStates.Countdown);
  }

  protected override int GetStarRating()
  {
    // Remaining life is the star count, limited to 0 to 3; for example, life 5 gives 3 stars and
    // life -1 gives 0.
    return Mathf.Clamp(this.player.Life, 0, 3);
  }

  public override void Restart()
  {
    base.Restart();
    this.ResetGame();
  }

  public override void Completed(bool success)
  {
    this.success = success;
    base.Completed(success);
  }

  public override void Continue()
  {
    this.audioController.Initialize();
    AudioListener.pause = false;
    PauseState.FromState = DDRStateMachine.GameStates.None;
    if (this.OnComplete == null)
      return;
    this.OnComplete(this.success);
  }

  public override void Resume()
  {
    this.SetPause(false);
    base.Resume();
  }

  public override void StartResumeCountdown()
  {
    this.stateMachine.ChangeState(DDRStateMachine.GameStates.Countdown);
    base.StartResumeCountdown();
  }

  private void OnApplicationPause(bool isPaused)
  {
    // Only a return to the foreground (isPaused false) counts, and only when the game is not
    // already paused and pauseOnAppBackground is set; the game then opens paused.
    if (this.pause || !MiniGame.pauseOnAppBackground || isPaused)
      return;
    this.SetPause(true);
  }

  public void ResetGame()
  {
    PauseState.FromState = DDRStateMachine.GameStates.None;
    this.stateMachine.enabled = true;
    // IsRestarting reports true until a caller calls GameRestarted.
    this.gameRestart = true;
    MiniGame.Instance.Initialize();
    MiniGame.Instance.StartCountDown(this.OnComplete);
  }

  private void OnCountdownComplete(bool success)
  {
  }

  public void RemoveCountdown()
  {
    if (!(this.GetComponent<CountDownTimer>() != null))
      return;
    // Once the timer component is gone, PauseGame stops refusing requests.
    UnityEngine.Object.Destroy(this.GetComponent<CountDownTimer>());
  }

  public void AnimEvent_PlaySpyclopsBegin()
  {
    ElletecAudioController.CreateSound(this.SpyclopsBeginSound.soundID, "VO", this.SpyclopsBeginSound.soundPath);
  }

  public void GameOver()
  {
    // Only ResetGame enables the machine again.
    this.stateMachine.enabled = false;
    this.ui.GameOverLabel(this.player.Score);
    // Success is decided by IsGameComplete, not by the life that is left.
    this.Completed(this.player.IsGameComplete);
  }

  [SerializeField]
  private DDRStateMachine stateMachine;
  [SerializeField]
  private AudioController audioController;
  [SerializeField]
  private UIController ui;
  [SerializeField]
  private DDRAnimationController animController;
  [SerializeField]
  private int instructionCount;
  [SerializeField]
  private bool invokeOnStart = true;
  private bool allowPause = true;
  private PlayerStatus player;
  private bool pause;
  private bool success;
  private bool gameRestart;
  public SoundID_Path SpyclopsBeginSound;
}
