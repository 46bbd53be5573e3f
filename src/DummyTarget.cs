/*
 * Throwaway target the player shoots at when no real target is available; it removes its parent
 * object once a projectile tagged CharacterDummyAmmoTag touches it.
 */
using UnityEngine;
using UnityEngine.Events;

public class DummyTarget : MonoBehaviour, ShootingTarget {

	private bool isHit;
	
	#region ShootingTarget implementation
	public GameObject tGameObject {
		get { return gameObject; }
	}
	
	public VECharacterController.Lanes Lane { get; set; }
	
	public BaseWeapon.TrajectoryType Trajectory { get; set; }
	#endregion

	public void OnTriggerEnter(Collider other) {
		// isHit makes the destruction happen once even if more triggers arrive before the parent
		// is gone.
		if(isHit)
			return;
		if(other.gameObject.tag == "CharacterDummyAmmoTag") {
			isHit = true;
			Destroy(transform.parent.gameObject);
			return;
		}
	}



	public void TargetOnDestroy() {
	}
}
