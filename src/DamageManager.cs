/*
 * Runs a vehicle's weak spots one at a time, in array order, until all are destroyed. Initialize
 * must run before StartManager: it resets progress, maps part types to UI indicators, subscribes
 * to every spot's hit and damage events and hides the destruction effects. A hit on a live part
 * updates the gauge from the active spot's HP and makes the vehicle react. Destroying a part plays
 * its effects, unsubscribes it and advances weakSpotIndex. A coroutine then waits for the vehicle
 * to stop reacting before it enables the next spot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DamageManager : MonoBehaviour {

	[SerializeField]
	WeakSpot[] weakSpots;

	[SerializeField]
	Transform[] destroyedFX;

	/// <summary>
	/// Index of the currently vulnerable spot. It also indexes destroyedFX, so the two arrays are
	/// paired by position.
	/// </summary>
	int weakSpotIndex;

	Dictionary<WeakSpot.PartType, TargetType> spotToTypeMapping;
	List<WeakSpot.PartType> damagedParts;

	WeakSpot activeTarget;

	float spinTimeWaitDuration;

	public bool Totalled{
		// With three weak spots, the index reaches 3 after the third is destroyed, and this
		// becomes true.
		get { return weakSpotIndex >= weakSpots.Length; }
	}

	void Awake(){
		damagedParts = new List<WeakSpot.PartType> ();
		spinTimeWaitDuration = ShooterGameConstants.Instance.GetDataAsFloat (ShooterStringConstants.KeyTankSpinWaitDuration);
	}

	void OnDestroy(){
		// Unsubscribes every handler so that spots still alive no longer call back into this
		// destroyed manager.
		if(weakSpots != null){
			for(int i = 0; i < weakSpots.Length; i++){
				weakSpots [i].onDamaged -= HandleonDamaged;
				weakSpots [i].onHit     -= HandleonHit;
			}
		}
		weakSpots = null;
	}

	public void Initialize(){
		weakSpotIndex = 0;
		damagedParts.Clear ();

		//initialize mapping between
		//a weakspot and the damage indicator.
		spotToTypeMapping = new Dictionary<WeakSpot.PartType, TargetType> ();
		spotToTypeMapping.Add (WeakSpot.PartType.Fist, TargetType.Fist);
		spotToTypeMapping.Add (WeakSpot.PartType.Knob, TargetType.Spinner);
		spotToTypeMapping.Add (WeakSpot.PartType.Tracks, TargetType.Track);


		for(int i = 0; i < weakSpots.Length; i++){
			weakSpots [i].Initialize ();
			weakSpots [i].onDamaged += HandleonDamaged;
			weakSpots [i].onHit     += HandleonHit;

			// Uses the weak spot's index, so destroyedFX needs at least as many entries as
			// weakSpots.
			destroyedFX [i].gameObject.SetActive (false);
		}


		GSM.Instance.UI.SetHitTarget (TargetType.Spinner); 
		// The Spinner indicator is shown, but every spot stays disabled until StartManager.
		DisableAll ();
	}

	public void StartManager(){
		EnableAllExcept (weakSpotIndex);
		// The lookup throws if the spot's Type is not Fist, Knob or Tracks.
		GSM.Instance.UI.SetHitTarget (spotToTypeMapping[weakSpots[weakSpotIndex].Type]); 
	}


	void HandleonHit(WeakSpot weakspot){
		// Ignores hits on a part type that is already destroyed.
		if(damagedParts.Contains(weakspot.Type)){
			return;
		}

		// Reports the active spot's HP; it is the only spot left enabled.
		GSM.Instance.UI.UpdateHitsGauge (activeTarget.CurrentHP);
		Vehicle.Ref.GetAttacked (); 
	}

	void HandleonDamaged(WeakSpot weakspot){
		if(damagedParts.Contains(weakspot.Type)){
			return;
		}

		//weak spot destroyed..
		damagedParts.Add(weakspot.Type);
		Debug.Log ("DamageManager.HandleonDamage| " + weakspot.Type + " was totalled.");

		// Reads the index before it is incremented, so the effects at the destroyed spot's
		// position play.
		destroyedFX [weakSpotIndex].gameObject.SetActive (true);
		ParticleEffects[] temp = destroyedFX [weakSpotIndex].gameObject.GetComponentsInChildren<ParticleEffects> ();
		for (int i = 0; i < temp.Length; i++) {
			temp [i].Play ();
		}

		weakspot.onHit     -= HandleonHit;
		weakspot.onDamaged -= HandleonDamaged;

		// Incremented before the coroutine starts, so the coroutine sees the next spot, or the
		// end.
		weakSpotIndex++;

		//continue to next weakspot..
		StartCoroutine ("DelayonDamageHelper");
	}


	IEnumerator DelayonDamageHelper(){
		if(weakSpotIndex < weakSpots.Length){
			DisableAll ();
			Vehicle.Ref.GoIdle ();

			Vehicle.Ref.GetAttacked (); // force this.
			// Waits a fixed time first, then waits each frame until the vehicle stops being
			// attacked.
			yield return new WaitForSeconds (spinTimeWaitDuration);


			while(Vehicle.Ref.IsAttacked()){
				yield return null;
			}

			EnableAllExcept (weakSpotIndex);
			GSM.Instance.UI.UpdateHitsGauge (activeTarget.HP);
			GSM.Instance.UI.SetHitTarget (spotToTypeMapping[weakSpots[weakSpotIndex].Type]); 
		} else {
			// No spots remain, so the hit indicator is cleared.
			GSM.Instance.UI.SetHitTarget (TargetType.None);
		}
		yield return null;
	}

	/// <summary>
	/// Enables only the spot at the given index, disables all the others and records it as
	/// activeTarget.
	/// </summary>
	void EnableAllExcept(int weakspotIndex){
		for (int i = 0; i < weakSpots.Length; i++) {
			if (i == weakspotIndex) {
				weakSpots [i].enabled = true;
				weakSpots [i].Enable ();
				activeTarget = weakSpots [i];
			} else {
				weakSpots [i].Disable ();
			}
		}
	}

	public void DisableAll(){
		for(int i = 0; i < weakSpots.Length; i++){
			weakSpots [i].Disable ();
		}
	}
}
