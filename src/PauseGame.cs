/*
 * Stops every listed animator by setting its playback speed to zero.
 */
using UnityEngine;

public class PauseGame : MonoBehaviour {
	[SerializeField] private Animator[] gameAnimators;
	


	private void animationPause()
	{
		int i;
		for(i=0;i<gameAnimators.Length;i++)
		{
			gameAnimators[i].speed=0;
		}
	}
}
