/*
 * Base class for timed animation items. Start stores the game object, looping flag, manager and
 * completion action. One time counter drives both the before-start and the after-end delay, so
 * callers reset it to zero before each phase.
 */
using System;
using UnityEngine;
[Serializable]
public class AnimObject
{
	public float delayBeforeStart;
	public float delayAfterEnd;
	public Enums.PanelManagerCallbacks callback;

	public IAnimDev parentManager;

	public float time;
	public bool looping;

	protected Action OnComplete;

	public GameObject SpriteGO;

	public virtual void Clear()
	{
		parentManager = null;
		OnComplete = null;
		SpriteGO = null;
	}

	/// <summary>
	/// The base class ignores animationTime and easeCurve.
	/// </summary>
	public virtual void Start(GameObject spriteGO, bool isLooping, IAnimDev manager, Action onComplete, float animationTime = 0, AnimationCurve easeCurve = null)
	{
		parentManager = manager;
		looping = isLooping;
		OnComplete = onComplete;
		SpriteGO = spriteGO;
	}

	public virtual bool UpdateDelay()
	{
		time += Time.deltaTime;
		// The test is strict: with delayBeforeStart 0.5, only the tick that takes time past 0.5
		// returns true.
		if(time > delayBeforeStart)
		{
			return true;
		}
		
		return false;
	}

	public virtual bool UpdateAfterDelay()
	{
		time += Time.deltaTime;
		if(time > delayAfterEnd)
		{
			return true;
		}
		
		return false;
	}

	public virtual void SkipThePanel()
	{

	}

	public virtual void FinishDelay()
	{

	}
}
