/*
 * Starts the countdown timer with the configured initial time, stops and deactivates the vehicle,
 * and loops the music.
 */
using System;
using UnityEngine;

public class ShooterStartState : AbstractStateMachine.AbstractStates
{
	public override void StartState(Enum oldState, Enum newState)
	{
		GSM.Instance.Timer.InitializeMonoTimer(ShooterGameConstants.Instance.GetDataAsFloat(ShooterStringConstants.KeyInitialTime));
		GSM.Instance.Timer.StartTimer();

		Vehicle.Ref.Stop();
		Vehicle.Ref.Deactivate();

		GSM.Instance.BGM.Play("SFX_Game5_Music", true);
	}

	public override void UpdateState(Enum state)
	{
		// Moves on to GameProper on the first update.
		GSM.Instance.FSM.ChangeState(ShooterGameFSM.GameStates.GameProper);
	}

	public override void EndState(Enum oldState, Enum newState)
	{
		base.EndState(oldState, newState);

		if (DebugManager.Ref != null)
			DebugManager.Ref.SetText("[DEV] Tap on the targetted weak spots.");
	}
}
