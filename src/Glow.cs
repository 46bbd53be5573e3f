/*
 * After StartGlow, fades a sprite in from transparent. Update adds 0.01 to the alpha each frame
 * until it reaches 1, which takes about 100 frames, so the fade's length depends on the frame
 * rate.
 */
using UnityEngine;

public class Glow : MonoBehaviour {
	// PUBLIC
	public UISprite sprite;
	
	// PRIVATE
	private const float baseValue = 0.5f;
	private const float maxValue = 0.5f;
	private const float glowSpeed = 2.0f;
	
	private bool isFading = false;
	private bool isAppearing = false;
	private float fadeValue = 0.0f;

	public void StartGlow () {
		sprite.alpha = 0.0f;
		fadeValue = 0.0f;
		isFading = true;
	}
	
	public void StopGlow () {
	}

	void Update () {
		if(this.gameObject != null && isFading)
		{
			if(fadeValue < 1)
			{
				isAppearing = true;
			}
			else
			{
				isFading = false;
			}
			if(isAppearing == true)
			{
				fadeValue = fadeValue + 0.01f;
				sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, fadeValue);
			}
		}
	}
}
