/*
 * Shows remaining life as a row of sprites. Entries below the life count are shown at full alpha,
 * and any still-active entry above it blinks three times. Blinking stacks TweenAlpha components on
 * the sprite. The last fade-in's finished event calls RemoveAllFades, which hides every active
 * sprite still carrying tweens and destroys those tweens.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
	[SerializeField] private UISprite[] healthBars;

	public void UpdateLife(int life)
	{
		// Life may equal the array length, which turns every bar on; values outside 0..Length are
		// ignored.
		if (life < 0 || life > healthBars.Length)
		{
			return;
		}

		for (int i = 0; i < healthBars.Length; ++i)
		{
			if (i < life)
			{
				healthBars[i].gameObject.SetActive(true);
				healthBars[i].alpha = 1.0F;
			}
			else if (healthBars[i].gameObject.activeSelf)
			{
				BlinkEffect(healthBars[i]);
			}
		}
	}

	private void BlinkEffect(UISprite target)
	{
		for (int i = 0; i < 3; ++i)
		{
			TweenAlpha fromCenter = CreateAlphaTween(target, 1.0F, 0.0F);
			// With 0.225 s tweens, fade-outs start at 0, 0.225 and 0.45 s and fade-ins at 0.225,
			// 0.45 and 0.675 s, so the last one ends at 0.9 s.
			fromCenter.delay = i * fromCenter.duration;

			TweenAlpha toColor = CreateAlphaTween(target, 0.0F, 1.0F);
			toColor.delay = (i + 1) * toColor.duration;

			if (i == 2)
			{
				EventDelegate del = new EventDelegate(this, "RemoveAllFades");
				toColor.onFinished.Add(del);
			}

			fromCenter.PlayForward();
			toColor.PlayForward();
		}
	}

	private TweenAlpha CreateAlphaTween(UISprite target, float from, float to)
	{
		TweenAlpha alpha = target.gameObject.AddComponent<TweenAlpha>();
		alpha.from = from;
		alpha.to = to;
		alpha.duration = 0.225F;
		alpha.method = UITweener.Method.EaseIn;
		alpha.ignoreTimeScale = false;

		return alpha;
	}

	private void RemoveAllFades()
	{
		foreach (UISprite spr in healthBars)
		{
			if (!spr.gameObject.activeSelf)
			{
				continue;
			}

			TweenAlpha[] alphas = spr.gameObject.GetComponents<TweenAlpha>();
			if (alphas.Length > 0)
			{
				spr.gameObject.SetActive(false);
				for (int i = 0; i < alphas.Length; ++i)
				{
					Destroy(alphas[i]);
				}
			}
		}
	}
}
