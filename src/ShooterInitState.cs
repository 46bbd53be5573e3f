using UnityEngine;

//Dev Comment: This State will Initialize all resources once at the beginning.
public class ShooterInitState : AbstractStateMachine.AbstractStates
{
	public override void StartState (System.Enum oldState, System.Enum newState)
	{
		// Timer display starts full and the timer itself is reset before play begins.
		GSM.Instance.UI.UpdateTimer (1f);
		GSM.Instance.Timer.Reset ();

		GSM.Instance.UI.UpdateHitsGauge(ShooterGameConstants.Instance.GetDataAsInt(ShooterStringConstants.KeyInitialTargetCount));

		// Preset reference
		// Let InputMgr know what UI Camera to use for the From Position Check
		GSM.Instance.InputMgr.SetUICameraReference (GSM.Instance.UI.UICam);

		// Let StateMachine know the amount of stars earned.
		GSM.Instance.FSM.SetStarsAcquired (0);

		// Initialize effects
		GSM.Instance.Particles.Initialize ();
		// Audio managers are set up before the volumes below are applied to them.
		GSM.Instance.BGM.Initialize(0.35f, 1f);

		GSM.Instance.SFX.Initialize(1f, 1f);

		GSM.DefaultVoiceOverOptions.volume = PersistentData.VOVolume;
		GSM.DefaultSFXOptions.volume = PersistentData.SfxVolume;

		// The background track takes the SFX volume setting, not the VO one.
		GSM.Instance.BGM.SetVolume(PersistentData.SfxVolume);
		GSM.Instance.SFX.SetVolumeByCategory( StringConstants.AudioCategoryVO, PersistentData.VOVolume);
		GSM.Instance.SFX.SetVolumeByCategory( StringConstants.AudioCategorySFX, PersistentData.SfxVolume);

		// Initialize Objects
		Vehicle.Ref.Initialize ();
		// Vehicle and agent are set up here once, and the pause state later sleeps and deactivates
		// them.
		Agent.Ref.Initialize ();

		if(DebugManager.Ref != null) {
			DebugManager.Ref.SetText ("[DEV] Tap again to invoke Minigame.StartCountDown");
		}
	}

	public override void EndState(System.Enum oldState, System.Enum newState)
	{
		base.EndState (oldState, newState);
	}
}
