/*
 * Shows whether an episode-select button is active: a disabled button has a white number, an
 * enabled one a blue number.
 */
using UnityEngine;

public class ProfileScreenEpisodeButton : MonoBehaviour 
{
	public int epID;
	public UILabel number;

	private Color colorBlue = new Color(0, 0.9294118f, 0.9215686f);
	private Color colorWhite = new Color(1, 1, 1);

	public void Disable()
	{
		GetComponent<UIImageButton>().isEnabled = false;
		number.color = colorWhite;
	}

	public void Enable()
	{
		GetComponent<UIImageButton>().isEnabled = true;
		number.color = colorBlue;
	}
}
