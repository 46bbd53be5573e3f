using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fires queued projectiles at the target position; every fourth shot costs heat.
/// </summary>
[RequireComponent(typeof(HeatManager))]
public class Weapon : MonoBehaviour {
	
	[SerializeField] 	protected Transform 			exitPoint;
	[SerializeField] 	protected int 					force = 5;
						private Vector3 				targetPosition;
	[SerializeField]	private MuzzleFlashEffect 		muzzleFlash;
						private Transform 				myTransform;
						private Queue<Projectile> 		loadedProjectiles;
						private HeatManager				heatManager;
	[SerializeField] 	private int						heatCost					= 1;
						private int						bulletCount;

	[SerializeField]	private string 					audioKey;
	
	
	public bool	HasOverheat {
		get { return heatManager.OverHeating; }
	}
	
	#region Unity Messages
	
	private void Awake() {
		myTransform = transform;
		
		loadedProjectiles = new Queue<Projectile>();
		
		heatManager = GetComponent<HeatManager>();
		
		// HeatManager must be on this object; RequireComponent guarantees that.
		heatManager.InitializeHeatManager(
			ShooterGameConstants.Instance.GetDataAsInt(ShooterStringConstants.KeyOverheatLimit),
			ShooterGameConstants.Instance.GetDataAsInt(ShooterStringConstants.KeyCooldownLimit),
			ShooterGameConstants.Instance.GetDataAsInt(ShooterStringConstants.KeyTotalHeatBars),
			ShooterGameConstants.Instance.GetDataAsFloat(ShooterStringConstants.KeyCDOver),
			ShooterGameConstants.Instance.GetDataAsFloat(ShooterStringConstants.KeyCDNormal),
			HandleHeatChange);
		
		heatCost = ShooterGameConstants.Instance.GetDataAsInt(ShooterStringConstants.KeyDefaultWeaponHeatCost);

		GSM.Instance.FSM.onGamePause += HandleonGamePause;
		GSM.Instance.FSM.onGameUnpause += HandleonGameUnpause;
	}
	
	private void HandleonGameUnpause() {
		heatManager.Resume();
	}

	private void HandleonGamePause() {
		heatManager.Pause();
	}
	
	private void OnDestroy() {
		heatManager.Dispose();
		heatManager = null;
		
		GSM.Instance.FSM.onGamePause -= HandleonGamePause;
		GSM.Instance.FSM.onGameUnpause -= HandleonGameUnpause;
	}
	
	#endregion
	
	private void HandleHeatChange(bool overheat) {
		
		// Reads CurrentHeat, ignoring the overheat flag it is passed.
		GSM.Instance.UI.UpdateOverheatGauge(heatManager.CurrentHeat);
	}
	
	/// <summary>
	/// Sets the target to a new position.
	/// </summary>
	/// <param name="position">New target position.</param>
	public void SetTargetPosition(Vector3 position) {
		targetPosition = position;
	}
	
	/// <summary>
	/// Updates the unit's barrel to point towards the target position.
	/// </summary>
	public void UpdateLookAt() {
        myTransform.LookAt(targetPosition);
	}
	
	#region External Use
	
	/// <summary>
	/// Makes the unit's barrel point at a specific position.
	/// Direct use for players who don't want to SetTargetPosition and LookAt separately.
	/// 
	/// </summary>
	/// <param name="position">The target position</param>
	public void PointTo(Vector3 position) 
	{
		targetPosition = position;		
		myTransform.LookAt(position);
	}
	
	/// <summary>
	/// Inserts a projectile to be loaded onto the gun barrel.
	/// </summary>
	/// <param name="projectile">The projectile to be loaded</param>
	public void Load(Projectile projectile) {
		loadedProjectiles.Enqueue(projectile);
	}
	
	/// <summary>
	/// Makes the unit fire at the set target.
	/// </summary>
	public void Fire(Transform number_Of_Gun) {
		
		// Nothing happens while overheated; the queue and counter stay unchanged.
		if(heatManager.OverHeating)
			return;
		if(loadedProjectiles.Count > 0)
		{
			GSM.Instance.SFX.PlayOneShot(audioKey, GSM.DefaultSFXOptions, StringConstants.AudioCategorySFX);
			muzzleFlash.isShown = true;
			
			Projectile p = loadedProjectiles.Dequeue();
			// The gun transform passed in becomes the exit point for this shot.
			exitPoint    = number_Of_Gun;
			p.SetPosition(number_Of_Gun.position, false);
			bulletCount++;
			p.Blast(targetPosition, ShooterGameConstants.Instance.GetDataAsFloat(ShooterStringConstants.KeyFiringAngle), bulletCount);
			// HeatUp is called with 4 once every fourth bullet.
			if (bulletCount==4)
			{
				heatManager.HeatUp(4);
				bulletCount=0;
				ShooterGameplayManager.damed_Target=false;
			}
		} else {
			Debug.LogWarning("Weapon.Fire|Can't fire a weapon without any loaded bullets now, can we?");
		}		
	}
	
	#endregion
	
	public void Initialize() {
		heatManager.Reset();
	}
}
