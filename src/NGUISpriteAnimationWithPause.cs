/*
 * Sprite frame animation that, when looping, holds for pauseTime seconds after each full cycle
 * before continuing, and raises OnLoopRepeat after each pause.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NGUISpriteAnimationWithPause : UISpriteAnimation
{
	public System.Action OnLoopRepeat;
	public float pauseTime = 1f;

	public bool makePixelPerfect = true;


	protected override void Update ()
	{
		if (mActive && mSpriteNames.Count > 1 && Application.isPlaying && mFPS > 0f)
		{
			mDelta += Time.deltaTime;
			float rate = 1f / mFPS;
			if (rate < mDelta)
			{
				// Carries leftover time into the next frame. For example, at 10 fps (rate 0.1)
				// with mDelta 0.13, 0.03 remains.
				mDelta = (rate > 0f) ? mDelta - rate : 0f;
				if (++mIndex >= mSpriteNames.Count)
				{
					mIndex = 0;
					if (loop)
					{
						// StartCoroutine runs BeginPauseTime up to its first yield right away, so
						// mActive is already false at the check below and no sprite is assigned on
						// this tick.
						StartCoroutine ("BeginPauseTime");
					}
					else
					{
						mActive = loop;
					}
				}

				if (mActive)
				{
					mSprite.spriteName = mSpriteNames[mIndex];
					if (makePixelPerfect) mSprite.MakePixelPerfect();
				}
			}
		}
	}

	void OnEnable()
	{
		mActive = loop;
	}

	void Awake()
	{
		Reset ();
	}

	IEnumerator BeginPauseTime()
	{
		mActive = false;
		yield return new WaitForSeconds (pauseTime);
		mActive = loop;

		if (OnLoopRepeat != null) OnLoopRepeat ();
	}
}
