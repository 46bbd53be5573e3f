using UnityEngine;

/**
 * This class controls the footer view container of the StartScreenManager.cs class.
 */
public class StartScreenFooter : FooterBaseClass {

	/// <summary>
	/// Done confirms the name; StartScreenManager listens to it.
	/// </summary>
	public GameObject doneButton;
}
