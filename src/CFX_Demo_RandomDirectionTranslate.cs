/*
 * Moves the object each frame along a direction fixed at start, times speed, optionally adding
 * gravity as a direct translation.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{
	public bool gravity;
	
	public float speed = 30;
	public Vector3 baseDir = Vector3.zero;
	public Vector3 axis = Vector3.forward;
	Vector3 dir;

	void Start()
	{
		// Each random component is non-negative, so this is a normalized vector in the positive
		// octant; axis then scales or zeroes components, and baseDir is added without
		// renormalising.
		dir = new Vector3(Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f)).normalized;
		dir.Scale(axis);
		dir += baseDir;
	}

	void Update()
	{
		transform.Translate(dir * speed * Time.deltaTime);
		if (gravity) transform.Translate(Physics.gravity * Time.deltaTime);
	}
}
