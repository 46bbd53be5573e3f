/*
 * Plays one clip on the object's audio source and gates it with two flags, one for the sound and
 * one for its layer; ShouldPlay needs both. Update treats a stopped source as finished only when
 * both flags are set. It then runs the completion callback once and destroys the object if
 * OnFinishDestroy is set. On destruction the id is reported through the destroy callback unless
 * Clear has dropped the info.
 */
using UnityEngine;

public class ElletecAudioComponent : MonoBehaviour
{
	bool isLayerActive = true;
	bool isActive = true;
	bool OnFinishDestroy = true;
	
	AudioInfo audioInfo = new AudioInfo();

	void OnDestroy () {
		if(audioInfo != null) {
			audioInfo.destroySound(audioInfo.id);
		}
		audioInfo = null;
	}
	
	public void CreateSound (string id, string layer, AudioClip clip,bool loop,float volume,System.Action<string> destroySounCallBack, System.Action onCompleteCallback = null, bool onFinishDestroy = true) {
		audioInfo.Initialize(id,layer);

		isLayerActive = true;
		isActive = true;
		audioInfo.destroySound = destroySounCallBack;
		if (clip==null)
		{
			throw(new UnityException("ElletecAudioComponent::CreateSound - audio clip not found at " + id));
		}
		audio.clip = clip;
		audio.volume = volume;
		
		// Loop is only ever switched on here; a looping clip keeps playing, so Update never
		// completes it until it is stopped.
		if(loop) {
			audio.loop = true;
		}
		
		audio.Play();
		
		if(onCompleteCallback!=null){
			audioInfo.OnComplete = onCompleteCallback;
		} else {
			audioInfo.OnComplete = null;
		}
		
		OnFinishDestroy = onFinishDestroy;
	}
	
	public void StopSound () {
		isLayerActive = true;
		isActive = true;
		audioInfo.OnComplete = null;
		audio.Stop();
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Keeps the completion callback, so the next Update sees the stopped source and runs it.
	/// </summary>
	public void StopSoundAndCallBack () {
		isLayerActive = true;
		isActive = true;
		audio.Stop();
	}
	
	public void PlaySound () {
		isActive = true;
		if(ShouldPlay() && !audio.isPlaying){
			audio.Play();
		}
	}
	
	/// <summary>
	/// Clearing isActive keeps Update from treating the paused source as finished.
	/// </summary>
	public void PauseSound () {
		isActive = false;
		audio.Pause();
	}
	
	public void LayerStopped () {
		StopSound();
	}
	
	public void LayerStoppedAndCallBack () {
		StopSoundAndCallBack();
	}
	
	/// <summary>
	/// Without overrideSounds, a sound paused on its own stays silent when its layer resumes.
	/// </summary>
	public void LayerPlay (bool overrideSounds) {
		if(overrideSounds){
			isActive = true;
		}
		
		isLayerActive = true;
		if(ShouldPlay()){
			audio.Play();
		}
	}
	
	public void LayerPaused() {
		isLayerActive = false;
		audio.Pause();
	}

	public void FadeVolume(float initialVolume, float targetVolume, float time) {
		ElletecVolumeFade elletecVolumeFade = this.gameObject.AddComponent<ElletecVolumeFade>();
		elletecVolumeFade.initialVolume = initialVolume;
		elletecVolumeFade.targetVolume = targetVolume;
		elletecVolumeFade.time = time;
	}
	

	public bool ShouldPlay()  {
		return (isActive && isLayerActive);
	}
	
	public void Clear() {
		audioInfo = null;
	}	
	
	void Update() {
		if(ShouldPlay() && !audio.isPlaying) {
			if(audioInfo.OnComplete != null){
				System.Action onComplete = audioInfo.OnComplete;
				audioInfo.OnComplete = null;
				onComplete();
			}				
			
			if(OnFinishDestroy){
				Destroy(gameObject);
			}
		}		
	}
	
	[System.Serializable]
	class AudioInfo {
		public string layer;
		public string id;
		public System.Action<string> destroySound;
		public System.Action OnComplete;
		
		public void Initialize(string _id, string _layer) {
			id=_id;
			layer=_layer;
		}
	}
}
