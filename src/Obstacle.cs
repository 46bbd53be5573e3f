/*
 * An obstacle placed in a lane. When a Player-tagged collider enters its trigger, it spawns a
 * splash particle effect, plays an optional hit sound and destroys itself. It also destroys itself
 * once the player camera is more than 10 units past it in z.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    public string particleSystemPath = "General/Prefabs/VehicleEngine/Episode1/ObstaclesSplash";
    public SoundID_Path hitSound;
    VECharacterController.Lanes lane;

    public VECharacterController.Lanes Lane
    {
        get
        {
            return lane;
        }
        set
        {
            lane = value;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            ParticleSystemInitializer.CreatePartcileSystemAt(particleSystemPath, transform);

            //play sound
            if (hitSound.soundID.Length > 0)
            {
                ElletecAudioController.CreateSound(hitSound.soundID, "SFX", hitSound.GetSoundName(),null, null, false, 1.0f, true, null);
            }

            Destroy(gameObject);
        }
    }
	
	protected virtual void Update () 
	{
	
		if(CameraRumble.playerCamera != null)
		{
			if(CameraRumble.playerCamera.transform.position.z - transform.position.z > 10)
				Destroy(gameObject);
		}
	}

    void OnDestroy()
    {
        hitSound = null;
    }

}
