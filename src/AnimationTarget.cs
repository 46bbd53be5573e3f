/*
 * Describes one tween channel (position, rotation, scale or alpha) and builds, reverses, skips or
 * clears the matching tween on a sprite. Position and rotation treat target as an offset added to
 * initial, scale treats it as an absolute end value, and alpha uses only the x components. Unless
 * provideInitialPosition is set, each Add reads initial from the sprite's current state. When
 * looping, Add then rewrites initial and target so the next Add carries the loop on.
 */
using UnityEngine;
using System;


[Serializable]
public class AnimationTarget
{
	public bool animate;
	/// <summary>
	/// When true, Add keeps the stored initial instead of reading the sprite. Looping without
	/// inversion sets it, so every pass restarts from the same point.
	/// </summary>
	public bool provideInitialPosition;
	public Vector3 initial;
	public Vector3 target;

	/// <summary>
	/// Builds the tween directly. Any existing tween of type T is removed, and a linear one lasting
	/// animationTime is added with the callback on finish. The type branches below then set its
	/// ends.
	/// </summary>
	public void Add<T>(EventDelegate.Callback callback, GameObject spriteGO, bool looping, float animationTime, bool invertLoop) where T : UITweener
	{
		spriteGO.SetActive(true);
		T tween = spriteGO.GetComponent<T>();
		if(tween != null)
		{
			GameObject.Destroy(tween);
		}

		T newTween = spriteGO.AddComponent<T>();
		newTween.duration = animationTime;
		newTween.method = UITweener.Method.Linear;
		newTween.onFinished.Add(new EventDelegate(callback));

		//if T is the type of TweenPosition
		if(newTween is TweenPosition)
		{
			if(!provideInitialPosition)
				initial = spriteGO.transform.localPosition;
			
			TweenPosition tweenBase = (newTween as TweenPosition);
			// Offset form: initial (2,0,0) with target (3,0,0) tweens from (2,0,0) to (5,0,0).
			tweenBase.to = target + initial;
			tweenBase.from = initial;

			HandleLoopingOffestMethod(looping, invertLoop);
		}

		if(newTween is TweenRotation)
		{
			if(!provideInitialPosition)
				initial = spriteGO.transform.localEulerAngles;
			
			TweenRotation tweenBase = (newTween as TweenRotation);
			tweenBase.to = target + initial;
			tweenBase.from = initial;
			
			HandleLoopingOffestMethod(looping, invertLoop);
		}

		if(newTween is TweenScale)
		{
			if(!provideInitialPosition)
				initial = spriteGO.transform.localScale;
			
			TweenScale tweenBase = (newTween as TweenScale);
			tweenBase.to = target;
			tweenBase.from = initial;

			HandleLooping(looping, invertLoop);
		}
		
		if(newTween is TweenAlpha)
		{
			// With no UIWidget, the alpha start stays at the stored initial.x.
			UIWidget panel = spriteGO.GetComponent<UIWidget>();
			if(!provideInitialPosition && panel != null)
				initial.x = panel.alpha;
			
			TweenAlpha tweenBase = (newTween as TweenAlpha);
			tweenBase.to = target.x;
			tweenBase.from = initial.x;

			// For a UIPanel root with no widget, each nested UIPanel below it gets its own alpha
			// tween with the same ends and duration, while the root takes the tween added above.
			if(panel == null)
			{
				UIPanel rootPanel =	spriteGO.GetComponent<UIPanel>();
				if(rootPanel != null)
				{
					UIPanel[] panelArray = spriteGO.GetComponentsInChildren<UIPanel>();
					foreach(UIPanel pan in panelArray)
					{
						if(pan != rootPanel)
						{
							ElletecHelper.Tween<TweenAlpha>(pan.gameObject, initial.x, target.x, tweenBase.duration, null, null, 0, true);
						}
					}
				}
			}

			HandleLooping(looping, invertLoop);
		}
	}

