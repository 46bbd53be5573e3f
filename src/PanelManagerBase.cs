/*
 * Abstract base for comic panel managers. Initialize marks the panel ready and subscribes to
 * ComicPause pause and resume events. OnComplete reports completion, and OnDestroy reports
 * destruction, clears both callbacks and unsubscribes. Subclasses must supply FixedUpdate and may
 * override the pause hooks.
 */
using System;
using UnityEngine;

public abstract class PanelManagerBase : BaseMono
{
	public event Action<GameObject> onCompleteCallback;
	public event Action<GameObject> onDestroyCallBack;

	[HideInInspector] public bool isPlaying = true;
	
	protected bool isInitialized;

	protected virtual void Start() {}

	protected virtual void OnDestroy()
	{
		if(onDestroyCallBack != null)
			onDestroyCallBack(gameObject);

		onDestroyCallBack = null;
		onCompleteCallback = null;

		RemoveListeners();
	}
	
	protected virtual void OnComplete()
	{
		if(onCompleteCallback != null)
		{
			onCompleteCallback(gameObject);

			// Cleared after firing, so a repeated OnComplete call reaches none of the earlier
			// subscribers.
			onCompleteCallback = null;
		}
	}
	
	public virtual void Initialize()
	{
		isInitialized = true;

		// Add all applicable listeners
		AddListeners();
	}

	protected abstract void FixedUpdate();

	protected virtual void AddListeners()
	{
		// Without a ComicPause instance the pause and resume hooks are not wired to anything.
		if(ComicPause.Instance != null)
		{
			ComicPause.Instance.ApplicationPaused += OnAppPaused;
			ComicPause.Instance.ApplicationResumed += OnAppResumed;
		}
	}

	protected virtual void RemoveListeners()
	{
		if(ComicPause.Instance != null)
		{
			ComicPause.Instance.ApplicationPaused -= OnAppPaused;
			ComicPause.Instance.ApplicationResumed -= OnAppResumed;
		}
	}

	protected virtual void OnAppPaused()
	{
	}
	
	protected virtual void OnAppResumed()
	{
	}
	
	protected virtual void OnAppPausedDestroy()
	{
		Destroy(gameObject);
	}
}
