/*
 * Manages named sound effects grouped into named layers through static calls, backed by one lazily
 * created controller object. CreateSound either instantiates soundPrefab under the controller or
 * uses a caller-supplied object. It registers the object by id in two static maps: idsToLayer for
 * the layer name, and the layer's audioSources for the object. Per-sound and per-layer calls look
 * the object up through both maps and forward to its ElletecAudioComponent. DestroySound is handed
 * to each component to unregister the id. Once the application starts quitting, Instance returns
 * null and every guarded call does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ElletecAudioController : MonoBehaviour
{
	/// <summary>
	/// Singleton reference, set by Awake or by the Instance getter when it creates a controller.
	/// </summary>
	private static ElletecAudioController instance;
	/// <summary>
	/// Template cloned for every sound created without attachToGameObject.
	/// </summary>
	public GameObject soundPrefab;
	
	/// <summary>
	/// Static, so it outlives the controller object; once set, Instance stops recreating a
	/// controller during shutdown.
	/// </summary>
	private static bool applicationQuitting = false;
	
	/// <summary>
	/// Holds one layer's sounds keyed by id, plus status, which is false after PauseLayer and true
	/// after PlayLayer.
	/// </summary>
	[Serializable]
	private class AudioLayer
	{
		public string layer;
		public Dictionary<string, GameObject> audioSources;
		public bool status = true;
	}
	
	public static ElletecAudioController Instance
	{
		get
		{
			// Without this check, a call made during shutdown would build a fresh controller
			// object while the scene is being torn down.
			if (!applicationQuitting) {
				if (instance == null) {
					Debug.Log("Creating a new object for ElletecAudioController");
					GameObject newAudioController = new GameObject(
						"ElletecAudioController");
					instance = newAudioController.AddComponent
						<ElletecAudioController>();
				}
				
				return instance;
			} else {
				return null;
			}
		}
	}

	void Awake()
	{
		// Keeps the first controller; a second one in a scene destroys its whole GameObject, not
		// just this component.
		if (instance != null && instance != this) {
			Debug.LogWarning(
				"Duplicate Instance of ElletecAudioController being created. "
				+ "This instance will be destroyed.");
			Destroy(this.gameObject);
			return;
		} else {
			instance = this;
		}
	}

	void OnApplicationQuit()
	{
		applicationQuitting = true;
	}
	
	/// <summary>
	/// These maps are static, so registrations persist in memory independent of any particular
	/// controller object.
	/// </summary>
	private static Dictionary<string, AudioLayer> audioLayers
		= new Dictionary<string, AudioLayer>();
	
	private static Dictionary<string, string> idsToLayer
		= new Dictionary<string, string>();
		
	private static Dictionary<string, float> audioLayerVolumes
		= new Dictionary<string, float>();

	/// <summary>
	/// Passed to each component as its removal callback. The id must still be registered, since
	/// both indexers throw KeyNotFoundException otherwise.
	/// </summary>
	private static void DestroySound(string id)
	{
		if (Instance == null) {
			return;
		}

		AudioLayer layer = audioLayers[idsToLayer[id]];
		layer.audioSources.Remove(id);
		idsToLayer.Remove(id);
	}
	
	/// <summary>
	/// Creates the layer, with default volume, only when it is missing.
	/// </summary>
	private static void LayerCheck(string layer)
	{
		if (Instance == null) {
			return;
		}

		if (audioLayers.ContainsKey(layer) == false) {
			CreateLayer(layer);
		}
	}

	public static void CreateSound(string id, string layer, string path,
		Action onCompleteCallback = null, Transform parentTransform = null,
		bool loop = false, float volume = 1.0f, bool onFinishDestroy = true,
		GameObject attachToGameObject = null)
	{
		if (Instance == null) {
			return;
		}

		// The cast yields null both when nothing exists at path and when the asset is not an
		// AudioClip, and both cases are logged and skipped.
		AudioClip clip = Resources.Load(path) as AudioClip;
		if (clip == null) {
			Debug.LogError("ElletecAudioComponent::CreateSound "
				+ "- audio clip not found at " + path);
			return;
		}
		
		CreateSound(id, layer, clip, onCompleteCallback, parentTransform,
			loop, volume, onFinishDestroy, attachToGameObject);
	}

	public static void CreateSound(string id, string layer, AudioClip clip,
		Action onCompleteCallback = null, Transform parentTransform = null,
		bool loop = false, float volume = 1.0f, bool onFinishDestroy = true,
		GameObject attachToGameObject = null)
	{
		if (Instance == null) {
			return;
		}
		
		// CreateLayer uses Dictionary.Add, so this check keeps a second call for the same layer
		// from throwing.
		if (audioLayers.ContainsKey(layer) == false) {
			CreateLayer(layer);
		}

		GameObject gameObj = null;
		// Without an attach target, GetElletecAudioComponent replaces any earlier sound with this
		// id and registers the new clone itself.
		if (attachToGameObject == null) {
			gameObj = GetElletecAudioComponent(layer, id);
		} else if (attachToGameObject
			.GetComponent<ElletecAudioComponent>() == null) {
			gameObj = attachToGameObject;
			attachToGameObject.AddComponent<ElletecAudioComponent>();
		} else {
			gameObj = attachToGameObject;
		}
		
		// Only the attached path needs registering here; the prefab path was registered inside
		// GetElletecAudioComponent.
		if (attachToGameObject != null) {
			if (idsToLayer.ContainsKey(id)) {
				// As in GetElletecAudioComponent, an earlier sound under this id is cleared and
				// destroyed, so its OnDestroy cannot remove the new entry.
				GameObject oldObj = audioLayers[idsToLayer[id]].audioSources[id];
				audioLayers[idsToLayer[id]].audioSources.Remove(id);
				// When the same object is reused under the same id, it is kept rather than
				// destroyed.
				if (oldObj != gameObj) {
					oldObj.GetComponent<ElletecAudioComponent>().Clear();
					Destroy(oldObj);
				}
			}
			audioLayers[layer].audioSources[id] = gameObj;
			idsToLayer[id] = layer;
		}
		
		// Reparenting moves the object onto the parent's origin, so the sound plays from that
		// transform's position.
		if (parentTransform != null) {
			gameObj.transform.parent = parentTransform;
			gameObj.transform.localPosition = Vector3.zero;
		}
		
		ElletecAudioComponent audioComponent
			= gameObj.GetComponent<ElletecAudioComponent>();
		// A layer volume below 1 overrides the per-sound volume. For example, layer 0.5 with
		// volume 0.8 plays at 0.5, while layer 1.0 with volume 0.3 plays at 0.3.
		if (audioLayerVolumes[layer] < 1.0f) {
			audioComponent.CreateSound(id, layer, clip, loop,
				audioLayerVolumes[layer], DestroySound, onCompleteCallback,
				onFinishDestroy);
		} else {
			audioComponent.CreateSound(id, layer, clip, loop, volume,
				DestroySound, onCompleteCallback, onFinishDestroy);
		}

		// A sound created in a paused layer is paused at once so that it matches the layer.
		if (audioLayers[layer].status == false) {
			audioComponent.LayerPaused();
		}
	}

	public static void StopSound(string id)
	{
		if (Instance == null) {
			return;
		}
		
		// Unknown ids are ignored. The same two-step lookup guards the other per-id controls.
		if (idsToLayer.ContainsKey(id)
			&& audioLayers.ContainsKey(idsToLayer[id])) {
			AudioLayer layer = audioLayers[idsToLayer[id]];
			layer.audioSources[id].GetComponent<ElletecAudioComponent>().StopSound();
		}
	}
	
	public static void StopSoundAndCallBack(string id)
	{
		if (Instance == null) {
			return;
		}
		
		if (idsToLayer.ContainsKey(id)
			&& audioLayers.ContainsKey(idsToLayer[id])) {
			AudioLayer layer = audioLayers[idsToLayer[id]];
			layer.audioSources[id]
				.GetComponent<ElletecAudioComponent>().StopSoundAndCallBack();
		}
	}

	public static void PlaySound(string id)
	{
		if (Instance == null) {
			return;
		}
		if (idsToLayer.ContainsKey(id)
			&& audioLayers.ContainsKey(idsToLayer[id])) {
			AudioLayer layer = audioLayers[idsToLayer[id]];
			layer.audioSources[id].GetComponent<ElletecAudioComponent>().PlaySound();
		}
	}

	public static void PauseSound(string id)
	{
		if (Instance == null) {
			return;
		}
		
		if (idsToLayer.ContainsKey(id)
			&& audioLayers.ContainsKey(idsToLayer[id])) {
			AudioLayer layer = audioLayers[idsToLayer[id]];
			layer.audioSources[id].GetComponent<ElletecAudioComponent>().PauseSound();
		}
	}

	/// <summary>
	/// Reports whether the id is registered, not whether its clip is audible, so a paused sound
	/// still returns true. This call does not check Instance.
	/// </summary>
	public static bool IsSoundPlaying(string id)
	{
		return idsToLayer.ContainsKey(id);
	}

	/// <summary>
	/// Unlike PauseLayer, this leaves the layer status unchanged, so sounds created later in the
	/// layer are not paused.
	/// </summary>
	public static void StopLayer(string layer)
	{
		if (Instance == null) {
			return;
		}

		if (audioLayers.ContainsKey(layer)) {
			AudioLayer audioLayer = audioLayers[layer];
			foreach (GameObject obj in audioLayer.audioSources.Values) {
				obj.GetComponent<ElletecAudioComponent>().LayerStopped();
			}
		}
	}

	public static void StopLayerAndCallBack(string layer)
	{
		if (Instance == null) {
			return;
		}
	
		if (audioLayers.ContainsKey(layer)) {
			AudioLayer audioLayer = audioLayers[layer];
			foreach (GameObject obj in audioLayer.audioSources.Values) {
				obj.GetComponent<ElletecAudioComponent>().LayerStoppedAndCallBack();
			}
		}
	}

	/// <summary>
	/// Sets status back to true so later CreateSound calls in this layer are not paused.
	/// overrideSounds is passed on to each component.
	/// </summary>
	public static void PlayLayer(string layer, bool overrideSounds = false)
	{
		if (Instance == null) {
			return;
		}
		
		if (audioLayers.ContainsKey(layer)) {
			AudioLayer audioLayer = audioLayers[layer];
			audioLayer.status = true;
			foreach (GameObject obj in audioLayer.audioSources.Values) {
				obj.GetComponent<ElletecAudioComponent>()
					.LayerPlay(overrideSounds);
			}
		}
	}

	public static void PauseLayer(string layer)
	{
		if (Instance == null) {
			return;
		}

		if (audioLayers.ContainsKey(layer)) {
			AudioLayer audioLayer = audioLayers[layer];
			audioLayer.status = false;
			foreach (GameObject obj in audioLayer.audioSources.Values) {
				obj.GetComponent<ElletecAudioComponent>().LayerPaused();
			}
		}
	}

	public static GameObject GetAudioGameObject(string id)
	{
		if (Instance != null
			&& idsToLayer.ContainsKey(id)) {
			AudioLayer layer = audioLayers[idsToLayer[id]];
			return layer.audioSources[id];
		}

		return null;
	}

	public static AudioSource GetAudioComponent(string id)
	{
		if (Instance != null
			&& idsToLayer.ContainsKey(id)) {
			AudioLayer layer = audioLayers[idsToLayer[id]];
			// Uses the legacy audio shortcut property of GameObject to reach the AudioSource.
			return layer.audioSources[id].audio;
		}

		return null;	
	}

	public static void SetVolume(string id, float newVolume)
	{
		if (Instance == null) {
			return;
		}

		if (idsToLayer.ContainsKey(id)) {
			AudioLayer layer = audioLayers[idsToLayer[id]];
			GameObject obj = layer.audioSources[id];
			// Writes the AudioSource directly, ignoring the layer volume.
			obj.audio.volume = newVolume;
		}
	}

	/// <summary>
	/// Sets every current source in the layer to exactly newVolume, whatever each sound's own
	/// volume was.
	/// </summary>
	public static void SetLayerVolume(string layer, float newVolume)
	{
		if (Instance == null) {
			return;
		}
	
		if (audioLayerVolumes.ContainsKey(layer)) {
			if (audioLayers.ContainsKey(layer)) {
				Dictionary<string, GameObject> sources 
					= audioLayers[layer].audioSources;
				foreach (GameObject obj in sources.Values) {
					obj.audio.volume = newVolume;
				}
			}
			
			audioLayerVolumes[layer] = newVolume;
		} else {
			// Reached for a layer not created yet. The stored value is kept by CreateLayer and
			// then caps later sounds in that layer.
			audioLayerVolumes.Add(layer, newVolume);
		}
	}

	public static void FadeVolume(string id, float initialVolume, 
		float targetVolume, float time)
	{
		if (Instance == null) {
			return;
		}

		if (idsToLayer.ContainsKey(id)) {
			AudioLayer layer = audioLayers[idsToLayer[id]];
			GameObject obj = layer.audioSources[id];
			ElletecAudioComponent audioComponent
				= obj.GetComponent<ElletecAudioComponent>();
			audioComponent.FadeVolume(initialVolume, targetVolume, time);
		}
	}

	public static void FadeVolume(string id, 
		float targetVolume, float time)
	{		
		if (Instance == null) {
			return;
		}

		if (idsToLayer.ContainsKey(id)) {
			AudioLayer layer = audioLayers[idsToLayer[id]];
			GameObject obj = layer.audioSources[id];
			ElletecAudioComponent audioComponent
				= obj.GetComponent<ElletecAudioComponent>();
			// Starts the fade from the source's current volume instead of a caller-given start.
			audioComponent.FadeVolume(obj.audio.volume, targetVolume, time);
		}
	}

	public static void ResetSound(string id)
	{
		if (Instance == null) {
			return;
		}
		
		if (idsToLayer.ContainsKey(id)) {
			AudioLayer layer = audioLayers[idsToLayer[id]];
			GameObject obj = layer.audioSources[id];
			// Rewinds the clip to its start without changing whether it is playing or paused.
			obj.audio.time = 0.0f;
		}
	}

	public static void ResetLayer(string layer)
	{
		if (Instance == null) {
			return;
		}
		
		if (audioLayers.ContainsKey(layer)) {
			AudioLayer audioLayer = audioLayers[layer];
			foreach (GameObject obj in audioLayer.audioSources.Values) {
				obj.audio.time = 0.0f;
			}
		}
	}
	
	/// <summary>
	/// Throws on a layer that already exists, so callers check first. A volume already set through
	/// SetLayerVolume is kept; otherwise the layer starts at 1.0.
	/// </summary>
	private static void CreateLayer(string layer)
	{
		if (Instance == null) {
			return;
		}
		
		AudioLayer newLayer = new AudioLayer();
		newLayer.audioSources = new Dictionary<string, GameObject>();
		newLayer.status = true;
		newLayer.layer = layer;
		audioLayers.Add(layer, newLayer);
		
		if (audioLayerVolumes.ContainsKey(layer) == false) {
			audioLayerVolumes.Add(layer, 1.0f);
		}
	}
	
	private static GameObject GetElletecAudioComponent(string layer, string id)
	{
		if (Instance == null) {
			return null;
		}
		
		GameObject audioObj;
		// An id is unique across all layers, so reusing it in any layer removes the older sound
		// first.
		if (idsToLayer.ContainsKey(id)) {
			AudioLayer oldLayer = audioLayers[idsToLayer[id]];
			audioObj = oldLayer.audioSources[id];
			oldLayer.audioSources.Remove(id);
			oldLayer = null;
			
			ElletecAudioComponent audioComp
				= audioObj.GetComponent<ElletecAudioComponent>();
			audioComp.Clear();
			
			Destroy(audioObj);
		}

		// The clone is parented under the controller at its origin and named after the id.
		audioObj = Instantiate(Instance.soundPrefab) as GameObject;
		audioObj.transform.parent = Instance.transform;
		audioObj.transform.localPosition = Vector3.zero;
		audioObj.name = id;
		
		// Add cannot collide, because any earlier entry for this id was removed above.
		audioLayers[layer].audioSources.Add(id, audioObj);
		idsToLayer[id] = layer;
		return audioObj;
	}
}
