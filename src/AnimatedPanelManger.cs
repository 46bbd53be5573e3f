/*
 * Runs chained sprite animations for a panel. Initialize starts the first holder, each
 * AnimatedObject registers itself as active, and FixedUpdate ticks the delayed objects and calls
 * OnComplete once no active object remains. When an object finishes, AnimationComplete raises the
 * event, starts the holder named by the object's childAnimationNumber, and removes the object from
 * both lists. App pause and resume stop and restore playback, the audio layer and every active
 * tween.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AnimatedPanelManger : PanelManagerBase
{
	public List<AnimationHolder> holder;
	[HideInInspector]
	public List<AnimatedObject> activeAnimatedObjects = new List<AnimatedObject>();
	[HideInInspector]
	public List<AnimatedObject> delayedAnimatedObjects = new List<AnimatedObject>();
	public string LayerID;

	private bool wasPlaying = true;

	public AnimatedPanelManger ()
	{
	}

	#region Events

	public event Action<int, GameObject> AnimationCompleteCallback;

	#endregion

	protected override void OnDestroy()
	{
		base.OnDestroy();
		activeAnimatedObjects.Clear();
		delayedAnimatedObjects.Clear();
		this.AnimationCompleteCallback = null;

		foreach(AnimationHolder child in holder)
		{
			child.Clear();
		}
	}

	protected override void Start ()
	{
		base.Start();
		Initialize();
	}

	protected override void FixedUpdate ()
	{
		if(isInitialized && isPlaying)
		{
			// UpdateDelay removes the object from this list when it returns true, so i steps back
			// to avoid skipping the next entry.
			for(int i = 0; i < delayedAnimatedObjects.Count; i++)
			{
				if(delayedAnimatedObjects[i].UpdateDelay())
				{
					i--;
				}
			}

			// Delayed objects are also in the active list, so this waits for them as well.
			if(activeAnimatedObjects.Count == 0)
				OnComplete();
		}
	}

	public void AnimationComplete(AnimatedObject animatedObject)
	{
		if(AnimationCompleteCallback != null)
		{
			AnimationCompleteCallback(animatedObject.callbackInt, animatedObject.spriteGO);
		}

		//Starts the next series of animations that follow this object.
		AnimationHolder nextHolder = GetAnimationHolder(animatedObject.childAnimationNumber);
		// If no holder has that number, the chain ends here.
		if(nextHolder != null)
			nextHolder.StartAnimations(this);

		activeAnimatedObjects.Remove(animatedObject);
		delayedAnimatedObjects.Remove(animatedObject);
	}

	public void AddActiveAnimatedObject(AnimatedObject obj)
	{
		if(!activeAnimatedObjects.Contains(obj))
		{
			activeAnimatedObjects.Add(obj);
		}
	}

	public void AddDelayedAnimatedObject(AnimatedObject obj)
	{
		if(!delayedAnimatedObjects.Contains(obj))
		{
			delayedAnimatedObjects.Add(obj);
		}
	}

	public void RemoveDelayedObject(AnimatedObject obj)
	{
		delayedAnimatedObjects.Remove(obj);
	}

	public override void Initialize()
	{
		base.Initialize();
		// holder needs at least one entry. The first entry in list order starts, whatever its
		// animationNumber is.
		holder[0].StartAnimations(this);
	}

	public AnimationHolder GetAnimationHolder(int animationNumber)
	{
		// Returns the first holder with a matching number, or null if none matches.
		foreach(AnimationHolder hold in holder)
		{
			if(animationNumber == hold.animationNumber)
			{
				return hold;
			}
		}

		return null;
	}

	protected override void OnAppPaused()
	{
		base.OnAppPaused();

		// Records whether playback was on, so resuming restarts only what was playing.
		if(this.isPlaying)
		{
			wasPlaying = true;
		}
		else
		{
			wasPlaying = false;
		}

		this.isPlaying = false;


		ElletecAudioController.PauseLayer(LayerID);
		foreach(AnimatedObject asset in activeAnimatedObjects)
		{
			asset.Pause();
		}
	}

	protected override void OnAppResumed()
	{
		base.OnAppResumed();
		if(wasPlaying)
		{
			this.isPlaying = true;
		}
		ElletecAudioController.PlayLayer(LayerID, false);
		foreach(AnimatedObject asset in activeAnimatedObjects)
		{
			asset.Resume();
		}
	}
}
