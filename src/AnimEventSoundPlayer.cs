/*
 * Called by name from animation events; creates a sound for each entry whose ID equals the given
 * name.
 */
using UnityEngine;

public class AnimEventSoundPlayer : MonoBehaviour {

	public SoundID_Path[] Sounds;

	public void AnimEvent_PlaySound(string soundName) {
		foreach (SoundID_Path curSound in Sounds) {
			if (curSound.soundID == soundName) {
				ElletecAudioController.CreateSound(curSound.soundID, "SFX", curSound.soundPath);
			}				
		}		
	}
}
