/*
 * Counts the frames in each accumulated second of elapsed time and publishes that count; sixty
 * steps of 1/60 s report 60.
 */
using UnityEngine;

public class FrameRate
{
	private int frameRate;
	private int numFrames;
	private float polledTime;
	
	public FrameRate()
	{
	}

	public void Update (float timeElapsed)
	{
		++numFrames;

		polledTime += timeElapsed;
		
		if (Comparison.TolerantGreaterThanOrEquals(polledTime, 1))
		{
			frameRate = numFrames;
			numFrames = 0;
			// Time past the one-second mark is dropped rather than carried into the next window.
			polledTime = 0;
		}
	}
	
	public int GetFrameRate()
	{
		return frameRate;	
	}
}
