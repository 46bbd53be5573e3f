using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays the sounds of a mini-game on a pool of child objects, each holding an AudioSource and an
/// AudioSourceObject. A game has one player for the music and one for the sound effects and voice
/// over. Clips are loaded by key from Resources (clipsPath/key) and kept once loaded.
///
/// The volume a sound plays at is its own volume times the player's volume (SetVolume), the volume
/// of its category (SetVolumeByCategory) and the base volume given to Initialize.
/// </summary>
public class AudioPlayer : MonoBehaviour
{
	/// <summary>
	/// Shared settings for PlayOneShot. volume is the sound's own volume; interrupt stops every
	/// sound marked with MakeInterruptible before this one starts.
	/// </summary>
	public class PlaybackOptions
	{
		public float volume = 1f;
		public bool interrupt = false;
	}

	/// <summary>
	/// Folder under Resources that holds this player's clips; empty means the Resources root.
	/// </summary>
	[SerializeField]
	private string clipsPath;

	private float baseVolume = 1f;
	private float fadeDuration = 1f;
	private float volume = 1f;
	private float fade = 1f;

	private List<AudioSourceObject> pool = new List<AudioSourceObject>();
	private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
	private Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();
	private List<string> interruptibleIds = new List<string>();

	/// <summary>
	/// baseVolume scales everything this player plays (the music plays lower than the effects);
	/// fadeDuration is how many seconds FadeOut takes.
	/// </summary>
	public void Initialize(float baseVolume, float fadeDuration)
	{
		this.baseVolume = baseVolume;
		this.fadeDuration = fadeDuration;
		ApplyVolumes();
	}

	/// <summary>
	/// Plays the player's main track (the music), replacing the one started by the last Play.
	/// </summary>
	public void Play(string clipKey, bool loop)
	{
		foreach (AudioSourceObject sourceObject in pool)
		{
			if (sourceObject.gameObject.activeSelf && sourceObject.IsMainTrack)
			{
				sourceObject.Stop();
			}
		}

		AudioSourceObject track = PlayOneShot(clipKey, 1f, loop, false, false, string.Empty);
		if (track != null)
		{
			track.IsMainTrack = true;
		}
	}

	public AudioSourceObject PlayOneShot(string clipKey, PlaybackOptions options, string category)
	{
		if (options == null)
		{
			return PlayOneShot(clipKey, -1f, false, false, false, category);
		}

		return PlayOneShot(clipKey, options.volume, false, false, options.interrupt, category);
	}

	/// <summary>
	/// Plays a clip on a free pooled source and returns that source, or null when the clip cannot be
	/// loaded. A volume below 0 means the default volume 1. With unique set, a sound of the same key
	/// that is still playing is returned instead of starting it a second time (the looping engine
	/// sounds are asked for again on every change of movement).
	/// </summary>
	public AudioSourceObject PlayOneShot(string clipKey, float volume, bool loop, bool unique, bool interrupt, string category)
	{
		if (unique)
		{
			foreach (AudioSourceObject sourceObject in pool)
			{
				if (sourceObject.gameObject.activeSelf && sourceObject.AudioKey == clipKey && sourceObject.Source.isPlaying)
				{
					return sourceObject;
				}
			}
		}

		AudioClip clip = LoadClip(clipKey);
		if (clip == null)
		{
			Debug.LogError("AudioPlayer::PlayOneShot - audio clip not found: " + clipKey);
			return null;
		}

		if (interrupt)
		{
			StopInterruptible();
		}

		if (volume < 0f)
		{
			volume = 1f;
		}

		if (category == null)
		{
			category = string.Empty;
		}

		AudioSourceObject free = GetFreeSource();
		// A pooled object may still be marked from an earlier sound.
		interruptibleIds.Remove(free.gameObject.GetInstanceID().ToString());
		free.Play(clipKey, clip, volume, loop, category, GetMix(category));
		return free;
	}

	/// <summary>
	/// id is the instance ID of the sound's GameObject, as a string. The sound is stopped when a
	/// later sound is played with interrupt set.
	/// </summary>
	public void MakeInterruptible(string id)
	{
		if (!interruptibleIds.Contains(id))
		{
			interruptibleIds.Add(id);
		}
	}

	public void SetVolume(float volume)
	{
		this.volume = volume;
		ApplyVolumes();
	}

	public void SetVolumeByCategory(string category, float volume)
	{
		categoryVolumes[category] = volume;
		ApplyVolumes();
	}

	public void StopAll()
	{
		StopAllCoroutines();
		fade = 1f;

		foreach (AudioSourceObject sourceObject in pool)
		{
			if (sourceObject.gameObject.activeSelf)
			{
				sourceObject.Stop();
			}
		}

		interruptibleIds.Clear();
	}

	/// <summary>
	/// Lowers every sound of this player to silence over fadeDuration seconds, then stops them all.
	/// </summary>
	public void FadeOut()
	{
		StopAllCoroutines();
		StartCoroutine(FadeOutCoroutine());
	}

	private IEnumerator FadeOutCoroutine()
	{
		float elapsed = 0f;
		while (elapsed < fadeDuration)
		{
			fade = 1f - elapsed / fadeDuration;
			ApplyVolumes();
			yield return null;
			elapsed += Time.deltaTime;
		}

		StopAll();
	}

	private AudioClip LoadClip(string clipKey)
	{
		AudioClip clip;
		if (clips.TryGetValue(clipKey, out clip) && clip != null)
		{
			return clip;
		}

		string path = string.IsNullOrEmpty(clipsPath) ? clipKey : clipsPath + "/" + clipKey;
		clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
		if (clip != null)
		{
			clips[clipKey] = clip;
		}

		return clip;
	}

	private AudioSourceObject GetFreeSource()
	{
		foreach (AudioSourceObject sourceObject in pool)
		{
			if (!sourceObject.gameObject.activeSelf)
			{
				return sourceObject;
			}
		}

		GameObject go = new GameObject("AudioSource " + pool.Count);
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		go.AddComponent<AudioSource>();
		AudioSourceObject created = go.AddComponent<AudioSourceObject>();
		pool.Add(created);
		return created;
	}

	private float GetMix(string category)
	{
		float categoryVolume;
		if (!categoryVolumes.TryGetValue(category, out categoryVolume))
		{
			categoryVolume = 1f;
		}

		return baseVolume * volume * categoryVolume * fade;
	}

	private void ApplyVolumes()
	{
		foreach (AudioSourceObject sourceObject in pool)
		{
			if (sourceObject.gameObject.activeSelf)
			{
				sourceObject.SetMix(GetMix(sourceObject.Category));
			}
		}
	}

	private void StopInterruptible()
	{
		foreach (AudioSourceObject sourceObject in pool)
		{
			if (sourceObject.gameObject.activeSelf && interruptibleIds.Contains(sourceObject.gameObject.GetInstanceID().ToString()))
			{
				sourceObject.Stop();
			}
		}

		interruptibleIds.Clear();
	}
}
