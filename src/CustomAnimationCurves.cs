using UnityEngine;

/// <summary>
/// Shared easing curves for ElletecHelper tweens. Each runs from 0 to 1 over time 0 to 1.
/// A plain class rather than a component, so it works in every scene without a scene object; the
/// instance is created on first use.
/// </summary>
public class CustomAnimationCurves
{
	private static CustomAnimationCurves instance;

	/// <summary>
	/// Starts slowly and speeds up: value = t * t.
	/// </summary>
	public AnimationCurve easeInCurve = new AnimationCurve(
		new Keyframe(0f, 0f, 0f, 0f),
		new Keyframe(1f, 1f, 2f, 2f));

	/// <summary>
	/// Starts fast and slows down into the end: value = 1 - (1 - t) * (1 - t).
	/// </summary>
	public AnimationCurve easeOutCurve = new AnimationCurve(
		new Keyframe(0f, 0f, 2f, 2f),
		new Keyframe(1f, 1f, 0f, 0f));

	/// <summary>
	/// A gentler ease out: the starting speed is lower (pi / 2 instead of 2), close to
	/// sin(t * pi / 2).
	/// </summary>
	public AnimationCurve easeOutSmoothCurve = new AnimationCurve(
		new Keyframe(0f, 0f, Mathf.PI * 0.5f, Mathf.PI * 0.5f),
		new Keyframe(1f, 1f, 0f, 0f));

	/// <summary>
	/// Pulls back below 0 first (to about -0.1 near t = 0.4), then speeds up to 1:
	/// value = 2.70158 * t^3 - 1.70158 * t^2.
	/// </summary>
	public AnimationCurve easeInBackCurve = new AnimationCurve(
		new Keyframe(0f, 0f, 0f, 0f),
		new Keyframe(1f, 1f, 4.70158f, 4.70158f));

	public static CustomAnimationCurves Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new CustomAnimationCurves();
			}

			return instance;
		}
	}

	private CustomAnimationCurves()
	{
	}
}
