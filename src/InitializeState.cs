/*
 * Sets up a round: the UI, health, the first three instruction pairs and audio, then reports the
 * restart to GameController.
 */
using System;
using UnityEngine;

public class InitializeState : AbstractStateMachine.AbstractStates
{
	protected GameController controller;

	public override void StartState(Enum oldState, Enum newState) 
	{
		base.StartState(oldState, newState);

		// Resuming skips the setup, unless the controller is restarting. In that case the full
		// setup runs again.
		if (oldState.Equals(DDRStateMachine.GameStates.Unpause) && !StateMachine.GetSharedObject<GameController>("Game Controller").IsRestarting) {
			return;
		}
		controller = StateMachine.GetSharedObject<GameController>("Game Controller");
		controller.UI.Initialize();
		controller.UI.StartSpyclopBeginAnimation();
		controller.UI.UpdateHealth(controller.Player.Life);
		controller.UI.InitialInstructions(controller.Player.InitializeInstructions());

		controller.Audio.Initialize();
		controller.GameRestarted();
	}
}
