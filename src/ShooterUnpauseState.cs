using UnityEngine;

public class ShooterUnpauseState : AbstractStateMachine.AbstractStates
{
	public override void StartState (System.Enum oldState, System.Enum newState)
	{
		base.StartState (oldState, newState);

		// Resumes the timer that the pause state stopped, keeping the elapsed time.
		GSM.Instance.Timer.Resume ();

		//While the sound tracks appear to be configured like so.. VO sounds
		//are actually accounted for by BGM sound source
		GSM.DefaultVoiceOverOptions.volume = PersistentData.VOVolume;
		GSM.DefaultSFXOptions.volume = PersistentData.SfxVolume;
 		// The background source also carries VO, yet its volume follows the SFX setting.
 		GSM.Instance.BGM.SetVolume(PersistentData.SfxVolume);
		GSM.Instance.SFX.SetVolumeByCategory( StringConstants.AudioCategoryVO, PersistentData.VOVolume);
		GSM.Instance.SFX.SetVolumeByCategory( StringConstants.AudioCategorySFX, PersistentData.SfxVolume);

		// Unintuitive, but to avoid the toggling from NGUI's event delegate. Let's just set the sound variable.
		AudioListener.pause = false;
	}

	public override void UpdateState (System.Enum state)
	{
		base.UpdateState (state);

		// This state lasts a single update and then always hands back to GameProper.
		StateMachine.ChangeState (ShooterGameFSM.GameStates.GameProper);
	}
}
