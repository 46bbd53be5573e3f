/*
 * Analyzer variant of the search tool. On Start it enables its dot animations one after another
 * and turns a background sprite in fixed steps. When intel is found it fills a sprite, fades it
 * out and calls EndIntelFound.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AgentToolProperties
{
	public UISpriteAnimation[] dotAnimations;
	public UISprite techAnimatingBackground;
	public UISprite fillSprite;
	public float waitTimeAfterAnimation = .4f;
	public float techRotationAmount = 11.25f;
	public float techRotationSpeed = .15f;
	public float fillSpeed = .1f;
	public float fillRate = .01f;
	public float fadeOnCompleteTime = 2f;
}

public class AgentToolAnalyzer : AgentTool
{
	public AgentToolProperties toolProperties;
	public GameObject collector;

	private float techBackgroundRotation = 0f;

	void Start ()
	{
		InitTechAnimations();
	}

	private void InitTechAnimations(){
		StartCoroutine("StartDotAnimations");
		StartCoroutine("StartTechBackgroundRotation");
	}

	private IEnumerator StartDotAnimations(){

		// Each dot animation is enabled waitTimeAfterAnimation (0.4 s) after the one before it.
		for(int i=0, icount=toolProperties.dotAnimations.Length; i<icount; i++){
			toolProperties.dotAnimations[i].enabled = true;
			yield return new WaitForSeconds(toolProperties.waitTimeAfterAnimation);
		}

	}
	
	private IEnumerator StartTechBackgroundRotation(){
		while(true){

			// Steps 11.25° every 0.15 s, so a full turn takes 32 steps, or 4.8 s; the angle resets
			// to 0 on reaching 360.
			techBackgroundRotation += toolProperties.techRotationAmount;

			if(techBackgroundRotation >= 360f){
				techBackgroundRotation = 0f;
			}

			toolProperties.techAnimatingBackground.transform.localEulerAngles = new Vector3(toolProperties.techAnimatingBackground.cachedTransform.localRotation.eulerAngles.x, toolProperties.techAnimatingBackground.cachedTransform.localRotation.eulerAngles.y, techBackgroundRotation);

			yield return new WaitForSeconds(toolProperties.techRotationSpeed);
		}
	}

	protected override void OnIntelFound(){

	}

	protected override void StartIntelFound(){
		StartCoroutine("AnimateFillSequence");
	}

	private IEnumerator AnimateFillSequence(){
		// Fill in intel
		while(toolProperties.fillSprite.fillAmount < 1f){
			// At fillRate 0.01 every fillSpeed 0.1 s, filling takes about 100 steps, roughly 10 s,
			// before the 2 s fade.
			toolProperties.fillSprite.fillAmount += toolProperties.fillRate;
			yield return new WaitForSeconds(toolProperties.fillSpeed);
		}

		// Exit intel
		ElletecHelper.Tween<TweenAlpha>(toolProperties.fillSprite.gameObject, 1f, 0f, toolProperties.fadeOnCompleteTime, null, new EventDelegate(OnFillSequenceComplete), 0, true);
	}

	private void OnFillSequenceComplete(){
		EndIntelFound();
	}
}
