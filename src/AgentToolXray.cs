/*
 * X-ray variant of the search tool. On Start it runs two idle animations: a chain of four timed
 * tweens that swings the inner sprite back and forth without end, and a coroutine that steps the
 * outer sprite's angle. When intel is found, two fill sprites grow to half full, are set to zero
 * rotation and drain back to empty, and then EndIntelFound hands the tool back.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AgentToolXRayProperties
{
	public UISprite outerTech;
	public UISprite outerTechLeftFill;
	public UISprite outerTechRightFill;
	public UISprite innerTech;
	public float techRotationAmount = 2.5f;
	public float techRotationSpeed = .15f;
	public float fillSpeed = .1f;
	public float fillRate = .01f;
	public float fadeSpeed = .05f;
}

public class AgentToolXray : AgentTool
{
	public AgentToolXRayProperties toolProperties;
	
	private float outerTechRotation = 0f;

	void Start ()
	{
		InitTechAnimations();
	}

	private void InitTechAnimations(){
		AnimateTurnOne();
		StartCoroutine("StartTechBackgroundRotation");
	}
	
	private IEnumerator StartTechBackgroundRotation(){

		while(true){

			// Trace: 0 becomes 2.5 and is kept; 2.5 becomes 5, which exceeds 2.5 and resets to 0.
			// The angle therefore alternates between 0 and techRotationAmount every
			// techRotationSpeed.
			outerTechRotation += toolProperties.techRotationAmount;

			if(outerTechRotation > toolProperties.techRotationAmount){
				outerTechRotation = 0f;
			}

			toolProperties.outerTech.cachedTransform.localEulerAngles = new Vector3(toolProperties.outerTech.cachedTransform.localRotation.eulerAngles.x, toolProperties.outerTech.cachedTransform.localRotation.eulerAngles.y, outerTechRotation);

			yield return new WaitForSeconds(toolProperties.techRotationSpeed);
		}

	}

	/// <summary>
	/// Idle swing cycle: 0 to -38 (0.7 s), -38 to -18 (0.5 s), pause 0.8 s, -18 to -58 (0.7 s), -58
	/// back to 0 (1.2 s), pause 1 s, then repeat, for about 4.9 s per cycle.
	/// </summary>
	private void AnimateTurnOne(){
		ElletecHelper.Tween<TweenRotation>(toolProperties.innerTech.gameObject, new Vector3(0, 0, 0), new Vector3(0, 0, -38), .7f, null, new EventDelegate(AnimateTurnTwo));
	}

	private void AnimateTurnTwo(){
		ElletecHelper.Tween<TweenRotation>(toolProperties.innerTech.gameObject, new Vector3(0, 0, -38), new Vector3(0, 0, -18f), .5f, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(TurnTwoComplete));
	}
	
	private void TurnTwoComplete(){
		Invoke("AnimateTurnThree", .8f);
	}

	private void AnimateTurnThree(){
		ElletecHelper.Tween<TweenRotation>(toolProperties.innerTech.gameObject, new Vector3(0, 0, -18), new Vector3(0, 0, -58), .7f, null, new EventDelegate(AnimateTurnFour));
	}

	private void AnimateTurnFour(){
		ElletecHelper.Tween<TweenRotation>(toolProperties.innerTech.gameObject, new Vector3(0, 0, -58f), new Vector3(0, 0, 0), 1.2f, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(TurnFourComplete));
	}

	private void TurnFourComplete(){
		Invoke("AnimateTurnOne", 1f);
	}

	protected override void StartIntelFound(){
		StartCoroutine("AnimateFillSequence");
	}

	private IEnumerator AnimateFillSequence(){
		// Fill in intel
		while(toolProperties.outerTechLeftFill.fillAmount < 0.5f){
			toolProperties.outerTechLeftFill.fillAmount += toolProperties.fillRate;
			toolProperties.outerTechRightFill.fillAmount += toolProperties.fillRate;
			yield return new WaitForSeconds(toolProperties.fillSpeed);
		}

		// Both fills are set to zero rotation before draining.
		toolProperties.outerTechLeftFill.cachedTransform.localEulerAngles = new Vector3(toolProperties.outerTechLeftFill.cachedTransform.localRotation.eulerAngles.x, toolProperties.outerTechLeftFill.cachedTransform.localRotation.eulerAngles.y, 0f);
		toolProperties.outerTechRightFill.cachedTransform.localEulerAngles = new Vector3(toolProperties.outerTechRightFill.cachedTransform.localRotation.eulerAngles.x, toolProperties.outerTechRightFill.cachedTransform.localRotation.eulerAngles.y, 0f);
		
		// Exit intel
		while(toolProperties.outerTechLeftFill.fillAmount > 0f){
			toolProperties.outerTechLeftFill.fillAmount -= toolProperties.fillRate;
			toolProperties.outerTechRightFill.fillAmount -= toolProperties.fillRate;
			yield return new WaitForSeconds(toolProperties.fadeSpeed);
		}
		
		OnFillSequenceComplete();
	}
	
	private void OnFillSequenceComplete(){
		EndIntelFound();
	}
}
