/*
 * Fires bullets from a fixed pool at this object's position toward random targets with a long or
 * short sound; Awake hooks every bullet's Complete so arrived bullets deactivate and become
 * reusable.
 */
using UnityEngine;

public class SpyclopsShotController : MonoBehaviour
{
	// Fields
	public SpyclopsBullet[] Bullets;
	public Transform[] Targets;

	public SoundID_Path FireSound;
	public SoundID_Path FireSoudShort;

	// Methods
	protected void Awake()
	{
		foreach (var bullet in Bullets)
		{
			bullet.Complete += Bullets_Complete;
		}
		gameObject.SetActive(false);
	}

	public void Fire()
	{
		foreach (var bullet in Bullets)
		{
			// Only the first idle bullet fires; if none is idle, nothing fires or sounds.
			if (!bullet.IsActive)
			{
				bullet.transform.position = transform.position;
				bullet.Activate(GetTarget());

				ElletecAudioController.CreateSound(FireSound.soundID, "SFX", FireSound.soundPath);
				break;
			}
		}
	}

	public void FireShort()
	{
		foreach (var bullet in Bullets)
		{
			if (!bullet.IsActive)
			{
				bullet.transform.position = transform.position;
				bullet.Activate(GetTarget());

				ElletecAudioController.CreateSound(FireSoudShort.soundID, "SFX", FireSoudShort.soundPath);
				break;
			}
		}
	}

	// Methods - Callbacks
	private void Bullets_Complete(SpyclopsBullet bullet)
	{
		bullet.Deactivate();
	}

	// Methods - Getters
	private Transform GetTarget()
	{
		// The integer overload excludes the upper bound, so three targets yield index 0, 1 or 2.
		int random = Random.Range(0, Targets.Length);
		return Targets[random];
	}
}
