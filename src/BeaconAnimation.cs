/*
 * Plays a looping glow-and-ring beacon with a sound, then fades out and destroys its object.
 * StartGlowAnimation creates a sound under a random ID and starts a glow loop in which each
 * fade-out also sends one of two rings outward. FixedUpdate counts down a timeout and then calls
 * StopGlowAnimation, which fades the whole object, runs the stored callback and destroys the
 * object. OnDisable stops the sound by the same ID.
 */
using UnityEngine;

public class BeaconAnimation : MonoBehaviour {

	// PUBLIC
	[HideInInspector]
	public bool useTimeout = true;
	public UISprite beaconGlow;
	public UISprite ring1;
	public UISprite ring2;


	// PRIVATE
	private float beaconAnimationSpeed = 0.75f;
	private const float ringStartScale = 0.6f;
	private float beaconTimeOut = 4f;
	private float ringAnimationSpeed = 2.25f;
	private bool animatingOn = false;
	private const string beaconAudioResourcePath = "General/Audio/General/lego_agents_interactsfx";
	private bool ringOneAnimate = true;
	private int randID = 0;
	private EventDelegate OnCompleteCallback;


	void OnDisable() {
		ElletecAudioController.StopSound("beaconSound"+randID);
	}


	/// <summary>
	/// Inside FixedUpdate, Time.deltaTime returns the fixed step, so the 4 s timeout is measured in
	/// game time.
	/// </summary>
	void FixedUpdate () {
		if(animatingOn) {
			if(useTimeout) {
				beaconTimeOut -= Time.deltaTime;
				if(beaconTimeOut <= 0) {
					StopGlowAnimation();
					animatingOn = false;
				}
			}
		}
	}


	public void StartGlowAnimation(bool withTimeout = true) {
		randID = Random.Range(0,100);
		ElletecAudioController.CreateSound("beaconSound"+randID, Enums.SoundLayers.SFX.ToString(), beaconAudioResourcePath);
		GlowStepOne();
		animatingOn = true;
		useTimeout = withTimeout;
	}


	public void StopGlowAnimation(EventDelegate callback = null) {
		ElletecHelper.Tween<TweenAlpha>(gameObject, 1, 0, beaconAnimationSpeed, null, new EventDelegate(OnPanelFadeOutComplete));
		OnCompleteCallback = callback;
	}

	/// <summary>
	/// GlowStepOne and GlowStepTwo call each other when their tweens complete, so the glow fades in
	/// and out at 0.75 s each way until the object is destroyed.
	/// </summary>
	private void GlowStepOne() {
		ElletecHelper.Tween<TweenAlpha>(beaconGlow.gameObject, 0, 1, beaconAnimationSpeed, null, new EventDelegate(GlowStepTwo));
	}

	private void GlowStepTwo() {
		ElletecHelper.Tween<TweenAlpha>(beaconGlow.gameObject, 1, 0, beaconAnimationSpeed, null, new EventDelegate(GlowStepOne));
		ScaleUpRing();
	}

	private void ScaleUpRing() {
		if(ringOneAnimate) {
			ElletecHelper.Tween<TweenAlpha>(ring1.gameObject, 0, 1, ringAnimationSpeed/2, null, new EventDelegate(FadeOutRing));
			ElletecHelper.Tween<TweenScale>(ring1.gameObject, new Vector2(ringStartScale, ringStartScale), Vector2.one, ringAnimationSpeed);
			ringOneAnimate = false;
		}
		else {
			ElletecHelper.Tween<TweenAlpha>(ring2.gameObject, 0, 1, ringAnimationSpeed/2, null, new EventDelegate(FadeOutRing));
			ElletecHelper.Tween<TweenScale>(ring2.gameObject, new Vector2(ringStartScale, ringStartScale), Vector2.one, ringAnimationSpeed);
			ringOneAnimate = true;
		}
	}

	/// <summary>
	/// The flag was flipped when this ring started, so false still means ring1. The fade-in ends
	/// 1.125 s later, before the next ScaleUpRing flips the flag again 1.5 s later.
	/// </summary>
	private void FadeOutRing() {
		if(!ringOneAnimate) {
			ElletecHelper.Tween<TweenAlpha>(ring1.gameObject, 1, 0, ringAnimationSpeed/2);
		}
		else {
			ElletecHelper.Tween<TweenAlpha>(ring2.gameObject, 1, 0, ringAnimationSpeed/2);
		}
	}

	private void OnPanelFadeOutComplete() {
		if(OnCompleteCallback != null) {
			OnCompleteCallback.Execute();
		}
		Destroy(gameObject);
	}
}
