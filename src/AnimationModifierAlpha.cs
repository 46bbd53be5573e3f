/*
 * Pulses the same object's UISprite alpha on its own coroutine rather than through the base
 * class's UpdateAnimation loop. After startDelay, FadeAlpha steps alpha every frame and reverses
 * direction once it passes 0 or 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimationModifierAlpha : AnimationModifierBase, IAminationModifier {

	private UISprite buildingHighlight;
	public GameObject target;
	public float startDelay;
	public float fadeDuration;
	private float checktime=3.0f,duration=0.4f,timeduration=5.0f;
	private int fadeDirection = -1;
	private float randomno;

	void Start ()
	{
		duration=fadeDuration;
		buildingHighlight = gameObject.GetComponent<UISprite>();
		if(fadeDirection == 1)
		{
			buildingHighlight.alpha = 0f;
		}
		StartCoroutine(FadeAlpha());
	}

	IEnumerator FadeAlpha()
	{
		yield return new WaitForSeconds(startDelay);
		while(true)
		{

			Color tempColor = buildingHighlight.color;
			// With fadeDuration 2 and 0.02 s frames, each step is 0.01, so one sweep takes about 2
			// s.
			tempColor.a += Time.deltaTime / fadeDuration * fadeDirection;
			buildingHighlight.color = tempColor;
			checktime=Time.deltaTime;
			
			if(tempColor.a < 0 || tempColor.a > 1)
			{
				// A single frame longer than timeduration halves fadeDuration and doubles the
				// threshold; otherwise the duration captured in Start returns.
				if(checktime>timeduration)
				{
					fadeDuration=fadeDuration/2;
					timeduration+=timeduration;
				} else {
					fadeDuration=duration;
				}
				fadeDirection *= -1;
				yield return null;
			}
			yield return null;
		}
	}

	protected override void OnStartModifier () {

	}
	
	protected override void OnStopModifier () {

	}


	public override void UpdateAnimation () {

	}

	private void SetUniqueModifierValues()
	{

	}
}
