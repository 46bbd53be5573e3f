using System;
using UnityEngine;

/// <summary>
/// State machine for one target. States get their target from the shared object registered here.
/// </summary>
public class WeakSpotFSM : AbstractStateMachine 
{
	public enum SpotStates {Initialize, Invulnerable, Vulnerable, Hit, Destroyed}
	
	public override Type GetStateType() 
	{
		return typeof(SpotStates);
	}
	
	/// <summary>
	/// Registers the ref of the weakspot to this fsm. This is needed for the states to be able to
	/// use the specified target...
	/// </summary>
	/// <param name="spot">Spot.</param>
	public void RegisterWeakSpot(WeakSpot spot) 
	{
		// Call this before entering any state. Each state asserts that the "WeakSpotRef" object
		// exists.
		AddSharedObject("WeakSpotRef", spot);
	}
}

/// <summary>
/// Initializes the weak spot
/// </summary>
public class WeakSpotInitState : AbstractStateMachine.AbstractStates 
{
	/// <summary>
	/// Resolved lazily on the first StartState and then reused.
	/// </summary>
	private WeakSpot weakspot;

	public override void StartState (Enum oldState, Enum newState) 
	{
		ResolveWeakSpotReference();
		
		// make target invulnerable for a given time...
		weakspot.ResetInvulnerabilityState();

	}
	
	private void ResolveWeakSpotReference() 
	{
		if (weakspot == null) 
		{
			// The key must match the one used in WeakSpotFSM.RegisterWeakSpot.
			weakspot = StateMachine.GetSharedObject<WeakSpot>("WeakSpotRef");
			Assertion.AssertNotNull(weakspot, "WeakSpotInitState.ResolveWeakSpotReference|weakspot");
		}
	}
}


/// <summary>
/// Triggers the events when the target is hit but not destroyed yet
/// </summary>
public class WeakSpotHitState : AbstractStateMachine.AbstractStates
{
	private WeakSpot weakspot;
	
	public override void StartState(Enum oldState, Enum newState)
	{
		ResolveWeakSpotReference();	
	}

	private void ResolveWeakSpotReference() 
	{
		if (weakspot == null) 
		{
			// The key must match the one used in WeakSpotFSM.RegisterWeakSpot.
			weakspot = StateMachine.GetSharedObject<WeakSpot>("WeakSpotRef");
			Assertion.AssertNotNull(weakspot, "WeakSpotHitState.ResolveWeakSpotReference|weakspot");
		}
	}
}
