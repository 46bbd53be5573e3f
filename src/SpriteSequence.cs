using System;
using UnityEngine;

/// <summary>
/// Plays frames spread across several atlases, keeping only one atlas prefab instantiated at a
/// time.
/// </summary>
public class SpriteSequence : BaseFramePanelManager
{
	[Serializable]
	public class AtlasInfo
	{
		public int numFrames;

		[HideInInspector] public int startFrame;
		[HideInInspector] public int endFrame;

		public string uiSprite;
	}

	public AtlasInfo[] atlasInfo;
	
	private Transform currentSprite;
	private AtlasInfo currentAtlas;

	protected bool IsCurrentFrameInAtlas
	{
		get { if(frameNumber >= currentAtlas.startFrame && frameNumber <= currentAtlas.endFrame) return true; return false; }
	}

	protected override void Start ()
	{
		// Call for Start of base class
		base.Start();

		// Setup the ranges for each atlas
		SetupFrameRanges();

		// Set initial atlas
		SetCurrentAtlas(atlasInfo[0]);
	}

	protected override void FixedUpdate ()
	{
		// Call for FixedUpdate of base class
		if(isPlaying && isInitialized)
		{
			base.FixedUpdate();

			if(!isPlaying)
				return;

			// Update the current atlas if needed
			if(!IsCurrentFrameInAtlas)
			{
				// Grab the atlas corresponding to the current frame number
				int atlasNumber = GetInRangeAtlasNumber();
				
				// Set the current atlas
				SetCurrentAtlas(atlasInfo[atlasNumber]);
			}

			// Update the current frame
			UISprite sprite = currentSprite.GetComponent<UISprite>();
			if(sprite.spriteName != currentFrame)
			{
				sprite.spriteName = currentFrame;
				sprite.MarkAsChanged();
			}
		}
	}

	protected override void OnDestroy()
	{
		// Call for OnDestroy of base class
		base.OnDestroy();
	}

	/// <summary>
	/// Gives each atlas a contiguous global frame range. For example, atlases of 10 and 5 frames
	/// cover 0-9 and 10-14.
	/// </summary>
	private void SetupFrameRanges()
	{
		int count = 0;
		foreach(AtlasInfo atlas in atlasInfo)
		{
			atlas.startFrame = count;
			atlas.endFrame = count + atlas.numFrames - 1;

			count += atlas.numFrames;
		}
	}
	
	private void SetCurrentAtlas(AtlasInfo atlas)
	{
		// Destroys the previous prefab root, which assumes the UISprite is a direct child of that
		// root.
		if(currentSprite != null)
			Destroy(currentSprite.parent.gameObject);
		
		GameObject spriteObj = CreateGameObjectFromPrefab(Resources.Load(resourcesPath + atlas.uiSprite) as GameObject, transform);
		currentSprite = spriteObj.GetComponentInChildren(typeof(UISprite)).transform;
		
		currentAtlas = atlas;
	}

	/// <summary>
	/// Returns the index of the atlas whose range contains frameNumber.
	/// </summary>
	private int GetInRangeAtlasNumber()
	{
		int count = 0;
		foreach(AtlasInfo atlas in atlasInfo)
		{
			if(frameNumber >= atlas.startFrame && frameNumber <= atlas.endFrame)
				return count;
			
			count++;
		}

		return count;
	}
}
