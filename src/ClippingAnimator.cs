/*
 * Slides a head sprite away from its start and moves a panel's clip window by the same distance,
 * so the body appears revealed behind it. Works in edit mode too: ticking CaptureValues records
 * the current pose as the start, and changing Tween (0..1) moves head, clip and optional scale
 * between start and end.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class ClippingAnimator : MonoBehaviour
{
	public enum Direction
	{
		Left = 0,
		Right,
		Up,
		Down
	}

	public enum ScalePreferenceEnum
	{
		None = 0,
		Up = 1,
		Down = 2
	}

	#region Inspector

	public UISprite Head;
	public UISprite Body;
	public UIPanel BodyPanel;
	public Direction AnimationDirection = Direction.Right;
	public ScalePreferenceEnum ScalePreference;
	public float OvershootValue;

	[Range(0f, 1f)]
	public float Tween;

	public bool CaptureValues;
	public Vector2 StartPosition;
	public Vector4 StartClipRange;
	public Vector2 StartScale;

	#endregion

	private float _currentTween;

	#region Messages

	protected void Awake()
	{
		// Seeded from Tween so the starting value is not applied until Tween changes.
		_currentTween = Tween;
	}

	protected void Update()
	{
		if (!CaptureValues)
		{
			return;
		}

		// Runs every frame while CaptureValues stays ticked, overwriting the start pose and
		// logging each time.
		StartPosition = Head.transform.localPosition;
		StartClipRange = BodyPanel.clipRange;
		StartScale = Head.transform.localScale;

		Debug.LogWarning("Values have been captured on : " + name);
	}

	protected void LateUpdate()
	{
		// Exact float comparison: only a changed Tween re-applies the pose.
		if (_currentTween != Tween)
		{
			_currentTween = Tween;

			switch (AnimationDirection)
			{
				case Direction.Left:
				{
					Head.transform.localPosition = Vector2.Lerp(StartPosition, new Vector2(StartPosition.x - Body.width - OvershootValue, StartPosition.y), _currentTween);
					BodyPanel.clipRange = new Vector4(Mathf.Lerp(StartClipRange.x, StartClipRange.x - Body.width - OvershootValue, _currentTween), StartClipRange.y, StartClipRange.z, StartClipRange.w);
				}
					break;

				case Direction.Right:
				{
					// With Body.width 200, OvershootValue 10 and Tween 0.5 the head moves 105
					// right and the clip centre moves 105 too; clip size (z, w) is kept.
					Head.transform.localPosition = Vector2.Lerp(StartPosition, new Vector2(StartPosition.x + Body.width + OvershootValue, StartPosition.y), _currentTween);
					BodyPanel.clipRange = new Vector4(Mathf.Lerp(StartClipRange.x, StartClipRange.x + Body.width + OvershootValue, _currentTween), StartClipRange.y, StartClipRange.z, StartClipRange.w);
				}
					break;

				case Direction.Up:
				{
					Head.transform.localPosition = Vector2.Lerp(StartPosition, new Vector2(StartPosition.x, StartPosition.y + Body.height + OvershootValue), _currentTween);
					BodyPanel.clipRange = new Vector4(StartClipRange.x, Mathf.Lerp(StartClipRange.y, StartClipRange.y + Body.height + OvershootValue, _currentTween), StartClipRange.z, StartClipRange.w);
				}
					break;

				case Direction.Down:
				{
					Head.transform.localPosition = Vector2.Lerp(StartPosition, new Vector2(StartPosition.x, StartPosition.y - Body.height - OvershootValue), _currentTween);
					BodyPanel.clipRange = new Vector4(StartClipRange.x, Mathf.Lerp(StartClipRange.y, StartClipRange.y - Body.height - OvershootValue, _currentTween), StartClipRange.z, StartClipRange.w);
				}
					break;
			}

			switch (ScalePreference)
			{
				case ScalePreferenceEnum.Down:
				{
					// Down goes from scale 1 at Tween 0 to StartScale at 1; Up is the reverse;
					// None leaves scale alone.
					Head.transform.localScale = Vector2.Lerp(Vector2.one, StartScale, _currentTween);
				}
					break;

				case ScalePreferenceEnum.Up:
				{
					Head.transform.localScale = Vector2.Lerp(StartScale, Vector2.one, _currentTween);
				}
					break;
			}
		}
	}
	#endregion
}
