/*
 * Tweens one sprite's position, rotation, scale and alpha, each channel switched on by its own
 * flag, and reports to an AnimatedPanelManger when every non-looping channel has finished.
 * StartAnimation registers the object with the manager, then either starts at once or waits in the
 * delayed list, where the manager's ticks call UpdateDelay. Animate adds one tween per enabled
 * channel and counts them. When a tween finishes, its handler restarts the channel with its ends
 * swapped if looping; otherwise it counts toward completion in AnimationComplete.
 */
using UnityEngine;

[System.Serializable]
public class AnimatedObject
{
	public GameObject spriteGO;
	public int parentAnimationNumber;
	public bool isOpenInEditor = true;

	public bool isLooping;

	public bool animatePosition;
	public bool animateFromSamePosition;
	public Vector3 initialPosition;
	public Vector3 targetPosition;

	public bool animateRotation;
	public bool animateFromSameRotation;
	public Vector3 initialRotation;
	public Vector3 targetRotation;

	public bool animateScale;
	public bool animateFromSameScale;
	public Vector3 initialScale;
	public Vector3 targetScale;

	public bool animateAlpha;
	public bool animateFromSameAlpha;
	public float initialAlpha;
	public float targetAlpha;

	public float animationTime;
	public float delayBeforeStart;

	/// <summary>
	/// Number of the holder the manager starts when this object completes.
	/// </summary>
	public int childAnimationNumber;

	public AnimatedPanelManger parentManager;


	public bool attachSound;
	public string animationAudio;
	public string ID;

	/// <summary>
	/// animationCount is the number of enabled channels, set by Animate; completedCount is the
	/// number of finished channels, set by AnimationComplete. The manager is told when the two
	/// match.
	/// </summary>
	private int animationCount;
	private int completedCount;

	/// <summary>
	/// Passed back through the manager's completion event so listeners can tell objects apart.
	/// </summary>
	public int callbackInt;

	private float time;


	/// <summary>
	/// spriteGO must be set, because this destroys every tween component on it.
	/// </summary>
	public void Clear()
	{
		this.parentManager = null;
		this.ID = null;
		this.animationAudio = null;

		childAnimationNumber = 0;
		parentAnimationNumber = 0;

		UITweener[] tweens = spriteGO.GetComponents <UITweener>();
		foreach(UITweener tween in tweens)
		{
			GameObject.Destroy(tween);
		}
	}

	~AnimatedObject()
	{
		this.spriteGO = null;
	}

	public void StartAnimation(AnimatedPanelManger manager)
	{
		// Set first because LoadSound reads parentManager.LayerID.
		this.parentManager = manager;
		manager.AddActiveAnimatedObject(this);

		// A delayed object is already in the active list, so the manager does not report the panel
		// complete while it waits.
		if(this.delayBeforeStart > 0)
		{
			manager.AddDelayedAnimatedObject(this);
			return;
		}

		LoadSound(manager.transform);

		Animate(manager);
	}

	public void Animate(AnimatedPanelManger manager)
	{
		AnimatePosition(manager);
		AnimateRotation(manager);
		AnimateScale(manager);
		AnimateAlpha(manager);

		// Example: with position and alpha enabled, animationCount is 2, so the manager is
		// notified when the second tween finishes.
		if(animatePosition)
			animationCount++;
		if(animateAlpha)
			animationCount++;
		if(animateScale)
			animationCount++;
		if(animateRotation)
			animationCount++;
	}

	private void LoadSound(Transform transform)
	{
		if(attachSound == true)
		{
			// The ID, layer and clip path are passed along with onSoundComplete as the end
			// callback, and isLooping is passed on too.
			ElletecAudioController.CreateSound(ID, parentManager.LayerID, animationAudio, onSoundComplete, transform, isLooping);
		}
	}

	private void onSoundComplete()
	{
	}

	private void AnimatePosition(AnimatedPanelManger manager)
	{
		if(animatePosition)
		{
			// Only one position tween is kept: any existing one is destroyed before a fresh one is
			// added.
			TweenPosition tween = spriteGO.GetComponent<TweenPosition>();
			if(tween != null)
			{
				GameObject.Destroy(tween);
			}

			TweenPosition tweenPositionX = spriteGO.AddComponent<TweenPosition>();
			tweenPositionX.duration = animationTime;
			tweenPositionX.to = targetPosition;
			// Without animateFromSamePosition, the tween starts from the sprite's current local
			// position.
			if(!animateFromSamePosition)
				initialPosition = spriteGO.transform.localPosition; 
			tweenPositionX.from = initialPosition;

			tweenPositionX.method = UITweener.Method.Linear;
			tweenPositionX.onFinished.Add(new EventDelegate(PositionAnimationComplete));

			Debug.Log(isLooping.ToString());

			// Swapping the ends sets up the next pass. A tween from (0,0,0) to (5,0,0) leaves
			// initialPosition (5,0,0) and targetPosition (0,0,0), so PositionAnimationComplete
			// runs it back.
			if(isLooping)
			{
				initialPosition = targetPosition;
				targetPosition = tweenPositionX.from;
			}
		}
	}

