/*
 * Keeps one scene-wide access point to the shooter's main components and to a registry of game
 * systems. Awake stores this component in a static field and creates the empty registry, so
 * Instance, Register and InputMgr work only after Awake has run. The inspector-assigned references
 * are exposed through read-only properties. Systems are keyed by their runtime type name, which
 * InputMgr uses for lookup. Dispose calls Dispose on every registered system. Default audio
 * playback options are built on first use and cached.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Game state manager class...
/// </summary>
public class GSM : MonoBehaviour 
{
	private static GSM instance;
	private static AudioPlayer.PlaybackOptions sfxOptions;
	private static AudioPlayer.PlaybackOptions voOptions;
	
	[SerializeField] private ShooterGameFSM shooterFSM;
	[SerializeField] private ShooterGameplayManager gameplayManager;
	[SerializeField] private MonoCountdownTimer timer;

	[SerializeField] private AgShooterHud ui;
	[SerializeField] private ParticleFXManager particleManager;

	[SerializeField] private AudioPlayer bgmPlayer;
	[SerializeField] private AudioPlayer sfxPlayer;
	
	private Dictionary<string, GameSystem> systemPool;
	
	public static GSM Instance
	{
		get {return instance;}
	}

	public static AudioPlayer.PlaybackOptions DefaultSFXOptions 
	{
		get 
		{
			// Created once, so PersistentData.SfxVolume is read only on this first access.
			if(sfxOptions == null)
			{
				sfxOptions = new AudioPlayer.PlaybackOptions();
				sfxOptions.volume = PersistentData.SfxVolume;
			}
			
			return sfxOptions;
		}
	}

	public static AudioPlayer.PlaybackOptions DefaultVoiceOverOptions
	{
		get
		{
			if(voOptions == null)
			{
				voOptions = new AudioPlayer.PlaybackOptions();
				voOptions.volume = PersistentData.VOVolume;
				// Unlike the SFX defaults, voice-over playback sets interrupt.
				voOptions.interrupt = true;
			}
			
			return voOptions;
		}
	}
	
	public ShooterGameFSM FSM
	{
		get {return shooterFSM;}
	}
	
	public ShooterGameplayManager GameMgr
	{
		get {return gameplayManager;}
	}
	
	public AgShooterHud UI
	{
		get {return ui;}
	}
	
	public MonoCountdownTimer Timer
	{
		get {return timer;}
	}
	
	public ParticleFXManager Particles
	{
		get {return particleManager;}
	}

	public AudioPlayer BGM
	{
		get {return bgmPlayer;}
	}

	public AudioPlayer SFX
	{
		get {return sfxPlayer;}
	}

	public InputManager InputMgr
	{
		// Throws KeyNotFoundException if no InputManager has been registered.
		get {return systemPool[typeof(InputManager).ToString()] as InputManager;}
	}

	private void Awake()
	{
		instance = this;
		systemPool = new Dictionary<string, GameSystem>();
	}
	
	/// <summary>
	/// Registers the specified system to the global game state manager
	/// </summary>
	/// <param name="system">System.</param>
	public void Register(GameSystem system)
	{
		string type = system.GetType().ToString();
		// A second system of the same type is ignored, and the first one stays.
		if(systemPool.ContainsKey(type))
		{
			return;
		}
		
		systemPool.Add(type, system);
	}
	
	/// <summary>
	/// Dispose of systems...
	/// </summary>
	public void Dispose()
	{
		foreach(KeyValuePair<string, GameSystem> kvp in systemPool)
		{
			kvp.Value.Dispose();
		}
	}
}
