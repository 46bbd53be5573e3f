using UnityEngine;

/// <summary>
/// The episode reward button which for now manages the unlock feature
/// of this button. It will also save our episode under our current
/// episdoe selection so that the sscreen knows what to do
/// </summary>

public class RewardButton : MonoBehaviour 
{
	/// <summary>
	/// The ID is 1-based; RewardsScreenCenter uses it to index episodeRewards[epID-1].
	/// </summary>
	public int epID;
	
	public GameObject LockIcon;
	public GameObject SelectedOverlay;
	public GameObject Number;
			
	private bool _unlocked;
	
	/// <summary>
	/// Make sure the button can't be pressed when its locked
	/// </summary>
	protected void Awake()
	{
		// Buttons start out disabled. Only Unlock or Deselect on an unlocked button enables them.
		this.GetComponent<UIImageButton>().isEnabled = false;
	}
	
	/// <summary>
	/// We've unlocked this button, make sure we're removing the lock icon
	/// </summary>
	public void Unlock()
	{
		LockIcon.SetActive(false);
		Number.SetActive(true);
		
		_unlocked = true;
		this.GetComponent<UIImageButton>().isEnabled = true;
	}
	
	/// <summary>
	/// Make sure we're showing our unselected texture
	/// </summary>
	public void Deselect()
	{
		// A locked button stays disabled even when it is deselected.
		if(_unlocked)
		{
			SelectedOverlay.SetActive(false);
			this.GetComponent<UIImageButton>().isEnabled = true;
		}
	}
	
	/// <summary>
	/// Just inverse of deselect
	/// </summary>
	public void Selected()
	{
		SelectedOverlay.SetActive(true);
		// The selected episode's button is disabled so it can't be chosen again while it is
		// showing.
		this.GetComponent<UIImageButton>().isEnabled = false;
	}
}
