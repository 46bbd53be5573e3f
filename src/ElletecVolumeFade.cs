/*
 * Lerps the sibling audio source's volume from initialVolume to targetVolume over time seconds,
 * holding while the ElletecAudioComponent is paused, then sets the exact target and removes
 * itself.
 */
using UnityEngine;
using System.Collections;

public class ElletecVolumeFade : MonoBehaviour {
	public float initialVolume;
	public float targetVolume;
	public float time;

	void Start() {
		StartCoroutine(FadeVolumeCoroutine(initialVolume,targetVolume,time));
	}
	
	IEnumerator FadeVolumeCoroutine (float initialVolume, float targetVolume, float time) {
		float startTime = 0;
		ElletecAudioComponent audioComponent = this.GetComponent<ElletecAudioComponent>();
		while(startTime <= time) {
			audio.volume = Mathf.Lerp(initialVolume,targetVolume,startTime/time);
			startTime += Time.deltaTime;
			yield return new WaitForFixedUpdate();
			// Paused time is not added to the elapsed counter, so the fade resumes where it
			// stopped.
			while(!audioComponent.ShouldPlay()){
				yield return new WaitForFixedUpdate();
			}
		}
		audio.volume = targetVolume;
		
		Destroy(this);
	}
}