	private void PositionAnimationComplete()
	{

		// A looping channel restarts itself and never reaches AnimationComplete.
		if(isLooping)
		{
			AnimatePosition(parentManager);
		}
		else
		{
			AnimationComplete();
		}
	}

	/// <summary>
	/// Follows the same pattern as position, using localEulerAngles.
	/// </summary>
	private void AnimateRotation(AnimatedPanelManger manager)
	{
		if(animateRotation)
		{
			TweenRotation tween = spriteGO.GetComponent<TweenRotation>();
			if(tween != null)
			{
				GameObject.Destroy(tween);
			}

			TweenRotation tweenRotationX = spriteGO.AddComponent<TweenRotation>();
			tweenRotationX.duration = animationTime;  
			tweenRotationX.to = targetRotation;
			if(!animateFromSameRotation)
				initialRotation = spriteGO.transform.localEulerAngles;
			tweenRotationX.from = initialRotation;

			tweenRotationX.method = UITweener.Method.Linear;
			tweenRotationX.onFinished.Add(new EventDelegate(RotationAnimationComplete));

			Debug.Log(isLooping.ToString());

			if(isLooping)
			{
				initialRotation = targetRotation;
				targetRotation = tweenRotationX.from;
			}
		}
	}
	
	private void RotationAnimationComplete()
	{
		
		if(isLooping)
		{
			AnimateRotation(parentManager);
		}
		else
		{
			AnimationComplete();
		}
	}
	
	/// <summary>
	/// Follows the same pattern as position, using localScale.
	/// </summary>
	private void AnimateScale(AnimatedPanelManger manager)
	{
		if(animateScale)
		{
			TweenScale tween = spriteGO.GetComponent<TweenScale>();
			if(tween != null)
			{
				GameObject.Destroy(tween);
			}

			TweenScale tweenScaleX = spriteGO.AddComponent<TweenScale>();
			tweenScaleX.duration = animationTime;  
			tweenScaleX.to = targetScale;
			if(!animateFromSameScale)
				initialScale = spriteGO.transform.localScale;
			tweenScaleX.from = initialScale;
			tweenScaleX.method = UITweener.Method.Linear;
			tweenScaleX.onFinished.Add(new EventDelegate(ScaleAnimationComplete));

			Debug.Log(isLooping.ToString() + " " + initialScale + " " + targetScale);

			if(isLooping)
			{
				initialScale = targetScale;
				targetScale = tweenScaleX.from;
			}
		}
	}
	
	private void ScaleAnimationComplete()
	{
		
		if(isLooping)
		{
			AnimateScale(parentManager);
		}
		else
		{
			AnimationComplete();
		}
	}

	private void AnimateAlpha(AnimatedPanelManger manager)
	{
		if(animateAlpha)
		{
			TweenAlpha tween = spriteGO.GetComponent<TweenAlpha>();
			if(tween != null)
			{
				GameObject.Destroy(tween);
			}

			TweenAlpha tweenAlphaX = spriteGO.AddComponent<TweenAlpha>();
			tweenAlphaX.duration = animationTime;
			tweenAlphaX.to = targetAlpha;
			// Reading the current alpha needs a UISprite on the sprite object.
			if(!animateFromSameAlpha)
				initialAlpha = spriteGO.GetComponent<UISprite>().alpha;
			tweenAlphaX.from = initialAlpha;

			tweenAlphaX.method = UITweener.Method.Linear;
			tweenAlphaX.onFinished.Add(new EventDelegate(AlphaAnimationComplete));

			Debug.Log(isLooping.ToString());

			if(isLooping)
			{
				initialAlpha = targetAlpha;
				targetAlpha = tweenAlphaX.from;
			}
		}
	}
	
	private void AlphaAnimationComplete()
	{
		
		if(isLooping)
		{
			AnimateAlpha(parentManager);
		}
		else
		{
			AnimationComplete();
		}
	}

	private void AnimationComplete()
	{
		// The guard keeps completedCount from going past animationCount.
		if(this.completedCount < animationCount)
		{
			completedCount++;
		}

		if(this.completedCount == animationCount)
		{
			UITweener[] tweens = spriteGO.GetComponents <UITweener>();
			foreach(UITweener tween in tweens)
			{
				GameObject.Destroy(tween);
			}

			parentManager.AnimationComplete(this);
		}
	}

	//Checks if the object is completed the delay and begins animating.
	public bool UpdateDelay()
	{
		// time starts at zero and builds up across calls from the manager's FixedUpdate.
		time += Time.deltaTime;
		if(time > delayBeforeStart)
		{
			// The object removes itself from the delayed list, which is why the manager's loop
			// steps its index back after a true result.
			this.parentManager.RemoveDelayedObject(this);
			LoadSound(this.parentManager.transform);
			Animate(parentManager);
			return true;
		}

		return false;
	}

	public void Pause()
	{
		// Disabling the tween components stops their updates; Resume re-enables the same
		// components.
		UITweener[] tweens = spriteGO.GetComponents <UITweener>();
		foreach(UITweener tween in tweens)
		{
			tween.enabled = false;
		}
	}

	public void Resume()
	{
		UITweener[] tweens = spriteGO.GetComponents <UITweener>();
		foreach(UITweener tween in tweens)
		{
			tween.enabled = true;
		}
	}
}
