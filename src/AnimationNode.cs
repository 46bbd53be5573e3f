using System;
using UnityEngine;

/// <summary>
/// One step of an AnimHolder: tweens spriteGO's position, rotation, scale and alpha through its
/// AnimationTargets for animationTime seconds and plays its sound. When every part has finished it
/// tells the manager, which starts the holder numbered childAnimationNumber. A looping node never
/// finishes; it runs until the manager finishes.
/// </summary>
[Serializable]
public class AnimationNode
{
	public GameObject spriteGO;
	public bool isLooping;
	public bool invertLoop;
	public float animationTime;
	public AnimationCurve easeCurve;

	// -1 starts no holder after this node.
	public int childAnimationNumber = -1;

	public AnimationTarget position = new AnimationTarget();
	public AnimationTarget rotation = new AnimationTarget();
	public AnimationTarget scale = new AnimationTarget();
	public AnimationTarget alpha = new AnimationTarget();
	public AnimSound sound = new AnimSound();

	private DevFramePanelManager parentManager;
	private bool wasSkipped;
	private int partCount;
	private int completedCount;

	/// <summary>
	/// A skipped node jumps straight to its end state and plays no sound, so it finishes at once and
	/// the holders chained after it start skipped as well.
	/// </summary>
	public void StartAnimation(DevFramePanelManager manager, bool wasSkipped)
	{
		parentManager = manager;
		this.wasSkipped = wasSkipped;
		completedCount = 0;

		// Registered before any part starts, so the manager cannot see an empty active list while
		// this node is still running. A looping node never finishes and is not waited for.
		if(!isLooping)
		{
			manager.AddActiveNode(this);
		}

		if(wasSkipped)
		{
			SkipToEnd();
			partCount = 0;
		}
		else
		{
			// Every part is counted before the first one starts, so a part that finishes at once
			// cannot make the count look complete early.
			partCount = 0;
			if(position.animate)
				partCount++;
			if(rotation.animate)
				partCount++;
			if(scale.animate)
				partCount++;
			if(alpha.animate)
				partCount++;
			if(HasSound())
				partCount++;

			if(position.animate)
				Animate<TweenPosition>(position, PositionComplete);
			if(rotation.animate)
				Animate<TweenRotation>(rotation, RotationComplete);
			if(scale.animate)
				Animate<TweenScale>(scale, ScaleComplete);
			if(alpha.animate)
				Animate<TweenAlpha>(alpha, AlphaComplete);
			if(HasSound())
				sound.Start(spriteGO, isLooping, manager, PartComplete, animationTime, easeCurve);
		}

		if(partCount == 0)
		{
			Finish();
		}
	}

	/// <summary>
	/// A sound with no ID never reports completion (see AnimSound), so such a node has no sound part.
	/// </summary>
	private bool HasSound()
	{
		return sound != null && !String.IsNullOrEmpty(sound.ID);
	}

	/// <summary>
	/// An ease curve without keys would hold the tween at its start, so the linear tween is used
	/// then.
	/// </summary>
	private void Animate<T>(AnimationTarget animationTarget, EventDelegate.Callback callback) where T : UITweener
	{
		if(easeCurve != null && easeCurve.length > 0)
			animationTarget.Add<T>(callback, spriteGO, isLooping, animationTime, easeCurve, invertLoop);
		else
			animationTarget.Add<T>(callback, spriteGO, isLooping, animationTime, invertLoop);
	}

	private void SkipToEnd()
	{
		if(spriteGO == null)
			return;

		spriteGO.SetActive(true);
		if(position.animate)
			position.Skip<TweenPosition>(spriteGO);
		if(rotation.animate)
			rotation.Skip<TweenRotation>(spriteGO);
		if(scale.animate)
			scale.Skip<TweenScale>(spriteGO);
		if(alpha.animate)
			alpha.Skip<TweenAlpha>(spriteGO);
	}

	// A looping channel starts its next pass (AnimationTarget has already set its ends for it) until
	// the manager finishes and drops parentManager.
	private void PositionComplete()
	{
		if(isLooping)
		{
			if(parentManager != null)
				Animate<TweenPosition>(position, PositionComplete);
		}
		else
		{
			PartComplete();
		}
	}

	private void RotationComplete()
	{
		if(isLooping)
		{
			if(parentManager != null)
				Animate<TweenRotation>(rotation, RotationComplete);
		}
		else
		{
			PartComplete();
		}
	}

	private void ScaleComplete()
	{
		if(isLooping)
		{
			if(parentManager != null)
				Animate<TweenScale>(scale, ScaleComplete);
		}
		else
		{
			PartComplete();
		}
	}

	private void AlphaComplete()
	{
		if(isLooping)
		{
			if(parentManager != null)
				Animate<TweenAlpha>(alpha, AlphaComplete);
		}
		else
		{
			PartComplete();
		}
	}

	private void PartComplete()
	{
		completedCount++;
		if(completedCount == partCount)
		{
			Finish();
		}
	}

	private void Finish()
	{
		if(!isLooping && parentManager != null)
		{
			parentManager.NodeComplete(this, childAnimationNumber, wasSkipped);
		}
	}

	/// <summary>
	/// Called once the manager has finished. Only a looping node is still running then: its tweens
	/// are removed and its sound stopped.
	/// </summary>
	public void ProcessManagerFinish()
	{
		if(isLooping && parentManager != null)
		{
			ClearTweens();
			if(HasSound())
				ElletecAudioController.StopSound(sound.ID);
		}
		parentManager = null;
	}

	public void Clear()
	{
		ClearTweens();
		if(sound != null)
			sound.Clear();
		parentManager = null;
		spriteGO = null;
	}

	private void ClearTweens()
	{
		if(spriteGO == null)
			return;

		if(position.animate)
			position.ClearTweens<TweenPosition>(spriteGO);
		if(rotation.animate)
			rotation.ClearTweens<TweenRotation>(spriteGO);
		if(scale.animate)
			scale.ClearTweens<TweenScale>(spriteGO);
		if(alpha.animate)
			alpha.ClearTweens<TweenAlpha>(spriteGO);
	}
}
