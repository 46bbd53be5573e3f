/*
 * Jitters the object around the local position cached in Start, each axis bouncing with its own
 * speed and distance.
 */
using UnityEngine;

public class AnimationModifierRumble : AnimationModifierBase, IAminationModifier {

	private Vector3 cachedPosition;

	public float xBounceSpeed = 25;
	public float yBounceSpeed = 50;
	public float xBounceDistance = 1.2f;
	public float yBounceDistance = 2;

	void Start () {
		SetUniqueModifierValues();
	}
	
	protected override void OnStartModifier () {

	}
	
	protected override void OnStopModifier () {

	}

	public override void UpdateAnimation () {
		// PingPong keeps each offset between 0 and its distance, so x moves 0 to 1.2 and y 0 to 2
		// above the cached point, driven by absolute time.
		transform.localPosition = new Vector3(	cachedPosition.x + Mathf.PingPong (Time.time * xBounceSpeed, xBounceDistance),
										 		cachedPosition.y + Mathf.PingPong (Time.time * yBounceSpeed, yBounceDistance),
										 		cachedPosition.z);
	}

	private void SetUniqueModifierValues()
	{
		cachedPosition = transform.localPosition;
		
		// A spread of 1/15 turns 25 into a value from about 23.3 to 26.7.
		xBounceSpeed = Random.Range(xBounceSpeed - (xBounceSpeed / 15), xBounceSpeed + (xBounceSpeed / 15));
		yBounceSpeed = Random.Range(yBounceSpeed - (yBounceSpeed / 15), yBounceSpeed + (yBounceSpeed / 15));
	}
}
