/*
 * Defines the game's states and thin wrappers that request transitions.
 */
using System;

public class DDRStateMachine : AbstractStateMachine
{
	public enum GameStates
	{
		/// <summary>
		/// None is the default value of PauseState.FromState until a pause records a real state.
		/// </summary>
		Initialize, Generate, InputState, AnimateState, Pause, Unpause, End, Countdown, None
	}

	public override Type GetStateType ()
	{
		return typeof(DDRStateMachine.GameStates);
	}

	public void Initialize ()
	{
		base.StartStateMachine(DDRStateMachine.GameStates.Initialize);
	}

	public void Pause ()
	{
		ChangeState (DDRStateMachine.GameStates.Pause);
	}
	
	public void Unpause ()
	{
		ChangeState (DDRStateMachine.GameStates.Unpause);
	}

	public void StartGame ()
	{
		ChangeState (DDRStateMachine.GameStates.InputState);
	}

	public void EndGame ()
	{
		// EndGame is ignored outside InputState, so it cannot cut into an animation or the
		// countdown.
		if ( CurrentState.Equals(DDRStateMachine.GameStates.InputState) ) {
			ChangeState (DDRStateMachine.GameStates.End);
		}
	}
}
