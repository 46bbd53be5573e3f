/*
 * Runs active play. Each frame, a touch that just began resets the no-input timer. It then either
 * jams the gun when the weapons overheat or casts a ray to aim and fire the agent. The game ends
 * when the vehicle is totalled, and a long gap without taps plays a prompting voice-over. The
 * timer callback keeps the UI bar in step and ends the game when time runs out.
 */
using System;
using UnityEngine;

public class ShooterGameProperState : AbstractStateMachine.AbstractStates
{
	//for detecting if the touch inside the vehicle
	[SerializeField]
	private LayerMask touchTargetLayer;

	float waitForNoInputTrigger= 0;
	float waitForNoInputDuration;

	AGTouchInput input;

	void HandleMonoCountdownTimerOnTimeChanged(bool timeOver)
	{
		if (!timeOver)
		{
			// Fraction of time remaining for the UI, e.g. CurrentTime 30 of Duration 60 gives 0.5.
			float percent = (GSM.Instance.Timer.CurrentTime / GSM.Instance.Timer.Duration);
			GSM.Instance.UI.UpdateTimer(percent);
		}
		else
		{
			Debug.Log(GSM.Instance.Timer.CurrentTime);

			// Guards against asking to end the game when already in the End state.
			if (!GSM.Instance.FSM.CurrentState.Equals(ShooterGameFSM.GameStates.End))
			{
				GSM.Instance.FSM.EndGame();
			}
		}
    }

	public override void StartState(Enum oldState, Enum newState)
	{
		input = AGTouchInput.GetInstance();
		GSM.Instance.Timer.RegisterOnUpdateHandler(HandleMonoCountdownTimerOnTimeChanged);

		Vehicle.Ref.Activate();
		Agent.Ref.Wake();

		waitForNoInputTrigger = 0;
		waitForNoInputDuration = ShooterGameConstants.Instance.GetDataAsFloat(ShooterStringConstants.KeyDefaultWaitForNoInput);
	}

	public override void UpdateState(Enum state)
	{
		if (input.GetTouchCount() > 0 && input.GetTouches()[0].Phase == TouchPhase.Began)
		{
			waitForNoInputTrigger = 0;

			if (Agent.Ref != null)
			{
                if(Agent.Ref.Weapons.IsOverheating)
                {
                    Agent.Ref.GunJammed();
                    GSM.Instance.SFX.PlayOneShot("cannotshoot", GSM.DefaultSFXOptions, StringConstants.AudioCategorySFX);
                }
                else
                {
                    DetectHit(input.GetTouches()[0].Position3);
                }
			}
		}

		// Counts every frame, so the prompt plays after waitForNoInputDuration seconds with no new
		// touch.
		waitForNoInputTrigger += Time.deltaTime;

		if (Vehicle.Ref.Damage.Totalled)
		{
			GSM.Instance.SFX.PlayOneShot("SFX_Tank_Mechanical_Fail", GSM.DefaultSFXOptions, StringConstants.AudioCategorySFX);
			GSM.Instance.FSM.EndGame();
		}
		else if (waitForNoInputTrigger >= waitForNoInputDuration)
		{
			waitForNoInputTrigger = 0;

			// Range(0, 2) returns 0 or 1, picking one of two clips with equal chance.
			int rand = UnityEngine.Random.Range(0, 2);
			if (rand > 0)
			{
				GSM.Instance.SFX.PlayOneShot("Vo_e5p4g2", GSM.DefaultVoiceOverOptions, StringConstants.AudioCategoryVO);
			}
			else
			{
				GSM.Instance.SFX.PlayOneShot("Vo_e5p4g3", GSM.DefaultVoiceOverOptions, StringConstants.AudioCategoryVO);
			}
		}




    }

    private void DetectHit(Vector3 mousePosition)
	{
		Ray ray = Camera.main.ScreenPointToRay(mousePosition);
		RaycastHit hitInfo;

		// Only colliders in touchTargetLayer respond; taps elsewhere aim nothing but have still
		// reset the no-input timer.
		if (Physics.Raycast(ray, out hitInfo, Mathf.Infinity, touchTargetLayer))
		{
			Agent.Ref.FaceTowardsAndShoot(hitInfo.point);
		}
	}
}
