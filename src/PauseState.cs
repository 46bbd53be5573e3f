using UnityEngine;
using System;

public class PauseState : AbstractStateMachine.AbstractStates
{

	// This just stores what state it's coming from so we can go back to it.
	// Does nothing else.
	private static DDRStateMachine.GameStates fromState = DDRStateMachine.GameStates.None;
	public static DDRStateMachine.GameStates FromState {
		get {
			return fromState;
		}
		set {
			fromState = value;
		}
	}

	public static void Restart() {
		// Makes the next unpause go to Initialize, which rebuilds the game when a restart is
		// flagged.
		fromState = DDRStateMachine.GameStates.Initialize;
	}

	public override void StartState(Enum oldState, Enum newState) 
	{
		base.StartState(oldState, newState);

		// The state being paused is stored so UnpauseState can return to it; states seeing Unpause
		// as their previous state skip their setup.
		fromState = (DDRStateMachine.GameStates)oldState;

		StateMachine.GetSharedObject<GameController>("Game Controller").Audio.PauseSounds();
		StateMachine.GetSharedObject<GameController>("Game Controller").GameAnimations.Pause();
	}
}
