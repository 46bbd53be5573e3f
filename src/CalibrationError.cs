/*
 * Serializable pair of the error panel root and its continue button.
 */
using UnityEngine;

[System.Serializable]
public class CalibrationError 
{
	public GameObject container;
	public GameObject continueButton;
}
