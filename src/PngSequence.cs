using UnityEngine;

/// <summary>
/// Plays a frame animation by loading each frame as a separate texture from Resources.
/// </summary>
public class PngSequence : BaseFramePanelManager
{
    public UITexture uiTexture;

    protected override void Start ()
	{
		// Call for Start of base class
		base.Start();

		// Initialize first frame
		TextureUpdate();
	}

	protected override void FixedUpdate ()
	{
		// Call for FixedUpdate of base class
		if(isPlaying && isInitialized)
		{
			base.FixedUpdate();

			// Checked again because base.FixedUpdate can stop playback, and then no new frame is
			// loaded.
			if(!isPlaying)
				return;

			// Update the current frame
			TextureUpdate();
		}
	}

	protected override void OnDestroy()
	{
		// Call for OnDestroy of base class
		base.OnDestroy();
	}

	private void TextureUpdate()
	{
		// Frames load only when the name changes, so a frame that has not changed does not trigger
		// another Resources.Load.
		if(uiTexture.mainTexture.name != currentFrame)
		{
			// Replace material with new frame
			uiTexture.mainTexture = Resources.Load(resourcesPath + currentFrame, typeof(Texture)) as Texture;
			
			// Mark sprite as updated
			uiTexture.MarkAsChanged();
		}
	}
}
