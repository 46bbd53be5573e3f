/*
 * Replays the two labels' starting text with a typing effect. Start stores each label's text.
 * WriteTextforVehicles blanks both labels and starts a coroutine that types the first stored
 * string and then the second, one character every 0.04 s.
 */
using UnityEngine;
using System.Collections;

public class AutoVehicleTypeDigitalPanel2 : MonoBehaviour {
	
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
	/// The second label starts only after the first finishes. A 10-character first label takes 0.4
	/// s before the second one begins.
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
