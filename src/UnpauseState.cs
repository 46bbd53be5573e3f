/*
 * Resumes audio on entry. On its first update it resumes animations and returns to the state that
 * PauseState recorded. That state sees Unpause as its old state, and several states use this to
 * skip redoing their entry work.
 */
using System;
using UnityEngine;

public class UnpauseState : AbstractStateMachine.AbstractStates
{
	private GameController controller;
	[SerializeField]
	private float unpauseTimer = 3f;
	
	public override void StartState(Enum oldState, Enum newState) 
	{
		base.StartState(oldState, newState);
		Debug.Log("PAUSE STATE");

		controller = StateMachine.GetSharedObject<GameController>("Game Controller");
		controller.Audio.ResumeSounds();
	}

	public override void UpdateState (System.Enum state) 
	{
		base.UpdateState (state);

		controller.GameAnimations.Resume();
		StateMachine.ChangeState(PauseState.FromState);
	}
}
