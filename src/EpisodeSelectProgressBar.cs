/*
 * Shows progress by stretching a fill sprite horizontally and placing a floored percentage label
 * near the fill's right edge.
 */
using UnityEngine;

public class EpisodeSelectProgressBar : MonoBehaviour {

	public UISprite FillSprite;
	
	public UILabel PercentLabel;

	private float _progress = 0.0f;

	// Use this for initialization
	void Start () {
		RegisterCallback();
	}

	void OnDestroy () {
		UnRegisterCallback();
	}

	public void SetProgress(float progress)
	{
		_progress = progress;
		
		// The 0.01 floor keeps a sliver of fill visible at zero, but the label below uses the
		// unclamped value, so 1.5 shows 150%.
		float clampedProgress = Mathf.Clamp(_progress, 0.01f, 1.0f);
		FillSprite.transform.localScale = new Vector3(clampedProgress, 1.0f, 1.0f);
		
		int progressPercent = Mathf.FloorToInt(_progress * 100.0f);
		PercentLabel.text = string.Format("{0}%", progressPercent);
		
		float fillWidth = FillSprite.transform.localScale.x * FillSprite.width;
		// Puts the label 6 units inside the fill edge, but at least 72 from the sprite's origin; a
		// 400-wide sprite at 0.5 gives 194.
		float movLabelX = FillSprite.transform.localPosition.x + Mathf.Max(fillWidth - 6.0f, 72.0f);
		PercentLabel.transform.localPosition = new Vector3(movLabelX, -5, 0);
	}
	
	private void RegisterCallback()
	{
	}

	private void UnRegisterCallback()
	{
	}
}
