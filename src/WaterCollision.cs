/*
 * Plays splash particles and a splash sound when the assigned waterCollider enters this trigger.
 * Any other collider is ignored.
 */
using UnityEngine;

public class WaterCollision : MonoBehaviour 
{
	// Reference for the splash particles
	public ParticleSystem splashParticles;
	public Collider waterCollider;
	
	public string sfxPath;

	private void OnTriggerEnter(Collider collider)
	{	
		if (collider == waterCollider) 
		{
			splashParticles.Play();
			ElletecAudioController.CreateSound("Splash", "SFX", sfxPath, null, null, false, 1f, true, null);
		}
	}
}
