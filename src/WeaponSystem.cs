/*
 * Forwards aiming, loading, firing and reset calls to the currently armed weapon, which ArmWeapon
 * can swap; every member assumes a weapon is set.
 */
using UnityEngine;

public class WeaponSystem : MonoBehaviour {
	
	[SerializeField] private Weapon currentWeapon;
	
	public bool IsOverheating {
		get {return currentWeapon.HasOverheat; }
	}
	
	public Weapon ArmedWeapon {
		get { return currentWeapon; }
	}
	
	public void ArmWeapon(Weapon switchToWeapon) {
		currentWeapon = switchToWeapon;
	}
	
	public void Reload(Projectile projectile) {
		currentWeapon.Load(projectile);
	}
	
	/// <summary>
	/// Stores the target and turns the weapon at once, while SetLookAt only stores it until
	/// UpdateLookAt is called.
	/// </summary>
	public void Point(Vector3 targetPosition) {
		currentWeapon.PointTo(targetPosition);
	}
	
	public void SetLookAt(Vector3 targetPosition) {
		currentWeapon.SetTargetPosition(targetPosition);
	}
	
	public void UpdateLookAt() {
		currentWeapon.UpdateLookAt();
	}
	
	public void FireWeapon(Transform number_Of_Gun) {
        // Firing is the only call that asserts a weapon is armed before using it.
        Assertion.AssertNotNull(currentWeapon, "WeaponSystem.PullTrigger|currentWeapon");
		currentWeapon.Fire(number_Of_Gun);
	}
	
	public void ResetAll() {
		currentWeapon.Initialize();
	}
}