	/// <summary>
	/// Keeps the same channel rules as the other overload, but the shared helper builds the tween
	/// using the easing curve animCurve.
	/// </summary>
	public void Add<T>(EventDelegate.Callback callback, GameObject spriteGO, bool looping, float animationTime, AnimationCurve animCurve, bool invertLoop) where T : UITweener
	{
		spriteGO.SetActive(true);

		if(typeof(T) == typeof(TweenPosition))
		{
			if(!provideInitialPosition)
				initial = spriteGO.transform.localPosition;
			ElletecHelper.Tween<T>(spriteGO, initial, target + initial, animationTime, animCurve, new EventDelegate(callback));
			HandleLoopingOffestMethod(looping, invertLoop);
		}
		else if(typeof(T) == typeof(TweenRotation))
		{
			if(!provideInitialPosition)
				initial = spriteGO.transform.localEulerAngles;
			ElletecHelper.Tween<T>(spriteGO, initial, target + initial, animationTime, animCurve, new EventDelegate(callback));
			HandleLoopingOffestMethod(looping, invertLoop);
		}
		else if(typeof(T) == typeof(TweenScale))
		{
			if(!provideInitialPosition)
				initial = spriteGO.transform.localScale;
			ElletecHelper.Tween<T>(spriteGO, initial, target, animationTime, animCurve, new EventDelegate(callback));
			HandleLooping(looping, invertLoop);	
		}
		else if(typeof(T) == typeof(TweenAlpha))
		{
			UIWidget panel = spriteGO.GetComponent<UIWidget>();
			if(!provideInitialPosition && panel != null)
				initial.x = spriteGO.GetComponent<UIWidget>().alpha;
			ElletecHelper.Tween<TweenAlpha>(spriteGO, initial.x, target.x, animationTime, animCurve, new EventDelegate(callback), 0, true);

			if(panel == null)
			{
				UIPanel rootPanel =	spriteGO.GetComponent<UIPanel>();
				if(rootPanel != null)
				{
					UIPanel[] panelArray = spriteGO.GetComponentsInChildren<UIPanel>();
					foreach(UIPanel pan in panelArray)
					{
						if(pan != rootPanel)
						{
							ElletecHelper.Tween<TweenAlpha>(pan.gameObject, initial.x, target.x, animationTime, null, null, 0, true);
						}
					}
				}
			}

			HandleLooping(looping, invertLoop);
		}
	}

