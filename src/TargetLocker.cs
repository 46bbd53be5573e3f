/*
 * Serves as the base component for launchers. It holds a spawn point and an ammo prefab, plus
 * distance helpers for the current target. The static targetsForPlayer list is shared by every
 * instance, and the ammo scripts add and remove themselves from it while they are in flight. Fire,
 * GetTarget, GetFiringQuad and FireAmmo are virtual hooks with empty bodies here, so subclasses
 * supply the behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetLocker : MonoBehaviour  {
	/// <summary>
	/// Because the list is static, it lives as long as the script domain, not as long as any one
	/// launcher or scene.
	/// </summary>
	public static List<ShootingTarget> targetsForPlayer = new List<ShootingTarget>();
	
	public GameObject objectToInstantiateAmmoAt;
	public GameObject Ammo;
	
	/// <summary>
	/// GetTargetDistance and GetHorizontalDiff dereference this field, so it must be set before
	/// either is called.
	/// </summary>
	protected ShootingTarget targetObject = null;
	protected float targetDistance = 0.0f;
	//+-----------------------------------------------------------------
	// Methods
	//------------------------------------------------------------------
	#region Methods
	
	//--------------------------------------------------------------------
	// BE METHODS
	//--------------------------------------------------------------------
	#region BE METHODS
	#endregion
	//--------------------------------------------------------------------
	// HELPER METHODS
	//--------------------------------------------------------------------
	#region HELPER METHODS
	//----------------------------------------------------
	// Fire
	//----------------------------------------------------
	public virtual void Fire(VECharacterController.Lanes targetLane) {			
	}

	//-------------------------------------------------------
	// GetTarget
	//-------------------------------------------------------
	protected virtual GameObject GetTarget(VECharacterController.Lanes targetLane) {
		return null;
	}

	//-------------------------------------------------------
	// GetTargetDistance
	//-------------------------------------------------------
	protected float GetTargetDistance() {
		// The temporary object starts at this launcher's position. Reparenting keeps its world
		// position, so its localPosition becomes that point in the target's local space, and the
		// target's scale affects the result.
		GameObject tmpObj = new GameObject();
		tmpObj.transform.parent = transform;
		tmpObj.transform.localPosition = Vector3.zero;
		tmpObj.transform.parent = targetObject.tGameObject.transform;
		float magnitude = Vector3.Magnitude(tmpObj.transform.localPosition);
		// Destroy is deferred, so the temporary object exists until the end of the frame.
		Destroy(tmpObj);
		return magnitude;
	}

	protected float GetTargetDistance(ShootingTarget target) {
		// Measures in world space, unlike the parameterless overload.
		return Vector3.Distance(target.tGameObject.transform.position, transform.position);
	}

	//-------------------------------------------------------
	// GetFiringQuad
	//-------------------------------------------------------
	protected virtual void GetFiringQuad() {
	}

	//-------------------------------------------------------
	// GetHorizontalDiff
	//-------------------------------------------------------
	protected float GetHorizontalDiff() {
		return GetTargetHorizontalDistance(targetObject);
	}

	protected float GetTargetHorizontalDistance(ShootingTarget target) {
		// Only the world x axis counts. For example, a target at x = 3 and a launcher at x = -2
		// give 5.
		return Mathf.Abs(target.tGameObject.transform.position.x-transform.position.x);
	}

	//-------------------------------------------------------
	// FireAmmo
	//-------------------------------------------------------
	protected virtual void FireAmmo() {
	}

	#endregion
	#endregion
}
