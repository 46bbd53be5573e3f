/*
 * Replays the two labels' own starting text with a typing effect. Start snapshots each label's
 * text. WriteTextforVehicles then blanks both labels and starts a coroutine that types the first
 * snapshot and then the second, at 0.04 s per character.
 */
using UnityEngine;
using System.Collections;

public class AutoVehicleTypeDigitalPanel1 : MonoBehaviour {
	
	string text;
	public UILabel vehicle_textLabel1;
	public UILabel vehicle_textLabel2;
	
	string vehicle1_TEXT;
	string vehicle2_TEXT;

	string outputdata = string.Empty;
	float delay = 0.04f;
	
	/// <summary>
	/// The snapshot is why blanking the labels later loses nothing. WriteTextforVehicles must not
	/// run before this, or the strings are still null when the coroutine reads them.
	/// </summary>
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
