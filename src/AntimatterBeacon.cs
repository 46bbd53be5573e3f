/*
 * Fades this object in while a sound plays, and fades it out before destroying it. StartAnimation
 * and StopAnimation start TweenAlpha tweens on this GameObject. The fade-out's completion handler
 * runs the stored callback and then destroys the object. OnDisable stops the sound using the same
 * "beaconSound" + randID key it was created under.
 */
using UnityEngine;

public class AntimatterBeacon : MonoBehaviour {

	const string beaconAudioResourcePath = "General/Audio/General/lego_agents_interactsfx";
	
	public UISprite ring;

	[HideInInspector]
	public bool useTimeout = true;
	
	float beaconAnimationSpeed = 0.75f;
	
	int randID;
	
	EventDelegate OnCompleteCallback;

	void OnDisable()
	{
		ElletecAudioController.StopSound("beaconSound" + randID);
	}

	public void StartAnimation(bool withTimeout = true)
	{
		ElletecHelper.Tween<TweenAlpha>(this.gameObject,0f,1f,beaconAnimationSpeed,null,null,0f,true);
		
		ElletecAudioController.CreateSound("beaconSound" + randID, Enums.SoundLayers.SFX.ToString(), beaconAudioResourcePath, null, null, false, 1f, true, null);
	}
	
	public void StopAnimation(EventDelegate callback = null)
	{
		ElletecHelper.Tween<TweenAlpha>(this.gameObject,1f,0f,beaconAnimationSpeed,null,new EventDelegate(OnPanelFadeOutComplete),0f,true);
		// A second call before the fade ends replaces the earlier callback, so only the last one
		// runs.
		OnCompleteCallback = callback;
	}
	
	void OnPanelFadeOutComplete()
	{
		if(OnCompleteCallback != null)
		{
			OnCompleteCallback.Execute();
		}
		
		Destroy(this.gameObject);
	}

}
