/*
 * Handles debug input only while the debug manager's manual-initialize flag is set. P mutes sound
 * effects and O turns them back on, pushing the stored volumes into the default options and the
 * audio players. Screen touches drive the minigame: the first touch initializes it, the second
 * starts its countdown, and later touches do nothing until Reset clears the recorded steps.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugKeyboardInputHandler : MonoBehaviour {
	
	/// <summary>
	/// Records which touch steps have already run; the mouse key codes serve only as markers here,
	/// not as real input.
	/// </summary>
	private List<KeyCode> limitedKeyCodes;
	
	
	private void Awake() {
		limitedKeyCodes = new List<KeyCode>();
	}
	
	private void Update() {
		
		if(!DebugManager.Ref.ManualInitialize) {
			return;
		}
		
		// Turn off the sound
		if(Input.GetKeyDown(KeyCode.P)) {
			PersistentData.SfxVolume = 0;
			
			GSM.DefaultVoiceOverOptions.volume = PersistentData.VOVolume;
			GSM.DefaultSFXOptions.volume 		= PersistentData.SfxVolume;
			// Background music volume follows the SFX volume, not a separate setting.
			GSM.Instance.BGM.SetVolume(PersistentData.SfxVolume);
			GSM.Instance.SFX.SetVolumeByCategory(StringConstants.AudioCategoryVO, PersistentData.VOVolume);
			GSM.Instance.SFX.SetVolumeByCategory(StringConstants.AudioCategorySFX, PersistentData.SfxVolume);
		}
		
		// Turn on the sound
		else if(Input.GetKeyDown(KeyCode.O)) {
			PersistentData.SfxVolume = 1;
			
			GSM.DefaultVoiceOverOptions.volume = PersistentData.VOVolume;
			GSM.DefaultSFXOptions.volume 		= PersistentData.SfxVolume;
			GSM.Instance.BGM.SetVolume(PersistentData.SfxVolume);
			GSM.Instance.SFX.SetVolumeByCategory(StringConstants.AudioCategoryVO, PersistentData.VOVolume);
			GSM.Instance.SFX.SetVolumeByCategory(StringConstants.AudioCategorySFX, PersistentData.SfxVolume);
		}
		
		else if(AGTouchInput.GetInstance().GetTouchCount() > 0 && AGTouchInput.GetInstance().GetTouches()[0].Phase == TouchPhase.Began) {
			if(!limitedKeyCodes.Contains(KeyCode.Mouse1)) {
				limitedKeyCodes.Add(KeyCode.Mouse1);
				MiniGame.Instance.Initialize();
			}
			else if(!limitedKeyCodes.Contains(KeyCode.Mouse2)) {
				limitedKeyCodes.Add(KeyCode.Mouse2);
				MiniGame.Instance.StartCountDown(CallbackStub);
			}
		}
	}
	
	private void CallbackStub(bool success) {
		// Receives the result passed to StartCountDown's callback and only logs it.
		Debug.Log("DebugKeyboardInputHandler.CallbackStub| Game ended, player wins? " + success);
	}
	
	public void Reset() {
		limitedKeyCodes.Clear();
	}
}
