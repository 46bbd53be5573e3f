using UnityEngine;

/// <summary>
/// One pooled sound of an AudioPlayer, on a child object of the player that also holds the
/// AudioSource. The object deactivates itself when its sound has ended or is stopped, which puts
/// it back in the pool; callers holding it treat an inactive object as a finished sound.
/// </summary>
public class AudioSourceObject : MonoBehaviour
{
	private AudioSource source;
	private string audioKey;
	private string category = string.Empty;
	private float volume = 1f;
	private float mix = 1f;

	public AudioSource Source
	{
		get
		{
			if (source == null)
			{
				source = GetComponent<AudioSource>();
			}
			return source;
		}
	}

	/// <summary>
	/// The key the sound was played with (also the clip's name).
	/// </summary>
	public string AudioKey
	{
		get { return audioKey; }
	}

	public string Category
	{
		get { return category; }
	}

	/// <summary>
	/// Set by AudioPlayer.Play for the player's main track (the music).
	/// </summary>
	public bool IsMainTrack { get; set; }

	/// <summary>
	/// Starts the clip. volume is the sound's own volume; mix is the owner's volume for its
	/// category, which multiplies it.
	/// </summary>
	public void Play(string audioKey, AudioClip clip, float volume, bool loop, string category, float mix)
	{
		gameObject.SetActive(true);

		this.audioKey = audioKey;
		this.category = category;
		this.volume = volume;
		this.mix = mix;
		IsMainTrack = false;

		Source.Stop();
		Source.clip = clip;
		Source.loop = loop;
		Source.mute = false;
		Source.volume = volume * mix;
		Source.Play();
	}

	/// <summary>
	/// Silences the sound; it keeps playing (and keeps its place in the pool) until it ends or is
	/// stopped.
	/// </summary>
	public void Mute()
	{
		Source.mute = true;
	}

	public void SetVolume(float volume)
	{
		this.volume = volume;
		Source.volume = this.volume * mix;
	}

	public void SetMix(float mix)
	{
		this.mix = mix;
		Source.volume = volume * this.mix;
	}

	public void Stop()
	{
		Source.Stop();
		gameObject.SetActive(false);
	}

	void Update()
	{
		// While all audio is paused the source is held, not finished.
		if (AudioListener.pause)
		{
			return;
		}

		if (!Source.isPlaying)
		{
			gameObject.SetActive(false);
		}
	}
}
