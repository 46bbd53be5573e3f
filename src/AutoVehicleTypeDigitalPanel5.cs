/*
 * Replays four labels' localized starting text with a typing effect, as two separate pairs. Start
 * localizes and snapshots all four labels. WriteTextforVehiclesSet1 blanks labels 1 and 2 and
 * types them in turn. WriteTextforVehiclesSet2 types labels 3 and 4 without blanking them first,
 * and DisableText empties labels 3 and 4. Both sets share one outputdata buffer.
 */
using UnityEngine;
using System.Collections;

public class AutoVehicleTypeDigitalPanel5 : MonoBehaviour {
	
	public UILabel vehicle_textLabel1;
	public UILabel vehicle_textLabel2;
	public UILabel vehicle_textLabel3;
	public UILabel vehicle_textLabel4;
	
	string vehicle1_TEXT;
	string vehicle2_TEXT;
	string vehicle3_TEXT;
	string vehicle4_TEXT;

	string outputdata = string.Empty;
	float delay = 0.05f;
	
	void Start () {
		// Localizing before the snapshot makes the stored strings the localized text rather than
		// whatever the labels held in the scene.
		vehicle_textLabel1.GetComponent<UILocalize>().Localize();
		vehicle_textLabel2.GetComponent<UILocalize>().Localize();
		vehicle_textLabel3.GetComponent<UILocalize>().Localize();
		vehicle_textLabel4.GetComponent<UILocalize>().Localize();

		vehicle1_TEXT = vehicle_textLabel1.text;
		vehicle2_TEXT = vehicle_textLabel2.text;
		vehicle3_TEXT = vehicle_textLabel3.text;
		vehicle4_TEXT = vehicle_textLabel4.text;
	}

	public void WriteTextforVehiclesSet1 () {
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
	
	/// <summary>
	/// Labels 3 and 4 keep their current text until the first character lands, 0.05 s in. Call
	/// DisableText first to start them from blank. Running this while Set1 is still typing mixes
	/// both strings in outputdata.
	/// </summary>
	public void WriteTextforVehiclesSet2 () {
		outputdata = string.Empty;
		StartCoroutine(autoTypeVehcilesSet2());
	}

	IEnumerator autoTypeVehcilesSet2 () {
		
		foreach (char letter in vehicle3_TEXT.ToCharArray()) {
			outputdata += letter;
			yield return new WaitForSeconds(delay);				
			vehicle_textLabel3.text = outputdata;
		}
		outputdata = string.Empty;

		foreach (char letter in vehicle4_TEXT.ToCharArray()) {
			outputdata += letter;
			yield return new WaitForSeconds(delay);				
			vehicle_textLabel4.text = outputdata;
		}
		outputdata = string.Empty;
	}
	
	public void DisableText () {
		vehicle_textLabel3.text = string.Empty;
		vehicle_textLabel4.text = string.Empty;
	}
}
