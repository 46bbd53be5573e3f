/*
 * Variant of the player shooter that fires one projectile from each point in
 * intantiateAmmoObjectsAt per shot. All projectiles aim at the same target and are parented by the
 * same tag rules as the base FireAmmo. For example, three spawn points produce three projectiles
 * but spend only one step of heat.
 */
using UnityEngine;

public class CharacterTargetLockerMultipleAmmos : CharacterTargetLocker {
	
	public GameObject[] intantiateAmmoObjectsAt;
	
	#region Initialize
	protected override void OnDestroy() {
		base.OnDestroy();
		objectToInstantiateAmmoAt = null;
	}
	#endregion

	#region PerformShot
	protected override void FireAmmo() {
		for(int i = 0; i < intantiateAmmoObjectsAt.Length; ++i) {
			if(targetObject == null || targetObject.tGameObject == null) {
				Transform dummyTarget = ElletecHelper.InstantiatePrefabFromResources<Transform>(pathDummyAmmo, gameObject);
				dummyTarget.parent = transform.parent;
				targetObject = dummyTarget.GetComponentInChildren<DummyTarget>() as ShootingTarget;
				targetDistance = GetTargetDistance();
			}
			Transform baseAmmoGameObject = ElletecHelper.InstantiatePrefabFromGameObject<Transform>(Ammo, intantiateAmmoObjectsAt[i]);
			BaseAmmo baseAmmoScript = baseAmmoGameObject.GetComponentInChildren<BaseAmmo>();
			baseAmmoScript.target = targetObject;
			if(targetObject.tGameObject.tag == "EnemyAmmo") {
				baseAmmoGameObject.transform.parent = targetObject.tGameObject.transform.parent;
			}
			else if(targetObject.tGameObject.tag == "dummytargettag") {
				baseAmmoGameObject.transform.parent = targetObject.tGameObject.transform.parent;
				baseAmmoScript.tag = "CharacterDummyAmmoTag";
			}
			else {
				baseAmmoGameObject.transform.parent = targetObject.tGameObject.transform;
			}
			CharacterAmmo characterAmmo = baseAmmoGameObject.GetComponentInChildren<CharacterAmmo>();
			// Unlike the base class, a projectile without a particle object is accepted here.
			if(characterAmmo.particleSystemObject != null) {
				characterAmmo.particleSystemObject.parent = intantiateAmmoObjectsAt[i].transform;
			}
			baseAmmoScript.Initialize();
			// Only the first projectile costs heat; the others have their collider disabled, so
			// only the first can register a hit.
			if(i>0) {
				Collider collider = baseAmmoGameObject.GetComponentInChildren<Collider>();
				collider.enabled = false;
			}
			else {
				fillAmount -= step;
			}
		}
	}
	#endregion
}
