/*
 * Stops SFX, background audio and the voice-over manager at game end, but keeps movement running.
 */
using UnityEngine;

public class CharacterContinuous : Character
{
	protected override void OnGameComplete()
	{		
		ElletecAudioController.StopLayer("SFX");
		ElletecAudioController.StopLayer("BACKGROUND");
		MiniGameVOManager.Instance.DestroyManager();
	}
}
