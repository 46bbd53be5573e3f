/*
 * Handles one round of input inside the state machine: each of two joypads must get one press
 * before a time limit runs out. StartState subscribes to both joypads and, unless it is returning
 * from Unpause, resets the timer, the press flags and the UI timer; EndState unsubscribes. Each
 * press is checked against the player's left or right instruction. A wrong press costs one life
 * and marks the other side as done, so one mistake ends the round. The time limit shrinks as the
 * score rises, and when both sides are done or time runs out the machine moves to AnimateState.
 */
using System;
using UnityEngine;

public class InputState : AbstractStateMachine.AbstractStates
{
  public override void StartState(Enum oldState, Enum newState)
  {
    base.StartState(oldState, newState);
    this.joypadLeft.OnJoypadClickedEvent += this.OnJoypadPressed;
    this.joypadRight.OnJoypadClickedEvent += this.OnJoypadPressed;
    // Returning from Unpause keeps the timer and press flags so the round continues where it
    // stopped. The handlers are added again in every case because EndState removes them.
    if (oldState.Equals(DDRStateMachine.GameStates.Unpause))
      return;
    this.controller = this.StateMachine.GetSharedObject<GameController>("Game Controller");
    this.inputTimer = 0.0f;
    this.leftIsClicked = this.rightIsClicked = this.hasDeduction = false;
    // This is how far the limit can shrink; for example, inputDuration 3 and fastestDuration 1
    // give 2 seconds.
    this.inputDelta = this.inputDuration - this.fastestDuration;
    this.controller.UI.ResetTimer();
  }

  public override void UpdateState(Enum state)
  {
    // While the game is paused, the timer does not advance.
    if (this.controller.IsPaused)
      return;
    base.UpdateState(state);
    if (this.allowKeyboard)
      this.CheckKeyInput();
    this.inputTimer += Time.deltaTime;
    // A timeout costs exactly one life however many sides are still unpressed, and both sides are
    // shown as wrong.
    if (!this.IsTimerDepleted(true) || this.leftIsClicked && this.rightIsClicked)
      return;
    this.DeductLife();
    this.controller.UI.ChangeInstructionFeedback(1, false);
    this.controller.UI.ChangeInstructionFeedback(2, false);
    this.StateMachine.ChangeState(DDRStateMachine.GameStates.AnimateState);
  }

  private bool IsTimerDepleted(bool updateTimer)
  {
    // Progress is score divided by max instructions, computed in float to avoid integer division.
    // For example, score 5 of 10 gives 0.5, so with the durations above the limit is 3 - 0.5 * 2 =
    // 2 seconds.
    float progress = this.controller.Player.Score * 1f / (this.controller.Player.MaxInstructions * 1f);
    float duration = this.inputDuration - progress * this.inputDelta;
    // This keeps the limit at fastestDuration or above, even if the score exceeds MaxInstructions.
    if (duration < this.fastestDuration)
      duration = this.fastestDuration;
    if (updateTimer)
      this.controller.UI.UpdateTimer(1f - this.inputTimer / duration);
    return this.inputTimer >= duration;
  }

  public override void EndState(Enum oldState, Enum newState)
  {
    base.EndState(oldState, newState);
    this.joypadLeft.OnJoypadClickedEvent -= this.OnJoypadPressed;
    this.joypadRight.OnJoypadClickedEvent -= this.OnJoypadPressed;
  }

  private void OnJoypadPressed(int joypadKey, int btnCode)
  {
    // Presses after time has run out are ignored; passing false leaves the UI timer as it is.
    if (this.IsTimerDepleted(false))
      return;
    if (joypadKey == 1 && !this.leftIsClicked)
    {
      this.leftIsClicked = true;
      if (btnCode != this.controller.Player.LeftInstruction)
      {
        // Setting hasDeduction and marking the right side as done ends the round on this one
        // mistake without calling CorrectInput.
        this.hasDeduction = this.rightIsClicked = true;
        this.controller.UI.ChangeInstructionFeedback(1, false);
        this.DeductLife();
      }
      else
        this.controller.UI.ChangeInstructionFeedback(1, true);
    }
    else if (joypadKey == 2 && !this.rightIsClicked)
    {
      this.rightIsClicked = true;
      if (btnCode != this.controller.Player.RightInstruction)
      {
        this.hasDeduction = this.leftIsClicked = true;
        this.controller.UI.ChangeInstructionFeedback(2, false);
        this.DeductLife();
      }
      else
        this.controller.UI.ChangeInstructionFeedback(2, true);
    }
    // The round continues until both sides are done.
    if (!this.leftIsClicked || !this.rightIsClicked)
      return;
    if (!this.hasDeduction)
      this.controller.Player.CorrectInput();
    this.StateMachine.ChangeState(DDRStateMachine.GameStates.AnimateState);
  }

  private void PlayPressedSound(int btnCode)
  {
    // Codes 3 and 4 share one sound.
    switch (btnCode)
    {
      case 1:
        this.controller.Audio.PlaySFX("SFX_Button_1b", AudioController.DefaultSFXOptions, StringConstants.AudioCategorySFX);
        break;
      case 2:
        this.controller.Audio.PlaySFX("SFX_Button_4b", AudioController.DefaultSFXOptions, StringConstants.AudioCategorySFX);
        break;
      case 3:
      case 4:
        this.controller.Audio.PlaySFX("SFX_Button_2b", AudioController.DefaultSFXOptions, StringConstants.AudioCategorySFX);
        break;
    }
  }

  private void DeductLife()
  {
    this.controller.Player.DeductLife();
    this.controller.UI.UpdateHealth(this.controller.Player.Life);
  }

  private void CheckKeyInput()
  {
    this.CheckLeft();
    this.CheckRight();
  }

  private void CheckLeft()
  {
    // The keys W, S, A and D stand for the left joypad codes 1 to 4. Only the first key pressed in
    // this order counts in a frame.
    if (Input.GetKeyDown(KeyCode.W))
      this.OnJoypadPressed(1, 1);
    else if (Input.GetKeyDown(KeyCode.S))
      this.OnJoypadPressed(1, 2);
    else if (Input.GetKeyDown(KeyCode.A))
      this.OnJoypadPressed(1, 3);
    else if (Input.GetKeyDown(KeyCode.D))
      this.OnJoypadPressed(1, 4);
  }

  private void CheckRight()
  {
    // The arrow keys map to the same codes on the right joypad.
    if (Input.GetKeyDown(KeyCode.UpArrow))
      this.OnJoypadPressed(2, 1);
    else if (Input.GetKeyDown(KeyCode.DownArrow))
      this.OnJoypadPressed(2, 2);
    else if (Input.GetKeyDown(KeyCode.LeftArrow))
      this.OnJoypadPressed(2, 3);
    else if (Input.GetKeyDown(KeyCode.RightArrow))
      this.OnJoypadPressed(2, 4);
  }

  [SerializeField]
  private JoypadHandler joypadLeft;
  [SerializeField]
  private JoypadHandler joypadRight;
  [SerializeField]
  private bool allowKeyboard = true;
  [SerializeField]
  private float inputDuration;
  [SerializeField]
  private float fastestDuration;
  private GameController controller;
  private bool leftIsClicked;
  private bool rightIsClicked;
  private bool hasDeduction;
  private float inputTimer;
  private float inputDelta;
}
