/*
 * Plays a spawn sound when a ball starts and a hit sound when it collides with a Player-tagged
 * collider, and destroys the ball once it falls below local y -500.
 */
using UnityEngine;


[RequireComponent(typeof(UISprite))]
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(Collider2D))]
public class Ball : MonoBehaviour
{
    public SoundID_Path spawnSound;
    public SoundID_Path playerHitSound;

    /// <summary>
    /// Shared by every ball and added to the end of each sound ID, so every sound created gets a
    /// distinct ID.
    /// </summary>
    private static int _counter;

    protected void Start()
    {
        ElletecAudioController.CreateSound(spawnSound.soundID + _counter++, "SFX",
            spawnSound.GetSoundName(DeflectorMinigame.SoundsPath));
    }


	protected void OnCollisionEnter2D(Collision2D coll)
	{
	    if (coll.collider.tag == "Player")
	    {
            ElletecAudioController.CreateSound(playerHitSound.soundID + _counter++, "SFX",
                playerHitSound.GetSoundName(DeflectorMinigame.SoundsPath));
	    }
	}

    public void SetPaused(bool paused)
    {
        rigidbody2D.simulated = !paused;
    }

    protected void Update()
    {
        if (transform.localPosition.y < -500)
        {
            Destroy(gameObject);
        }
    }
}
