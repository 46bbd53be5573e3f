using UnityEngine;

public class AgShooterHud : MonoBehaviour {
	
	[SerializeField] private UISprite timerFillSprite;
	[SerializeField] private AgSegmentedGauge overheatGauge;
	[SerializeField] private AgSegmentedGauge hitsGauge;
	[SerializeField] private UISprite hitTargetIcon;
	[SerializeField] private Camera uiCam;
	
	//events
	[SerializeField] private UITweener targetAlphaTweener;
	[SerializeField] private CustomNGUIFade customFade;

	[SerializeField] private GameObject 			pauseButton;


		
	//for animation
	public ShooterGameplayManager					animationPlay;

	private string currentHitTarget;
	
	
	public Camera UICam {
		get { return uiCam; }
	}

	#region Unity Messages
	
	
	
	private void OnDestroy() {
		// Removes the handler in case a fade is still pending when the HUD is destroyed.
		EventDelegate.Remove(targetAlphaTweener.onFinished, HandleonTweenAlphaFinished);
	}
	
	#endregion
	
	#region Event Handlers
	
	private void HandleonTweenAlphaFinished() {
		// One-shot: the handler is added in each SetHitTarget call and removed again here.
		EventDelegate.Remove(targetAlphaTweener.onFinished, HandleonTweenAlphaFinished);
		
		// The icon changes when the fade-out finishes, then it fades back in showing the new
		// target.
		hitTargetIcon.spriteName = currentHitTarget;
		targetAlphaTweener.PlayReverse();
	}
	
	#endregion


	/// <summary>
	/// Fades the hud out.
	/// </summary>
	public void FadeOut() {
		customFade.FadeOut();
	}
	
	/// <summary>
	/// Fades the hud in.
	/// </summary>
	public void FadeIn() {
		customFade.FadeIn();
	}
	
	/// <summary>
	/// Updates the timer fill.
	/// </summary>
	public void UpdateTimer(float percentFill) {
		timerFillSprite.fillAmount = percentFill;
	}
	
	/// <summary>
	/// Updates the hits gauge.
	/// </summary>
	/// <param name="pFill">present fill.</param>
	public void UpdateHitsGauge(int pFill) {
		hitsGauge.Fill = pFill;
	}
	
	/// <summary>
	/// Updates the overheat gauge.
	/// </summary>
	/// <param name="pFill">present fill.</param>
	public void UpdateOverheatGauge(int pFill) {
		overheatGauge.Fill = pFill;
	}
	
	/// <summary>
	/// Pause game.
	/// </summary>
	public void Pause (){

		
		// Pauses game state first, then freezes the gameplay animators.
		GSM.Instance.FSM.Pause();
		animationPlay.animationPause();
	}

	/// <summary>
	/// Sets the hit target.
	/// </summary>
	/// <param name="tType">T type.</param>
	public void SetHitTarget(TargetType tType) {
		
		switch(tType) {
		case TargetType.Fist:
			currentHitTarget = "hits_icon_fist";
			break;
		case TargetType.Track:
			currentHitTarget = "hits_icon_tracks";
			break;
		case TargetType.Spinner:
			currentHitTarget = "hits_icon_spinner";
			break;
		default:
			// Any other target type gets this sprite name.
			currentHitTarget = "_none_";
			break;
		}
		
		EventDelegate.Add(targetAlphaTweener.onFinished, HandleonTweenAlphaFinished);
		
		targetAlphaTweener.PlayForward();
	}
	
	public void TogglePauseButtonVisibility(bool visible) {
		pauseButton.SetActive(visible);
	}
}
