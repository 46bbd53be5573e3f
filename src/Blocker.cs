/*
 * Spins a physics body at a steady rate while unpaused, returns it to its starting angle on Reset,
 * and plays a hit animation and an optional sound when a Ball strikes it.
 */
using UnityEngine;


[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Rigidbody2D))]
public class Blocker : MonoBehaviour
{
    public float RotationSpeed;
    private float _initialRotation;
    private bool _paused;

    public SoundID_Path sound;

    private int _counter;

    protected void Start()
    {
        _initialRotation = rigidbody2D.rotation;
    }

    public void Reset()
    {
        rigidbody2D.rotation = _initialRotation;
    }

    protected void FixedUpdate()
    {
        if (!_paused)
        {
            // Speed is in degrees per second; at 90 with a 0.02 s fixed step, each step turns the
            // body 1.8 degrees.
            rigidbody2D.MoveRotation(rigidbody2D.rotation + RotationSpeed*Time.deltaTime);
        }
    }

	protected void OnCollisionEnter2D(Collision2D other)
	{
		Ball ball = other.collider.GetComponent<Ball>();
	    if (ball != null)
	    {
            GetComponent<Animator>().SetTrigger("DoHit");

            // An empty sound ID plays no sound, though the hit animation still runs.
            if (!string.IsNullOrEmpty(sound.soundID))
            {
                ElletecAudioController.CreateSound(sound.soundID + _counter++, "SFX",
                    sound.GetSoundName(DeflectorMinigame.SoundsPath));   
            }
        }
	}

    public void SetPaused(bool paused)
    {
        _paused = paused;
    }
}
