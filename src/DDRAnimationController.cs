/*
 * Drives a fixed set of inspector-assigned Animators by array index. Awake freezes them at speed
 * zero, and Pause and Resume switch the shared speed between 0 and 1. The index-based methods play
 * states, set triggers and bools, or set scale, and each returns silently on an out-of-range
 * index. The timed ResizeAnimator packs the transform, target scale and duration into an object
 * array, because the string form of StartCoroutine passes a single argument. ResizeAnimatorRoutine
 * then unpacks it in that same order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DDRAnimationController : MonoBehaviour
{
	public const int EP4_ROBOT_ARM = 0;
	public const int EP4_CAMARA_FIRST_POS = 1;

	[SerializeField] private Animator[] gameAnimators;
	[SerializeField] private GameObject tweenSource;

	public void Awake()
	{
		// Animators start frozen, so nothing moves until Resume sets the speed to 1.
		SetPlaySpeed(0.0F);
	}

	public void Pause()
	{
		SetPlaySpeed(0.0F);
	}

	public void Resume()
	{
		SetPlaySpeed(1.0F);
	}

	private void SetPlaySpeed(float speed)
	{
		foreach (Animator anim in gameAnimators)
		{
			anim.speed = speed;
		}
	}

	private void SetTweens(bool playTween)
	{
		UITweener[] tweens = tweenSource.GetComponentsInChildren<UITweener>();
		foreach (UITweener tween in tweens)
		{
			tween.enabled = playTween;
		}
	}

	public void Play(int index, string animKey)
	{
		if (index < 0 || index >= gameAnimators.Length)
		{
			return;
		}

		gameAnimators[index].Play(animKey);
	}

	public void SetTrigger(int index, int trigger)
	{
		if (index < 0 || index >= gameAnimators.Length)
		{
			return;
		}

		gameAnimators[index].SetTrigger(trigger);
	}

	public void SetBoolTrue(int index, string AnimationName)
	{
		if (index < 0 || index >= gameAnimators.Length)
		{
			return;
		}

		gameAnimators[index].SetBool(AnimationName, true);
	}

	public void SetBoolFalse(int index, string AnimationName)
	{
		if (index < 0 || index >= gameAnimators.Length)
		{
			return;
		}

		gameAnimators[index].SetBool(AnimationName, false);
	}

	public void ResizeAnimator(int index, Vector3 resize)
	{
		if (index < 0 || index >= gameAnimators.Length)
		{
			return;
		}

		gameAnimators[index].transform.localScale = resize;
	}

	public void ResizeAnimator(int index, Vector3 resize, float duration)
	{
		if (index < 0 || index >= gameAnimators.Length)
		{
			return;
		}

		object[] param = new object[] { gameAnimators[index].transform, resize, duration };
		StartCoroutine("ResizeAnimatorRoutine", param);
	}

	private IEnumerator ResizeAnimatorRoutine(object[] param)
	{
		Transform targetTransform = (Transform)param[0];
		Vector3 scaleTo = (Vector3)param[1];
		float duration = (float)param[2];
		// Elapsed time since the first frame; e.g. with duration 0.5, elapsed 0.1 gives t = 0.2, a
		// fifth of the way from the starting scale.
		float trigger = 0.0F;
		Vector3 scaleFrom = targetTransform.localScale;

		yield return null;

		while (trigger < duration)
		{
			trigger += Time.deltaTime;

			Vector3 newScale = Vector3.Lerp(scaleFrom, scaleTo, trigger / duration);
			targetTransform.localScale = newScale;

			yield return null;
		}

		// Sets the target directly when duration is zero or less, where the loop body never runs.
		targetTransform.localScale = scaleTo;
	}

	private void OnDestroy()
	{
		// Stopping by name only reaches routines started by name, which is how ResizeAnimator
		// starts them.
		StopCoroutine("ResizeAnimatorRoutine");
	}
}
