/*
 * Moves a pooled bullet toward a target frame by frame and raises Complete with itself on arrival;
 * IsActive marks it busy between Activate and Deactivate.
 */
using System;
using System.Collections;
using UnityEngine;

public class SpyclopsBullet : MonoBehaviour
{
	// Event Handler
	public event Action<SpyclopsBullet> Complete;

	// Fields
	private const float _speed = 2.5f;
	public bool IsActive = false;

	// Method
	protected void Awake()
	{
		gameObject.SetActive(false);
	}

	public void Activate(Transform target)
	{
		IsActive = true;
		gameObject.SetActive(true);

		StartCoroutine(Coroutine_Activate(target));
	}

	public void Deactivate()
	{
		IsActive = false;
		gameObject.SetActive(false);
	}

	// Methods - Coroutines
	private IEnumerator Coroutine_Activate(Transform target)
	{
		float startTime = Time.time;
		float distance = Vector3.Distance(transform.position, target.position);

		while (true)
		{
			float distCovered = (Time.time - startTime) * _speed;
			// Lerp clamps this fraction at 1, so once elapsed time times speed reaches the
			// starting distance the bullet lands on the target and the loop ends.
			float fracDistance = distCovered / distance;

			transform.position = Vector3.Lerp(transform.position, target.position, fracDistance);

			if (transform.position == target.position)
			{
				break;
			}

			yield return null;
		}

		Complete(this);
	}
}
