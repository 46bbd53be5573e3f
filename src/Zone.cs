/*
 * Trigger area that reacts only to colliders with a Ball component. On entry it spawns an optional
 * effect at the ball, raises Entered for subscribers such as DeflectorMinigame, and plays a sound
 * whose ID is suffixed by a counter shared across all zones; Exited fires on leaving. The effect
 * is created before Entered is raised, so it uses the ball's position even if a subscriber
 * destroys the ball.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Collider2D))]
public class Zone : MonoBehaviour
{
	
	public GameObject EffectPrefab;
	public float EffectLocalX;
	private static int counter = 0;
	
	public UITexture Background;
	
	public SoundID_Path soundsPath;
	
	public event Action<Ball> Entered;
	public event Action<Ball> Exited;

	protected void OnTriggerEnter2D(Collider2D other)
	{
		Ball ball = other.GetComponent<Ball>();
		if (ball != null)
		{
			if (EffectPrefab != null)
				CreateEffect(ball.transform.position);

			if (Entered != null)
				Entered(ball);
			if (!string.IsNullOrEmpty(soundsPath.soundID))
			{
				ElletecAudioController.CreateSound(soundsPath.soundID+counter++, 
					"SFX", 
					soundsPath.GetSoundName(DeflectorMinigame.SoundsPath));
			}
		}
	}
	
	protected void OnTriggerExit2D(Collider2D other)
	{
		Ball ball = other.GetComponent<Ball>();
		if (ball != null)
		{
			if (Exited != null)
				Exited(ball);	
		}
	}
	
	
	private void CreateEffect(Vector3 pos)
	{
		GameObject fx = GameObject.Instantiate(EffectPrefab) as GameObject;
		fx.transform.parent = transform;
		fx.transform.position = pos;
		
		// World placement first, then the local x is replaced: a ball at local (1.2, -3) gives an
		// effect at local (EffectLocalX, -3).
		pos = fx.transform.localPosition;
		pos.x = EffectLocalX;
		
		fx.transform.localPosition = pos;
		
		fx.GetComponent<AutoDestroyParticles>().BeginSelfDesturct();
		fx.GetComponent<SetRenderQueue>().m_target = Background;
	}
}
