/*
 * Replays the starting text of two labels with a typing effect. Start saves the text of both
 * labels. WriteTextforVehicles clears them and starts a coroutine that types the first saved
 * string and then the second, at 0.04 s per character.
 */
using UnityEngine;
using System.Collections;

public class AutoVehicleTypeDigitalPanel4 : MonoBehaviour {
	
	public UILabel vehicle_textLabel1;
	public UILabel vehicle_textLabel2;
	
	string vehicle1_TEXT;
	string vehicle2_TEXT;

	string outputdata = string.Empty;
	float delay = 0.04f;
	
	void Start () {
		vehicle1_TEXT = vehicle_textLabel1.text;
		vehicle2_TEXT = vehicle_textLabel2.text;
	}

	public void WriteTextforVehicles () {
		outputdata = string.Empty;
		vehicle_textLabel1.text = string.Empty;
		vehicle_textLabel2.text = string.Empty;
		
		StartCoroutine(autoTypeVehciles());
	}

	/// <summary>
	/// The loops run one after the other, so a 10-character first string delays the second label by
	/// 0.4 s.
	/// </summary>
	IEnumerator autoTypeVehciles () {
		
		foreach (char letter in vehicle1_TEXT.ToCharArray()) {
			outputdata += letter;
			yield return new WaitForSeconds(delay);				
			vehicle_textLabel1.text = outputdata;
		}
		outputdata = string.Empty;

		foreach (char letter in vehicle2_TEXT.ToCharArray()) {
			outputdata += letter;
			yield return new WaitForSeconds(delay);				
			vehicle_textLabel2.text = outputdata;
		}
		outputdata = string.Empty;
	}
}
