/*
 * Game-flow state machine over GameStates. StartGame enters Start the first time and otherwise
 * acts as Unpause. Pause and EndGame take effect only while in GameProper. Pausing stops the
 * manager's countdown and raises onGamePause before the state change, while Unpause raises
 * onGameUnpause without checking the current state.
 */
using UnityEngine;
using System;

public class ShooterGameFSM : AbstractStateMachine
{
	private int starsAcquired;

	public event OnPauseHandler onGamePause;
	public event OnUnpauseHandler onGameUnpause;

	public int StarsAcquired
	{
		get { return starsAcquired; }
	}

	private void Start()
	{
		if (DebugManager.Ref != null)
		{
			DebugManager.Ref.SetText("[DEV] Tap the screen to invoke Minigame.Instance");
		}
	}

	protected override void OnDestroy()
	{
		// Drops all subscribers so destroyed listeners are no longer referenced.
		onGamePause = null;
		onGameUnpause = null;
		base.OnDestroy();
	}

	public override Type GetStateType()
	{
		return typeof(GameStates);
	}

	public void Initialize()
	{
		StartStateMachine(GameStates.Initialize);
	}

	public void Pause()
	{
		if (!CurrentState.Equals(GameStates.GameProper))
		{
			return;
		}

		// Pause clock
		GSM.Instance.GameMgr.StopCountDown();

		if (onGamePause != null)
		{
			onGamePause();
		}

		ChangeState(GameStates.Pause);
	}

	public void Unpause()
	{
		if (onGameUnpause != null)
		{
			onGameUnpause();
		}

		ChangeState(GameStates.Unpause);
	}

	public void StartGame(bool hasGameStarted)
	{
		if (!hasGameStarted)
		{
			ChangeState(GameStates.Start);
		}
		else
		{
			Unpause();
		}
	}

	public void EndGame()
	{
		if (CurrentState.Equals(GameStates.GameProper))
		{
			ChangeState(GameStates.End);
		}
	}

	public void SetStarsAcquired(int updateVal)
	{
		starsAcquired = updateVal;
	}

	public enum GameStates
	{
		Initialize,
		Start,
		GameProper,
		Pause,
		End,
		Unpause,
		CountDown
	}
	public delegate void OnPauseHandler();
	public delegate void OnUnpauseHandler();
}
