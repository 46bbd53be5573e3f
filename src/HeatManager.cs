/*
 * Tracks a weapon's heat as a bar count where more bars means cooler. Firing removes bars, and
 * Update adds one back each time a timed interval passes, choosing one of two intervals by whether
 * the count is above the cooldown limit. The gun counts as overheated when the count is at or
 * below the heat limit, and every change is reported to a single callback. InitializeHeatManager
 * must run before Reset, because Reset fills the count to the configured bar total.
 */
using System;
using UnityEngine;

public class HeatManager : MonoBehaviour
{
	public Action<bool> onHeatChanged;
	
	
	private int heatLimit;
	private int cooldownLimit;
	private int currentHeat;
	private int totalHeatBars;
	private bool overheating;
	private bool paused;
	
	private float cooldownIntervalOver;
	private float cooldownIntervalNormal;
	private float cooldownTrigger;
	
	public int CurrentHeat {
		get { return currentHeat; }
	}
	
	public bool OverHeating {
		get { return overheating; }
	}
	
	#region Unity Messages
	
	
	
	private void Update() {
		
		if (paused) {
			return;
		}
		
		// At full bars nothing cools and cooldownTrigger stops accumulating, unless the gun is still
		// marked overheated, as HeatUp's refill leaves it; the next cooldown step clears that.
		if (currentHeat >= totalHeatBars && !overheating) {
			return;
		}
		// With cooldownLimit 5, a count of 6 uses the over interval and a count of 5 or less uses
		// the normal one.
		if(cooldownTrigger >= (currentHeat > cooldownLimit ? cooldownIntervalOver : cooldownIntervalNormal)) {
			
			CoolDown();
			
			cooldownTrigger = 0.0f;
		}
		
		cooldownTrigger += Time.deltaTime; 
		
	}
	
	#endregion
	
	/// <summary>
	/// Pause the heat manager functioning.
	/// </summary>
	public void Pause() {
		paused = true;
	}
	
	/// <summary>
	/// Resume the heat manager functioning.
	/// </summary>
	public void Resume() {
		paused = false;
	}
	
	public void InitializeHeatManager(int heatThreshold, int cooldownThreshold, int heatBarCount, float cdOver, float cdNormal, Action<bool> heatChangedHandler) {
		heatLimit = heatThreshold;
		cooldownLimit = cooldownThreshold;
		totalHeatBars = heatBarCount;
		cooldownIntervalOver = cdOver;
		cooldownIntervalNormal = cdNormal;
		
		onHeatChanged = heatChangedHandler;
	}
	
	public void Reset() {
		Resume();
		currentHeat = totalHeatBars;
		// Refills to the bar total, unpauses, and reports no overheat to the callback.
		SignalHeatChanged(false);
	}
	
	public void Dispose() {
		// Drops the callback, so later changes notify nobody.
		onHeatChanged = null;
	}
	
	public void SetHeatLimit(int overheatLimit) {
		heatLimit = overheatLimit;
	}
	
	public void HeatUp(int amount)
	{
       
		// Heat is only removed while more than 4 bars remain; at 4 or fewer, HeatUp changes
		// nothing.
		if(currentHeat > 4) {
			// Clamp keeps the result within 0 to totalHeatBars: 10 bars minus 4 gives 6, and 5
			// bars minus 4 gives 1.
			currentHeat = Mathf.Clamp(currentHeat - amount, 0, totalHeatBars);
			overheating	= DetectOverheat ();
			SignalHeatChanged(overheating);
			cooldownTrigger = 0.0f;
			
			// A shot that leaves 3 or fewer bars without crossing the heat limit refills to the
			// total and sets the overheated flag while signalling false; the next cooldown step
			// recomputes the flag.
			if(!overheating && currentHeat <= 3) {
				currentHeat = totalHeatBars;
				overheating = true;
				SignalHeatChanged(false);
			}
			else {
				SignalHeatChanged(overheating);
			}
		}
	}
	
	public void CoolDown(int amount = 1) {
		currentHeat = Mathf.Clamp(currentHeat + amount, 0, totalHeatBars);
		cooldownTrigger = 0.0f;
		overheating = DetectOverheat();
		SignalHeatChanged(overheating);
		// Once overheated and back to 9 or more bars, the flag clears whatever the heat limit is.
		if(overheating && currentHeat >= 9) {
			
			overheating = false;
			SignalHeatChanged(false);
		}
		else {
			SignalHeatChanged(overheating);
		}
	}
	
	private void SignalHeatChanged(bool hasOverheat = false) {
        if (onHeatChanged != null)
            onHeatChanged(hasOverheat);
	}
	
	private bool DetectOverheat() {
		// True at or below the limit, so with a heat limit of 2, counts of 2, 1 and 0 are
		// overheated.
		return currentHeat <= heatLimit;
	}
	
}
