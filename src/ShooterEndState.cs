/*
 * Runs the end of a round. On entry it fades out the music and UI, pauses the timer, sets the
 * agent to idle and decides the result from the timer. A win awards stars and wrecks the vehicle,
 * and each result plays its own jingle and first closing voice-over. UpdateState polls each frame:
 * when the first clip ends it starts the second, and when that ends it reports the result to the
 * game manager.
 */
using System;
using UnityEngine;

public class ShooterEndState : AbstractStateMachine.AbstractStates
{
    private AudioSourceObject endingVoiceOver1;
    private AudioSourceObject endingVoiceOver2;

    /// <summary>
    /// Player is still alive => Player Won
    /// </summary>
    private bool playerWon;

    public override void StartState(Enum oldState, Enum newState)
    {
        Debug.Log("ShooterEndState|End game sequence initiated.");

        // Cleared so UpdateState never acts on clips left over from an earlier round.
        endingVoiceOver1 = null;
        endingVoiceOver2 = null;

        GSM.Instance.BGM.FadeOut();
        GSM.Instance.UI.FadeOut();

        GSM.Instance.Timer.PauseTimer();
        Agent.Ref.Idle();
        Vehicle.Ref.HideDamageSpots();

        var playerTime = GSM.Instance.Timer.CurrentTime;
        var timeLeft = GSM.Instance.Timer.Duration - playerTime;
        // Any time above zero counts as a win; exactly zero is a loss.
        playerWon = (playerTime > 0);
        if (playerWon)
        {
            Vehicle.Ref.DestroyCompletely();
            Vehicle.Ref.Stop();

            // The ratio is (Duration - CurrentTime) / Duration. With Duration 60, CurrentTime 40
            // gives 0.33 and 3 stars, 15 gives 0.75 and 2 stars, and 6 gives 0.9 and 1 star.
            if (timeLeft / GSM.Instance.Timer.Duration <= 0.5f)
            {
                GSM.Instance.FSM.SetStarsAcquired(3);
            }
            else if (timeLeft / GSM.Instance.Timer.Duration <= 0.8)
            {
                GSM.Instance.FSM.SetStarsAcquired(2);
            }
            else
            {
                GSM.Instance.FSM.SetStarsAcquired(1);
            }

            GSM.Instance.SFX.PlayOneShot("SFX_game_win_jingle", GSM.DefaultSFXOptions, StringConstants.AudioCategorySFX);
            endingVoiceOver1 = GSM.Instance.SFX.PlayOneShot("Vo_e5p4g10", GSM.DefaultVoiceOverOptions.volume, false, false, false, StringConstants.AudioCategoryVO);
            Debug.Log(endingVoiceOver1.AudioKey);
        }
        else
        {
            GSM.Instance.SFX.PlayOneShot("SFX_game_lose_jingle", GSM.DefaultSFXOptions, StringConstants.AudioCategorySFX);
            endingVoiceOver1 = GSM.Instance.SFX.PlayOneShot("Vo_e5p4g12", GSM.DefaultVoiceOverOptions.volume, false, false, false, StringConstants.AudioCategoryVO);
        }

        if (DebugManager.Ref != null)
            DebugManager.Ref.SetText("[DEV] Player got " + GSM.Instance.FSM.StarsAcquired + " stars.");
    }

    public override void UpdateState(Enum state)
    {
        if (endingVoiceOver1 != null)
        {
            // A clip counts as finished when its source stops or its object is deactivated. The
            // return leaves the second clip unchecked until next frame.
            if (!endingVoiceOver1.Source.isPlaying || !endingVoiceOver1.gameObject.activeSelf)
            {
                endingVoiceOver1 = null;
                endingVoiceOver2 = GSM.Instance.SFX.PlayOneShot((playerWon) ? "Vo_e5p4g11" : "Vo_e5p4g13", GSM.DefaultVoiceOverOptions.volume, false, false, false, StringConstants.AudioCategoryVO);
                return;
            }
        }

        if (endingVoiceOver2 != null)
        {
            if (!endingVoiceOver2.Source.isPlaying || !endingVoiceOver2.gameObject.activeSelf)
            {
                // Clearing the field makes CallGameCompleted run only once.
                endingVoiceOver2 = null;
                CallGameCompleted();
            }
        }
    }

    public override void EndState(Enum oldState, Enum newState)
    {
        base.EndState(oldState, newState);
    }

    private void CallGameCompleted()
    {
        GSM.Instance.GameMgr.Completed(playerWon);
    }
}
