/*
 * On entry it sets the camera to its first position, fades the UI in, hides the pause control and
 * resumes audio. Leaving the state shows the pause control again, so pausing is unavailable during
 * the countdown.
 */
using UnityEngine;
using System;

/// <summary>
/// Countdown state runs before the game begins.
/// </summary>
public class CountdownState : AbstractStateMachine.AbstractStates
{
	private GameController controller;

	override public void StartState (Enum oldState, Enum newState) {
		base.StartState(oldState, newState);
		controller = StateMachine.GetSharedObject<GameController>("Game Controller");
		controller.GameAnimations.Play(1, "CamFirstPos");
		controller.UI.FadeIn();
		controller.UI.TogglePauseVisibility(false);
		controller.Audio.ResumeSounds();
	}

	override public void EndState (Enum oldState, Enum newState) {
		base.EndState (oldState, newState);
		controller.UI.TogglePauseVisibility(true);
	}
}
