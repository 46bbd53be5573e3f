/*
 * Plays its sound when a Ball hits the wall, suffixing the ID with a counter shared by all walls
 * so each impact gets a new ID.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
	public SoundID_Path sound;
	protected void OnCollisionEnter2D(Collision2D other)
	{
		Ball ball = other.collider.GetComponent<Ball>();
		if (ball != null && !string.IsNullOrEmpty(sound.soundID))
		{
			ElletecAudioController.CreateSound(sound.soundID+counter++, 
				"SFX", 
				sound.GetSoundName(DeflectorMinigame.SoundsPath));
		}
	}
	
	private static int counter = 0;
}
