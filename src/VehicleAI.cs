/*
 * Drives the vehicle's random behaviour. While enabled, each frame either waits out a wall pummel
 * or rolls a timed chance to change direction, and each waypoint reached rolls a chance to stop
 * and pummel. Difficulty levels index an inspector array whose settings push move speeds into the
 * vehicle. Vehicle.Ref and its path must exist by Awake, and Initialize must run before Update
 * reads currentDifficulty.
 */
using System;
using UnityEngine;

public class VehicleAI : MonoBehaviour 
{
	[SerializeField] private DifficultySetting[]	difficultySettings;		// settings per difficulty level
	[SerializeField] private float					waitTimeWhenPummeling;	// how long the vehicle stays at a wall while pummelling it
	
	private bool							aiEnabled;
	private bool							pummellingWall;
	private int								difficultyLevel;
	private float							waitTimeTrigger;
	private float							directionChangeTrigger;
	private DifficultySetting				currentDifficulty;
	
	#region Unity Messages
	
	private void Awake() {
		// Subscribes in Awake, so Vehicle.Ref must already be set by the vehicle's own Awake.
		Vehicle.Ref.Path.onReachedWaypoint += HandleonReachedWaypoint;
	}
	
	private void Start() {
		// Overrides the inspector value with the configured punch duration.
		waitTimeWhenPummeling = ShooterGameConstants.Instance.GetDataAsFloat(ShooterStringConstants.KeyPunchDuration);
	}
	
	private void OnDestroy() {
		Vehicle.Ref.Path.onReachedWaypoint -= HandleonReachedWaypoint;
	}
	
	private void Update() {
		
		if (!aiEnabled) {
			return;
		}
		
		if (pummellingWall) {
			WaitForPummellingToFinish();
		}
		else {
			RunChanceToChangeDirection();
		}
	}
	
	#endregion
	
	#region Event Handlers
	
	private void HandleonReachedWaypoint() {
		RunChanceToPummelWall();
	}
	
	#endregion
	
	/// <summary>
	/// Resets the AI back to the lowest difficulty and disables it.
	/// </summary>
	public void Initialize() {
		aiEnabled = false;
		pummellingWall = false;
		difficultyLevel = 0;
		waitTimeTrigger = 0.0f;
		directionChangeTrigger = 0.0f;
		
		currentDifficulty = difficultySettings[difficultyLevel];
		ImplementDifficulty(currentDifficulty);
	}
	
	/// <summary>
	/// Moves the AI up one difficulty level.
	/// </summary>
	public void IncreaseDifficulty() {
		// Clamp keeps the level inside the array; with 3 settings, raising from level 2 stays at 2
		// and reapplies the same speeds.
		difficultyLevel = Mathf.Clamp(difficultyLevel + 1, 0, difficultySettings.Length - 1);
		currentDifficulty = difficultySettings[difficultyLevel];
		ImplementDifficulty(currentDifficulty);
	}
	
	/// <summary>
	/// Moves the AI down one difficulty level.
	/// </summary>
	public void DecreaseDifficulty() {
		difficultyLevel = Mathf.Clamp(difficultyLevel - 1, 0, difficultySettings.Length - 1);
		currentDifficulty = difficultySettings[difficultyLevel];
		ImplementDifficulty(currentDifficulty);
	}
	
	/// <summary>
	/// Cancels any pending wall pummelling.
	/// </summary>
	public void ForceDisablePummelling() {
		// Only clears the flag; the wait timer restarts when the next pummel begins.
		pummellingWall = false;
	}
	
	public void Activate() {
		aiEnabled = true;
	}
	
	public void Deactivate() {
		aiEnabled = false;
	}
	
	private void ImplementDifficulty(DifficultySetting df) {
		// Stores both speeds for later mode switches, then applies the normal speed to the path
		// now.
		Vehicle.Ref.RegisterMoveSpeeds(df.moveSpeed, df.crazyMoveSpeed);
		Vehicle.Ref.SetNormalMoveSpeed(df.moveSpeed);
	}
	
	private void WaitForPummellingToFinish() {
		waitTimeTrigger += Time.deltaTime;
		
		// Keeps waiting until the accumulated time reaches the pummel duration, then turns the
		// vehicle away and lets it move again.
		if (waitTimeTrigger < waitTimeWhenPummeling) {
			return;
		}
		
		Vehicle.Ref.ChangeDirection();
		Vehicle.Ref.SetMovementEnabled(true);
		pummellingWall = false;
	}
	
	private void RunChanceToChangeDirection() {
		directionChangeTrigger += Time.deltaTime;
		
		if (directionChangeTrigger >= currentDifficulty.directionChangeInterval) {
			directionChangeTrigger = 0.0f;
			
			// Integer Range(0, 100) yields 0 to 99, so the check passes chance + 1 times in 100: a
			// chance of 30 passes on 31 outcomes, and a chance of 0 still passes on a roll of 0.
			if (UnityEngine.Random.Range(0, 100) <= currentDifficulty.directionChangeChance) {
				Vehicle.Ref.ChangeDirection();
			}
		}
	}
	
	private void RunChanceToPummelWall() {
		// a crazy vehicle always pummels the wall
		if (UnityEngine.Random.Range(0, 100) <= (Vehicle.Ref.IsCrazy() ? 100.0f : currentDifficulty.pummelWallChance)) {
			pummellingWall = true;
			// Both timers restart, so the wait counts from now and a direction roll can't fire
			// right after the pummel.
			waitTimeTrigger = 0.0f;
			directionChangeTrigger = 0.0f;
			
			// Movement stops here; WaitForPummellingToFinish re-enables it once the wait is over.
			Vehicle.Ref.SetMovementEnabled(false);
			RunRubbleAnimationHelper();
		}
	}
	
	private void RunRubbleAnimationHelper() {
	}
	
	[Serializable]
	public class DifficultySetting {
		/// <summary>
		/// Seconds between direction-change rolls.
		/// </summary>
		public float directionChangeInterval;
		/// <summary>
		/// Percent chances, compared against integer rolls from 0 to 99.
		/// </summary>
		public float directionChangeChance;
		public float pummelWallChance;
		public float moveSpeed;
		public float crazyMoveSpeed;
	}
}
