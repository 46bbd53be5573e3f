/*
 * Animates a talking mouth by swapping the UISprite's atlas frame. Start collects the sorted atlas
 * names matching namePrefix; each UpdateAnimation call alternates between frame 0 and a random
 * later frame, and stopping the modifier sets the rest frame mouthEndFrame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimationModifierTalk : AnimationModifierBase, IAminationModifier
{  
	public string namePrefix = string.Empty;
	public int mouthEndFrame;
	public bool usePixelPerfect = true;
	
	private List<string> mSpriteNames = new List<string>();
	private UISprite mSprite;
	private bool mouthOpen = false;

	private void Start()
	{
		BuildSpriteList(); 
	}

	protected override void OnStartModifier ()
	{
			
	}
	
	protected override void OnStopModifier ()
	{
		StopTalking();
	}

	public override void UpdateAnimation () 
	{
		SetFrame(GetRandomFrame());
	}


	private int GetRandomFrame()
	{
		int random = 0;
		// With four names the open frame is 1, 2 or 3, since the int Range excludes its maximum;
		// with one name or none it stays 0.
		if(mSpriteNames.Count > 1) 
		{
				if(!mouthOpen)
				{
					random = UnityEngine.Random.Range (1,mSpriteNames.Count);
					mouthOpen = true;
				}else{
					random = 0;
					mouthOpen = false;
				}
		}
		return random;
	}
	private void SetFrame(int frameIndex)
	{
		// The list must hold at least one name, or this index is out of range.
		mSprite.spriteName = mSpriteNames[frameIndex];
		if (usePixelPerfect)
			mSprite.MakePixelPerfect();
	}

	private void BuildSpriteList()
	{
		if (mSprite == null)
			mSprite = base.GetComponent<UISprite>();
		mSpriteNames.Clear();
		if (mSprite != null && mSprite.atlas != null)
		{
			List<UISpriteData> sprites = mSprite.atlas.spriteList;
			for (int i = 0, imax = sprites.Count; i < imax; ++i)
			{
				UISpriteData sprite = sprites[i];

				if (string.IsNullOrEmpty(namePrefix) || sprite.name.StartsWith(namePrefix))
				{
					mSpriteNames.Add(sprite.name);
				}
			}
			mSpriteNames.Sort();
		}
	}

	//Stops all the mouth movements by setting default mouth position
	private void StopTalking()
	{
		if (mSprite != null)
		{
			// mouthEndFrame indexes the sorted list and must lie within it.
			mSprite.spriteName = mSpriteNames[mouthEndFrame];
			if (usePixelPerfect)
				mSprite.MakePixelPerfect();
		}
	}
}
