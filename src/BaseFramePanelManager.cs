/*
 * Steps through a named frame sequence at a fixed framerate. Start builds zero-padded names from
 * prefix and frameNums. FixedUpdate advances currentFrame by elapsed time, then wraps or stops at
 * the end, calling OnComplete in both cases.
 */
using UnityEngine;
using System;

public class BaseFramePanelManager : PanelManagerBase
{
	[SerializeField] protected string[] frameNames;
	[SerializeField] protected string resourcesPath;
	[SerializeField] protected string prefix;
	[SerializeField] protected int frameNums;
	[SerializeField] private float framerate;
	protected string currentFrame;

	[SerializeField] protected bool loop;

	protected int frameNumber;
	protected float frameTime;
	protected float rate;

	private bool wasPlaying = true;

	protected override void Start()
	{
		base.Start();

		// frameNums must be at least 1, because frameNames[0] is read at the end of Start.
		rate = 1f/framerate;
		frameTime = 0;
		frameNames = new string[frameNums];
		// For frameNums 120, numDigits is 3, the format becomes "{0,3:000}", and frame 7 is named
		// prefix + "007".
		int numDigits = frameNums.ToString().Length;
		string formatString = "{0," + numDigits + ":";
		for(int i = 0; i < numDigits; i++)
		{
			formatString += "0";
		}
		formatString += "}";

		for(int i = 0; i < frameNums; i ++)
		{
			frameNames[i] = prefix + String.Format(formatString, i);
		}

		currentFrame = frameNames[0];
	}

	protected override void FixedUpdate ()
	{
		
		if(isPlaying && isInitialized)
		{
			frameTime += Time.deltaTime;
			if(rate < frameTime)
			{
				// Several frames can pass in one tick. With rate 1/30 and frameTime 0.07,
				// frameNumber rises by 2 and frameTime keeps the remainder of about 0.0033.
				frameNumber += (int)(frameTime / rate);
				frameTime = frameTime % rate;
				if(frameNumber >= frameNames.Length && loop)
				{
					// When looping, the sequence wraps and reports each finished cycle, then keeps
					// playing.
					frameNumber = frameNumber % frameNames.Length;
					OnComplete();
				}
				else if(frameNumber >= frameNames.Length && !loop)
				{
					isPlaying = false;
					OnComplete();
					return;
				}
				currentFrame = frameNames[frameNumber];			
			}
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	protected override void OnAppPaused()
	{
		base.OnAppPaused();
		// Records whether playback was on, so resuming restarts only a sequence that was playing.
		if(this.isPlaying)
		{
			wasPlaying = true;
		}
		else
		{
			wasPlaying = false;
		}
		
		this.isPlaying = false;
	}
	
	protected override void OnAppResumed()
	{
		base.OnAppResumed();
		if(wasPlaying)
		{
			this.isPlaying = true;
		}
	}
}
