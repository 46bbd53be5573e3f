using UnityEngine;

/// <summary>
/// Steps a UITexture through BGTexture at mFPS, stopping on the last wrap unless loop is set.
/// </summary>
public class AnimationModifierTexture : AnimationModifierBase, IAminationModifier {

	public Texture2D[] BGTexture;
	public UITexture bgTex;
	private string TexturePath;
	private float delaytime;

	public bool loop;

	/// <summary>
	/// Whether the sprite animation is currently playing
	/// </summary>
	protected bool mActive = true;

	/// <summary>
	/// Animation framerate in frames per second.
	/// </summary>
	protected int mFPS = 50;
	
	protected float mDelta = 0f;
	protected int mIndex = 0;
	void Start () {
	}
	
	void Update () {
	}


	protected override void OnStartModifier () {

	}
	
	protected override void OnStopModifier () {

	}
	public override void UpdateAnimation () {
		// Do nothing if not playing, or there is nothing to animate
		if (mActive &&  BGTexture.Length > 1 && Application.isPlaying && mFPS > 0f)
		{
			mDelta += Time.deltaTime;
			float rate = 1f / mFPS;

			if (rate < mDelta)
			{
				// Only one rate is subtracted per update, so at most one texture advance per call.
				mDelta = (rate > 0f) ? mDelta - rate : 0f;

				if (++mIndex >= BGTexture.Length)
				{
					mIndex = 0;
					// When not looping, mActive goes false and the wrap to index 0 is not shown.
					mActive = loop;
				}
				if (mActive)
				{
					bgTex.mainTexture = BGTexture[mIndex];
				}
			}
		}
	}
}
