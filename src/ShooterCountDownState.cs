/*
 * On entry, the countdown fades the UI in, hides the pause button and unpauses audio; on exit, the
 * pause button returns.
 */
using UnityEngine;

public class ShooterCountDownState : AbstractStateMachine.AbstractStates
{
	public override void StartState (System.Enum oldState, System.Enum newState)
	{
		Debug.Log ("ShooterCountDownState.StartState");

		GSM.Instance.UI.FadeIn ();

		GSM.Instance.UI.TogglePauseButtonVisibility (false);
		AudioListener.pause = false;
	}

	public override void EndState(System.Enum oldState, System.Enum newState)
	{
		GSM.Instance.UI.TogglePauseButtonVisibility (true);
	}
}
