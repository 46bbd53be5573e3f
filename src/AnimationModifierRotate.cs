/*
 * Spins the object about z at a speed randomized once in Start, advancing each time the base loop
 * calls UpdateAnimation.
 */
using UnityEngine;

public class AnimationModifierRotate : AnimationModifierBase, IAminationModifier {

	public float rotateSpeed = 3.5f;
	private float angle;
	public RotateDirection direction;

	public enum RotateDirection
	{
		Clockwise,
		CounterClockwise
	}

	void Start () {
		SetUniqueModifierValues();
	}

	protected override void OnStartModifier () {

	}
	
	protected override void OnStopModifier () {

	}

	public override void UpdateAnimation () {
		if(direction == RotateDirection.Clockwise)
		{
			// Elapsed time is the current frame's deltaTime, not frameInterval.
			angle += Time.deltaTime * rotateSpeed;
			if(angle > 360)
			{
				// An angle of 361 becomes -1 and keeps increasing from there.
				angle = 360 - angle;
			}
			transform.eulerAngles = new Vector3(0,0,-angle);
		}else if(direction == RotateDirection.CounterClockwise)
		{
			angle += Time.deltaTime * rotateSpeed;
			if(angle < 0)
			{
				angle = 0 + angle;
			}
			transform.eulerAngles = new Vector3(0,0,angle);

		}
	}

	private void SetUniqueModifierValues()
	{
		 // The default 3.5 becomes a value from 3.25 to 3.75, so copies drift apart.
		 rotateSpeed = Random.Range(rotateSpeed - 0.25f, rotateSpeed + 0.25f);
	}
}
