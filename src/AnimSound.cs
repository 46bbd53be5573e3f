/*
 * Plays a sound for an animation step and can wait before it starts and after it ends. Start
 * either plays at once or registers with the manager's delay list, and the manager's ticks then
 * drive UpdateDelay until the sound starts. The audio controller calls OnCompleted when the sound
 * ends, and a positive delayAfterEnd routes completion through UpdateAfterDelay.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimSound : AnimObject
{
	public string ID;
	public string soundPath;
	public string layerToUse;

	public void Pause()
	{

	}

	public void Resume()
	{

	}

	public override void Clear()
	{
		base.Clear();

		if(!String.IsNullOrEmpty(ID))
			ElletecAudioController.StopSound(ID);
		ID = null;
		this.soundPath = null;
	}

	public override void Start(GameObject spriteGO, bool isLooping, IAnimDev manager, Action onComplete, float animationTime = 0, AnimationCurve easeCurve = null)
	{
		base.Start(spriteGO, isLooping, manager, onComplete, animationTime);

		if(this.delayBeforeStart > 0)
		{
			parentManager.AddToDelay(this);
			// Resets the shared counter so the delay is counted from now.
			this.time = 0;
		}
		else
		{
			StartSound();
		}
	}

	public override void FinishDelay()
	{
		this.delayAfterEnd = 0;
		this.delayBeforeStart = 0;
		StartSound();
	}

	private void StartSound()
	{
		if(!String.IsNullOrEmpty(ID))
		{
			// parentManager must be a MonoBehaviour here; otherwise script is null and reading its
			// transform throws.
			MonoBehaviour script = parentManager as MonoBehaviour;
			SpriteGO.SetActive(true);
			ElletecAudioController.CreateSound(ID, layerToUse, soundPath, OnCompleted, script.transform, looping);
		}
	}

	public override bool UpdateDelay()
	{
		if(base.UpdateDelay())
		{
			parentManager.RemoveDelayedObject(this);
			StartSound();
			return true;
		}

		return false;
	}

	public override bool UpdateAfterDelay()
	{
		if(base.UpdateAfterDelay())
		{
			parentManager.RemoveDelayedObject(this);
			this.parentManager.SoundComplete(callback, SpriteGO);
			OnComplete();
			return true;
		}

		return false;
	}

	private void OnCompleted()
	{
		// With delayAfterEnd above zero, completion is put off until UpdateAfterDelay sees time
		// pass the delay.
		if(this.delayAfterEnd > 0)
		{
			parentManager.AddTodelayAfter(this);

			time = 0;
		}
		else
		{
			if(this.OnComplete != null)
			{
				OnComplete();
			}
			if(this.parentManager != null)
			{
				this.parentManager.SoundComplete(this.callback, SpriteGO);
			}

			// Clear stops the sound by ID and drops the manager and callback, so this object
			// reports only once.
			this.Clear();
		}
	}

	public override void SkipThePanel()
	{
		if(!this.looping)
		{
			// Zeroing both delays makes the OnCompleted call below take its immediate branch.
			// Looping sounds are not touched.
			this.delayAfterEnd = 0;
			this.delayBeforeStart = 0;
			if(ID != null)
			ElletecAudioController.StopSound(ID);
			this.OnCompleted();
		}
	}
}
