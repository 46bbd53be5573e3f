/*
 * Shrinks the width of each listed sprite and label by a scale factor, rounding down, and scales
 * the optional progress bar on x only; e.g. a width of 101 at 0.5 becomes 50.
 */
using UnityEngine;

public class EpisodeSelectShrinkGroup : MonoBehaviour {
	
	public UISprite[] Sprites;
	public UILabel[] Labels;
	public UISprite ProgressBar;

	public void Shrink(float scale) {
        foreach (UISprite sprite in Sprites) {
            sprite.width = Mathf.FloorToInt(sprite.width * scale);
        }

        foreach (UILabel label in Labels) {
            label.width = Mathf.FloorToInt(label.width * scale);
        }

        if (ProgressBar != null) {
            ProgressBar.transform.localScale = new Vector3(scale, 1, 1);
        }
	}
}