	/// <summary>
	/// Plays the channel from its end state back to initial, using the same offset rules. It
	/// neither reads the sprite nor changes initial and target.
	/// </summary>
	public void Reverse<T>(EventDelegate.Callback callback, GameObject spriteGO, float animationTime, AnimationCurve animCurve) where T : UITweener
	{
		if(typeof(T) == typeof(TweenPosition))
		{
			ElletecHelper.Tween<T>(spriteGO, target + initial, initial, animationTime, animCurve, new EventDelegate(callback));
		}
		else if(typeof(T) == typeof(TweenRotation))
		{
			ElletecHelper.Tween<T>(spriteGO, target + initial, initial, animationTime, animCurve, new EventDelegate(callback));
		}
		else if(typeof(T) == typeof(TweenScale))
		{
			ElletecHelper.Tween<T>(spriteGO, target, initial, animationTime, animCurve, new EventDelegate(callback));
		}
		else if(typeof(T) == typeof(TweenAlpha))
		{
			UIWidget panel = spriteGO.GetComponent<UIWidget>();
			ElletecHelper.Tween<TweenAlpha>(spriteGO, target.x, initial.x, animationTime, animCurve, new EventDelegate(callback), 0, true);

			if(panel == null)
			{
				UIPanel rootPanel =	spriteGO.GetComponent<UIPanel>();
				if(rootPanel != null)
				{
					UIPanel[] panelArray = spriteGO.GetComponentsInChildren<UIPanel>();
					foreach(UIPanel pan in panelArray)
					{
						if(pan != rootPanel)
						{
							ElletecHelper.Tween<TweenAlpha>(pan.gameObject, target.x, initial.x, animationTime, null, null, 0, true);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Used for scale and alpha, whose target is absolute. Inverting swaps the ends, so a scale run
	/// from 1 to 2 runs from 2 to 1 on the next pass.
	/// </summary>
	private void HandleLooping(bool looping, bool invertLoop)
	{
		if(looping && invertLoop)
		{
			Vector3 temp = initial;
			initial = target;
			target = temp;
		}
		else if(looping && !invertLoop)
		{
			provideInitialPosition = true;
		}
	}

	/// <summary>
	/// Offset form for position and rotation: initial (0,0,0) with target (10,0,0) becomes initial
	/// (10,0,0) with target (-10,0,0), so the next pass runs from 10 back to 0.
	/// </summary>
	private void HandleLoopingOffestMethod(bool looping, bool invertLoop)
	{
		if(looping && invertLoop)
		{
			initial += target;
			target = -target;
		}
		else if(looping && !invertLoop)
		{
			provideInitialPosition = true;
		}
	}

	/// <summary>
	/// Jumps straight to the end state without tweening. For alpha, a UIPanel and every UIPanel
	/// below it are set to target.x.
	/// </summary>
	public void Skip<T>(GameObject spriteGO) where T : UITweener
	{
		if(typeof(T) == typeof(TweenPosition))
		{
			spriteGO.transform.localPosition = initial + target;
		}
		else if(typeof(T) == typeof(TweenRotation))
		{
			spriteGO.transform.localEulerAngles = initial + target;
		}
		else if(typeof(T) == typeof(TweenScale))
		{
			spriteGO.transform.localScale = target;
		}
		else if(typeof(T) == typeof(TweenAlpha))
		{
			UIWidget widget = spriteGO.GetComponent<UIWidget>();
			if(widget != null)
			{
				widget.alpha = target.x;
			}

			UIPanel panel = spriteGO.GetComponent<UIPanel>();
			if(panel != null)
			{
				panel.alpha = target.x;

				UIPanel[] kids = spriteGO.GetComponentsInChildren<UIPanel>();
				foreach(UIPanel kid in kids)
				{
					kid.alpha = target.x;
				}
			}

		}
	}

	/// <summary>
	/// Destroys only the tween of type T. Alpha tweens are removed only when the object has a
	/// UIWidget or UIPanel, and tweens on nested panels are left in place.
	/// </summary>
	public void ClearTweens<T>(GameObject spriteGo)
	{
		if(typeof(T) == typeof(TweenPosition))
		{
			TweenPosition tween = spriteGo.GetComponent<TweenPosition>();
			if(tween != null)
			{
				GameObject.Destroy(tween);
			}
		}
		else if(typeof(T) == typeof(TweenRotation))
		{
			TweenRotation tween = spriteGo.GetComponent<TweenRotation>();
			if(tween != null)
			{
				GameObject.Destroy(tween);
			}
		}
		else if(typeof(T) == typeof(TweenScale))
		{
			TweenScale tween = spriteGo.GetComponent<TweenScale>();
			if(tween != null)
			{
				GameObject.Destroy(tween);
			}
		}
		else if(typeof(T) == typeof(TweenAlpha))
		{
			UIWidget panel = spriteGo.GetComponent<UIWidget>();
			if(panel != null)
			{
				TweenAlpha tween = spriteGo.GetComponent<TweenAlpha>();
				if(tween != null)
				{
					GameObject.Destroy(tween);
				}
			}
			else
			{
				UIPanel rootPanel =	spriteGo.GetComponent<UIPanel>();
				if(rootPanel != null)
				{
					TweenAlpha tween = spriteGo.GetComponent<TweenAlpha>();
					if(tween != null)
					{
						GameObject.Destroy(tween);
					}
				}
			}
		}
	}
}
