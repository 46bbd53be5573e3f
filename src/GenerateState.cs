using UnityEngine;
using System;

/// <summary>
/// Manages the generation of instructions.
/// </summary>
public class GenerateState : AbstractStateMachine.AbstractStates
{
	/// <summary>
	/// A small delay between the ending of an Animatestate
	/// and the generation of the new Instructions
	/// </summary>
	[SerializeField]
	private float delay;

	/// <summary>
	/// The delay timer.
	/// </summary>
	private float delayTimer;

	protected GameController controller;
	/// <summary>
	/// This method is called at the start of the state. It also advances
	/// the instructions queue.
	/// </summary>
	/// <param name="oldState">Old state.</param>
	/// <param name="newState">New state.</param>
	override public void StartState (Enum oldState, Enum newState) 
	{
		base.StartState(oldState, newState);

		// After an unpause the queue must not advance again and the timer keeps its count.
		if( oldState.Equals(DDRStateMachine.GameStates.Unpause) ) {
			return;
		}
		this.delayTimer = 0f;
		controller = StateMachine.GetSharedObject<GameController>("Game Controller");
		// Each entry into this state shifts both queues by one and shows the new tail pair.
		controller.UI.UpdateInstruction(controller.Player.AdvanceQueue());		
	}

	/// <summary>
	/// Waits for a small delay before changing states
	/// </summary>
	/// <param name="state">State.</param>
	public override void UpdateState (System.Enum state) 
	{
		// The delay does not accumulate while paused, so Time.deltaTime is skipped entirely.
		if (controller.IsPaused) {
			return;
		}
		base.UpdateState (state);

		this.delayTimer += Time.deltaTime;

		// Change state to new one once delay time has elapsed
		if ( this.delayTimer >= this.delay ) {
			StateMachine.ChangeState(DDRStateMachine.GameStates.InputState);
		} 
	}
}
