/*
 * Draws a test panel whose three text areas hold a sound id, a layer name and a clip path. Its
 * buttons forward these to static ElletecAudioController calls that stop, play or pause single
 * sounds or layers, create sounds, and fade volume.
 */
using UnityEngine;

public class TestAudio : MonoBehaviour {
	string SoundPlay = string.Empty;
	string SoundLayer = string.Empty;
	string clipPath = string.Empty;
	
	/// <summary>
	/// OnGUI can run several times a frame, so each text area's returned string is stored back to
	/// keep the typed text.
	/// </summary>
	void OnGUI () {
		SoundPlay = GUI.TextArea(new Rect(0,0,100,100),SoundPlay);
		SoundLayer = GUI.TextArea(new Rect(100,0,100,100),SoundLayer);
		clipPath = GUI.TextArea(new Rect(200,0,100,100),clipPath);
		
		if(GUI.Button(new Rect(0,100,100,100),"StopSound")){
			ElletecAudioController.StopSound(SoundPlay);
		}
		if(GUI.Button(new Rect(100,100,100,100),"StopSoundCallback")){
			ElletecAudioController.StopSoundAndCallBack(SoundPlay);
		}
		if(GUI.Button(new Rect(200,100,100,100),"PlaySound")){
			ElletecAudioController.PlaySound(SoundPlay);
		}
		if(GUI.Button(new Rect(300,100,100,100),"PauseSound")){
			ElletecAudioController.PauseSound(SoundPlay);
		}
		
		if(GUI.Button(new Rect(0,200,100,100),"StopLayer")){
			ElletecAudioController.StopLayer(SoundLayer);
		}
		if(GUI.Button(new Rect(100,200,100,100),"StopLayerCallback")){
			ElletecAudioController.StopLayerAndCallBack(SoundLayer);
		}
		if(GUI.Button(new Rect(200,200,100,100),"PlayLayer")){
			ElletecAudioController.PlayLayer(SoundLayer,false);
		}
		if(GUI.Button(new Rect(300,200,100,100),"PauseLayer")){
			ElletecAudioController.PauseLayer(SoundLayer);
		}
		
		if(GUI.Button(new Rect(0,300,100,100),"Create Sound")){
			// The two Create Sound buttons differ only in passing this transform as an extra
			// argument.
			ElletecAudioController.CreateSound(SoundPlay,SoundLayer,clipPath,SoundComplete,transform);
		}
		if(GUI.Button(new Rect(100,300,100,100),"Create Sound")){
			ElletecAudioController.CreateSound(SoundPlay,SoundLayer,clipPath,SoundComplete);
		}
		
		if(GUI.Button(new Rect(0,400,100,100),"FadeTo")){
			ElletecAudioController.FadeVolume(SoundPlay,0.15f,10f);
		}
		
		if(GUI.Button(new Rect(100,400,100,100),"FadeFromTo")){
			ElletecAudioController.FadeVolume(SoundPlay,0.05f,1f,10f); 
		}
	}
	
	/// <summary>
	/// Completion callback passed to both creations; it only logs.
	/// </summary>
	void SoundComplete () {
		Debug.Log("SoundComplete");	
	}
}
