/*
 * Lights a rating star at full alpha or dims it to 0.25.
 */
using UnityEngine;

public class ProfileScreenStar : MonoBehaviour
{
	public UISprite sprite;

	public void TurnOn()
	{
		sprite.alpha = 1;
	}

	public void TurnOff()
	{
		sprite.alpha = .25f;
	}
}
