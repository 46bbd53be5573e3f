/*
 * Plays voice-over clips on the VO layer one at a time and tracks how long no voice-over has
 * played. When a clip finishes, the idle timer restarts. Once the timer passes five seconds
 * outside a cutscene, FixedUpdate asks the world to play an idle sound on every step while VOIdle
 * stays true.
 */
using UnityEngine;
using System;

public class MiniGameVOManager : MonoBehaviour
{
    
    private static MiniGameVOManager instance;
    private Action callback;

    public bool VOIdle = true;
    public float voIdleTime = 0.0f;

    public static MiniGameVOManager Instance
    {
        get { return instance != null ? instance : null; }
    }
	
	void Awake()
	{
		instance = this;
	}
	
	void OnDestroy()
	{
		instance = null;
		callback = null;
	}

    void FixedUpdate()
    {
        if (VOIdle && VECharacterController.Instance != null && !VECharacterController.Instance.character.CutSceneStarted )
        {
            voIdleTime += Time.deltaTime;
            if (voIdleTime > 5.0f)
            {
                VehicleEngineWorld.VEWinstance.PlayIdleSound();
            }
        }
    } 

        
	public void DestroyManager()
	{
		Destroy(this);
	}

    const string soundID = "minigamevo";
    public void PlayVO(string path, Action callback = null)
    {
        VOIdle = false;
        // The previous callback is overwritten, so only the latest caller is notified when a clip
        // completes.
        this.callback = callback;
        ElletecAudioController.StopLayer("VO");

        ElletecAudioController.CreateSound(soundID, "VO", path, OnSoundComplete, null, false, 1.0f, true, null);
    }

    private void OnSoundComplete()
    {
        // Resetting the timer here restarts the five-second idle countdown after each clip.
        VOIdle = true;
        voIdleTime = 0.0f;

        if (callback != null)
        {
            callback();
        }
    }

}
