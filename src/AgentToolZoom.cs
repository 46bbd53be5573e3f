/*
 * Zoom variant of the search tool. On Start it runs the base debug setup, scales the background
 * effect up by zoomPercent and records each inner piece's starting scale. The inner pieces have a
 * repeating shrink-and-turn pulse, and the first piece's tween drives each change of phase. When
 * intel is found the background effect is hidden, and the found animation swings the outer sprite
 * and then calls EndIntelFound.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AgentToolZoomProperties
{
	public UISprite outerTech;
	public TechObjects[] innerTechObjects;
}

[System.Serializable]
public class TechObjects
{
	public UISprite tech;
	/// <summary>
	/// Filled at runtime by CacheToolOriginScales, and the zoom tweens scale from and back to it.
	/// </summary>
	[HideInInspector]
	public Vector3 originScale;
	/// <summary>
	/// Scale multiplier at the smallest point of the pulse; 0.8 turns a scale of (1,1,1) into
	/// (0.8,0.8,0.8).
	/// </summary>
	public float zoomFactor = .8f;
	public float rotateTo;
}

public class AgentToolZoom : AgentTool
{
	public GameObject viewArea;
	public AgentToolZoomProperties toolProperties;
	public float zoomPercent = 40f;
	
	private Vector3 zoomImageSize;
	private Vector3 backgroundSize;
	private Camera camera;
	private float frustumHeight;
	private float frustumWidth;
	private float imageHeight;
	private float imageWidth;
	private float frustumAdjustX;
	private Vector3 toolOffset;
	
	void Start ()
	{
		// base.Init turns the effects on in debug, and the unqualified Init call dispatches to
		// this class's override.
		base.Init();
		Init();
		InitTechAnimations();
	}
	
	protected override void Update ()
	{
		base.Update();
	}
	
	
	protected override void Init(){
		
		// zoomPercent 40 gives a target scale of 1.4 on every axis, reached in 0.6 s.
		float zoomVal =(zoomPercent/100)+1;
		Vector3 zoomScale = new Vector3(zoomVal, zoomVal, zoomVal);
		ElletecHelper.Tween<TweenScale>(backgroundEffect.gameObject, backgroundEffect.transform.localScale, zoomScale, 0.6f,
		                            CustomAnimationCurves.Instance.easeInCurve, null);
	}
	
	private void InitTechAnimations(){
		CacheToolOriginScales();
	}
	
	private void CacheToolOriginScales(){
		// Must run before any zoom tween, because those tweens use originScale as an endpoint.
		for(int j = 0; j < toolProperties.innerTechObjects.Length; j++){
			UISprite obj = toolProperties.innerTechObjects[j].tech;
			toolProperties.innerTechObjects[j].originScale = obj.transform.localScale;
		}
	}
	
	private void TechZoomInAnimation(){
		Debug.Log("TechZoomInAnimation");
		for(int i = 0; i < toolProperties.innerTechObjects.Length; i++){
			UISprite obj = toolProperties.innerTechObjects[i].tech;
			EventDelegate evt = null;
			
			// Only the first piece's scale tween gets the completion callback, so each phase
			// advances once per pass; with no pieces, no callback fires and the cycle goes no
			// further.
			if(i == 0){
				evt = new EventDelegate(OnZoomInComplete);
			}
			
			ElletecHelper.Tween<TweenScale>(obj.gameObject, toolProperties.innerTechObjects[i].originScale, toolProperties.innerTechObjects[i].originScale*toolProperties.innerTechObjects[i].zoomFactor, 0.7f,
			                            CustomAnimationCurves.Instance.easeInCurve, evt);
			                                                     
			ElletecHelper.Tween<TweenRotation>(obj.gameObject, Vector3.zero, new Vector3(0, 0, toolProperties.innerTechObjects[i].rotateTo), 0.7f,
			                               CustomAnimationCurves.Instance.easeInCurve, null);
		}
	}
	
	private void OnZoomInComplete(){
		StartCoroutine("RestTimeAfterZoomIn");
	}
	
	private IEnumerator RestTimeAfterZoomIn(){
		// Phase timing: 0.7 s in, 0.5 s rest, 1 s out, 1.5 s rest.
		yield return new WaitForSeconds(0.5f);
		TechZoomOutAnimation();
	}
	
	private void TechZoomOutAnimation(){
		for(int i = 0; i < toolProperties.innerTechObjects.Length; i++){
			UISprite obj = toolProperties.innerTechObjects[i].tech;
			EventDelegate evt = null;
			
			if(i == 0){
				evt = new EventDelegate(OnZoomOutComplete);
			}
			
			ElletecHelper.Tween<TweenScale>(obj.gameObject, toolProperties.innerTechObjects[i].originScale*toolProperties.innerTechObjects[i].zoomFactor, toolProperties.innerTechObjects[i].originScale, 1f,
			                            CustomAnimationCurves.Instance.easeInCurve, evt);
			
			ElletecHelper.Tween<TweenRotation>(obj.gameObject, new Vector3(0, 0, toolProperties.innerTechObjects[i].rotateTo), Vector3.zero, 0.7f,
			                               CustomAnimationCurves.Instance.easeInCurve, null);
		}
	}
	
	private void OnZoomOutComplete(){
		StartCoroutine("RestTimeAfterZoomOut");
	}
	
	private IEnumerator RestTimeAfterZoomOut(){
		yield return new WaitForSeconds(1.5f);
		TechZoomInAnimation();
	}
	
	private void foundAreaZoomEffect(float distance){

		if(distance < scanRange){
			Debug.Log(distance/scanRange);
			AgentIntelManager.activeIntelItem.intelImage.alpha = 1-(distance/scanRange);
		}

	}
	
	
	protected override void OnIntelFound(){
		IntelFoundZoomComplete();
	}
	
	/// <summary>
	/// Runs from OnIntelFound, right after AgentIntelManager.IntelFound, during the found wait.
	/// </summary>
	public void IntelFoundZoomComplete(){
		backgroundEffect.gameObject.SetActive(false);
	}

	protected override void StartIntelFound(){
		// The outer sprite swings to -60° in 0.4 s, then eases back to 0 in 0.5 s before
		// EndIntelFound.
		ElletecHelper.Tween<TweenRotation>(toolProperties.outerTech.gameObject, Vector3.zero, new Vector3(0, 0, -60), .4f, null, new EventDelegate(AnimateOuterTechToRest));
	}
	
	private void AnimateOuterTechToRest(){
		ElletecHelper.Tween<TweenRotation>(toolProperties.outerTech.gameObject, new Vector3(0, 0, -60), Vector3.zero, .5f, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(OnFillSequenceComplete));
	}
	
	private void OnFillSequenceComplete(){
		EndIntelFound();
	}
}
