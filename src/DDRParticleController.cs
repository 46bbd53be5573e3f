/*
 * Controls an inspector-assigned array of particle systems by index, plus one red bubble effect
 * created from a prefab and a serialized virus material. The two episodes' index constants both
 * start at 0, so each scene reuses the same slots. PlayParticle restarts a system from an empty
 * state. PauseParticles and ResumeParticles act on the bubble and every array entry, touching only
 * systems that are currently playing or paused respectively. InstantiateRedParticle rebuilds the
 * bubble under its parent at a fixed local position.
 */
using UnityEngine;

public class DDRParticleController : MonoBehaviour
{
	public const int EP4_GREEN_GLOW = 0;
	public const int EP4_WIN_GLOW = 1;

	public const int EP6_VIRUS_GREEN = 0;
	public const int EP6_VIRUS_RED = 1;

	[SerializeField] private ParticleSystem[] gameParticles;

	[SerializeField] private GameObject redBubblePrefab;
	[SerializeField] private GameObject redBubbleParent;
	[SerializeField] private Vector3 redBubbleLocation;
	[SerializeField] private Material virusMaterial;
	private GameObject redBubbleInstance;

	public void ResetParticles()
	{
		// Touches only the first two entries, so the array must hold at least two.
		for (int i = 0; i < 2; ++i)
		{
			ParticleSystem ps = gameParticles[i];
			ps.Stop();
			ps.Clear(true);
		}
	}

	public void SetLooping(int index, bool loop)
	{
		if (index < 0 || index >= gameParticles.Length)
		{
			return;
		}

		gameParticles[index].loop = loop;
	}

	public void PlayParticle(int index)
	{
		if (index < 0 || index >= gameParticles.Length)
		{
			return;
		}

		gameParticles[index].gameObject.SetActive(true);
		gameParticles[index].Stop();
		// Stop plus Clear(true), which includes child systems, removes leftover particles so each
		// play starts empty.
		gameParticles[index].Clear(true);
		gameParticles[index].enableEmission = true;
		gameParticles[index].Play(true);
	}

	public void PauseParticles()
	{
		if (redBubbleInstance != null)
		{
			ParticleSystem ps = redBubbleInstance.GetComponent<ParticleSystem>();

			if (ps.isPlaying)
			{
				ps.Pause();
			}
		}

		foreach (ParticleSystem ps in gameParticles)
		{
			if (ps.isPlaying)
			{
				ps.Pause();
			}
		}
	}

	public void ResumeParticles()
	{
		if (redBubbleInstance != null)
		{
			ParticleSystem ps = redBubbleInstance.GetComponent<ParticleSystem>();

			if (ps.isPaused)
			{
				ps.Play(true);
			}
		}

		foreach (ParticleSystem ps in gameParticles)
		{
			if (ps.isPaused)
			{
				ps.Play(true);
			}
		}
	}

	public void InstantiateRedParticle(bool looping)
	{
		// Destroys any earlier bubble first so it is not left in the scene once the field is
		// reassigned.
		RemoveRedParticle();
		redBubbleInstance = Instantiate(redBubblePrefab) as GameObject;
		ParticleSystem ps = redBubbleInstance.GetComponent<ParticleSystem>();
		ps.loop = looping;
		redBubbleInstance.transform.parent = redBubbleParent.transform;
		redBubbleInstance.transform.localPosition = redBubbleLocation;
	}

	public void RemoveRedParticle()
	{
		if (redBubbleInstance != null)
		{
			Destroy(redBubbleInstance);
		}
	}

	public void ResetVirusMaterial()
	{
		if (virusMaterial == null)
		{
			return;
		}

		// Dark green with the green channel at 0.25, replacing the red set by RedVirusMaterial.
		virusMaterial.color = new Color(0.0F, 0.25F, 0.0F);
	}

	public void RedVirusMaterial()
	{
		if (virusMaterial == null)
		{
			return;
		}

		virusMaterial.color = Color.red;
	}
}
