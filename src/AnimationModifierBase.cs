/*
 * Drives subclasses at a fixed rate: StartModifier sets the flag and runs Animate, which waits
 * frameInterval and calls UpdateAnimation while the flag holds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimationModifierBase : BaseMono {

	[HideInInspector]
	public ModifierDurationType duration = ModifierDurationType.UNTIL_PANEL_END;

	public float fps = 30;
	protected float frameInterval;

	void Awake () {
		// Computed once here, so changing fps later has no effect; 30 gives about 0.033 s.
		frameInterval = 1f / fps;
	}

	public void StartModifier()
	{
		isPlaying = true;
		OnStartModifier();
		StartCoroutine("Animate");
	}

	protected virtual void OnStartModifier () {

	}

	public void StopModifier()
	{
		isPlaying = false;
		StopCoroutine("Animate");
		OnStopModifier();
	}

	protected virtual void OnStopModifier () {

	}

	/// <summary>
	/// Stops the coroutine but leaves isPlaying set, so ResumeModifier can restart it.
	/// </summary>
	public virtual void PauseModifier()
	{
		StopCoroutine("Animate");
	}

	public virtual void ResumeModifier()
	{
		StartCoroutine("Animate");
	}

	private IEnumerator Animate()
	{
		while(isPlaying)
		{
			yield return new WaitForSeconds(frameInterval);
			if(isPlaying)
			{
				UpdateAnimation();
			}
		}
	}

	public virtual void UpdateAnimation () {

	}
}
