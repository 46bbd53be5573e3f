using UnityEngine;

/**
 * This class controls the individual name conatiners in the StartScreenCenterView.cs class.
 */
public class StartScreenNameContainer : MonoBehaviour {
	
	/// <summary>
	/// The key lets callers know which localized name this container shows.
	/// </summary>
	public UILabel label;
	
	public GameObject buttonArea;

	[HideInInspector]
	public string nameKey;
	
	/// <summary>
	/// The button area must carry a UIButton component.
	/// </summary>
	public void DisableButton()
	{
		buttonArea.GetComponent<UIButton>().isEnabled = false;
	}
	
	public void EnableButton()
	{
		buttonArea.GetComponent<UIButton>().isEnabled = true;
	}

}
