/*
 * On entry, shows the pause screen, fades the UI out, pauses the timer, puts the agent to sleep
 * and deactivates the vehicle. It then reapplies the saved volumes and pauses all audio through
 * the AudioListener.
 */
using UnityEngine;

public class ShooterPauseState : AbstractStateMachine.AbstractStates
{
	public override void StartState (System.Enum oldState, System.Enum newState)
	{
		Debug.Log ("ShooterPauseState|Entered pause state.");

		PauseScreen.Initialize ();
		MiniGame.pauseOnAppBackground = false;

		GSM.Instance.UI.FadeOut();
		GSM.Instance.Timer.PauseTimer ();

		Agent.Ref.Sleep();
		Vehicle.Ref.Deactivate ();

		GSM.DefaultVoiceOverOptions.volume = PersistentData.VOVolume;
		GSM.DefaultSFXOptions.volume = PersistentData.SfxVolume;
		// The BGM takes the stored SFX volume, as in the unpause state.
		GSM.Instance.BGM.SetVolume(PersistentData.SfxVolume);
		GSM.Instance.SFX.SetVolumeByCategory( StringConstants.AudioCategoryVO, PersistentData.VOVolume);
		GSM.Instance.SFX.SetVolumeByCategory( StringConstants.AudioCategorySFX, PersistentData.SfxVolume);

		// Unintuitive, but to avoid the toggling from NGUI's event delegate. Let's just set the sound variable.
		AudioListener.pause = true;
	}
}
