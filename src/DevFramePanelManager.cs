using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs chained AnimHolders like AnimatedPanelManger runs AnimationHolders: holder[0] starts on
/// Initialize, and each finished AnimationNode starts the holder its childAnimationNumber points at.
/// The waits of its AnimObjects are counted here. The panel completes on the first fixed step with no
/// node running, so a panel with no holders completes on the first fixed step after Initialize.
/// </summary>
public class DevFramePanelManager : PanelManagerBase, IAnimDev
{
	public List<AnimHolder> holder = new List<AnimHolder>();

	private List<AnimationNode> activeNodes = new List<AnimationNode>();
	private List<AnimObject> delayedObjects = new List<AnimObject>();
	private List<AnimObject> delayedAfterObjects = new List<AnimObject>();

	#region Events

	public event Action<Enums.PanelManagerCallbacks, GameObject> SoundCompleteCallback;

	#endregion

	// Unlike AnimatedPanelManger this does not call Initialize from Start: whoever owns the panel
	// (MiniGameTimer) does.

	protected override void OnDestroy()
	{
		base.OnDestroy();
		activeNodes.Clear();
		delayedObjects.Clear();
		delayedAfterObjects.Clear();
		this.SoundCompleteCallback = null;

		foreach(AnimHolder child in holder)
		{
			child.Clear();
		}
	}

	/// <summary>
	/// Completion is only checked here, never inside Initialize, so a caller that subscribes to
	/// onCompleteCallback right after Initialize still hears it.
	/// </summary>
	protected override void FixedUpdate()
	{
		if(isInitialized && isPlaying)
		{
			// UpdateDelay and UpdateAfterDelay remove the current item when they return true, so i
			// is stepped back to avoid skipping the next one.
			for(int i = 0; i < delayedObjects.Count; i++)
			{
				if(delayedObjects[i].UpdateDelay())
				{
					i--;
				}
			}

			for(int i = 0; i < delayedAfterObjects.Count; i++)
			{
				if(delayedAfterObjects[i].UpdateAfterDelay())
				{
					i--;
				}
			}

			if(activeNodes.Count == 0)
			{
				// Stops here, so the nodes hear of the finish only once.
				isPlaying = false;

				foreach(AnimHolder child in holder)
				{
					child.ProcessManagerFinish();
				}

				OnComplete();
			}
		}
	}

	public override void Initialize()
	{
		base.Initialize();

		// holder[0] is the entry point whatever its animationNumber is.
		if(holder.Count > 0)
		{
			holder[0].StartAnimations(this);
		}
	}

	public void AddActiveNode(AnimationNode node)
	{
		if(!activeNodes.Contains(node))
		{
			activeNodes.Add(node);
		}
	}

	/// <summary>
	/// Starts the holder that follows the node before removing the node, so the active list does not
	/// go empty in between.
	/// </summary>
	public void NodeComplete(AnimationNode node, int childAnimationNumber, bool wasSkipped)
	{
		AnimHolder next = GetAnimationHolder(childAnimationNumber);
		if(next != null)
		{
			next.StartAnimations(this, wasSkipped);
		}

		activeNodes.Remove(node);
	}

	private AnimHolder GetAnimationHolder(int animationNumber)
	{
		foreach(AnimHolder hold in holder)
		{
			if(animationNumber == hold.animationNumber)
			{
				return hold;
			}
		}

		return null;
	}

	public void AddToDelay(AnimObject animObject)
	{
		if(!delayedObjects.Contains(animObject))
		{
			delayedObjects.Add(animObject);
		}
	}

	public void AddTodelayAfter(AnimObject animObject)
	{
		if(!delayedAfterObjects.Contains(animObject))
		{
			delayedAfterObjects.Add(animObject);
		}
	}

	public void RemoveDelayedObject(AnimObject animObject)
	{
		delayedObjects.Remove(animObject);
		delayedAfterObjects.Remove(animObject);
	}

	public void SoundComplete(Enums.PanelManagerCallbacks callback, GameObject spriteGO)
	{
		if(SoundCompleteCallback != null)
		{
			SoundCompleteCallback(callback, spriteGO);
		}
	}
}
