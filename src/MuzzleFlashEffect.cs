using UnityEngine;

/// <summary>
/// Plays the particle effect on the next Update after isShown is set, then clears the flag.
/// </summary>
public class MuzzleFlashEffect : MonoBehaviour
{
	[SerializeField] private ParticleSystem reticule;
	
	public bool 		isShown;
	
	public MuzzleFlashEffect()
	{
	}
	
	#region Unity Messages
	
	private void Awake() {
		isShown = false;
	}
	
	private void Start() {
	}
	
	private void Update() {
		
		if (isShown) {
			Show();
		}
	}
	
	#endregion
	
	/// <summary>
	/// Displays muzzle flash effect.
	/// </summary>
	public void Show() {
		
		reticule.Play();
		
		isShown = false;
	}
	
	/// <summary>
	/// Hides the muzzle flash effect is still active. USE THIS AS EMERGENCY STOP!
	/// </summary>
	public void Hide() {
		
		// Clearing the flag before the next Update stops the pending flash.
		if(isShown) {
			isShown = false;
		}
	}
	
}
