/*
 * Types five fixed digit strings into five labels one character at a time, revealing each label's
 * object right before typing into it. WriteTextforAppBricks blanks every label and starts the
 * coroutine, and DisableAppBricks hides all five objects. A single outputdata buffer is reused
 * across the five loops and emptied between them.
 */
using UnityEngine;
using System.Collections;

public class AutoTypeDigitalPanelEp3 : MonoBehaviour {
	
	string text;
	
	public UILabel appBrick_textLabel1;
	public UILabel appBrick_textLabel2;
	public UILabel appBrick_textLabel3;
	public UILabel appBrick_textLabel4;
	public UILabel appBrick_textLabel5;
	
	public GameObject appBrick_Obj1;
	public GameObject appBrick_Obj2;
	public GameObject appBrick_Obj3;
	public GameObject appBrick_Obj4;
	public GameObject appBrick_Obj5;
	
	string outputdata = string.Empty;
	float delay = 0.04f;
	
	string AppBrcik_number1 = "70166";
	string AppBrcik_number2 = "70167";
	string AppBrcik_number3 = "70168";
	string AppBrcik_number4 = "70169";
	string AppBrcik_number5 = "70170";

	public void WriteTextforAppBricks () {
		outputdata = string.Empty;
		appBrick_textLabel1.text = string.Empty;
		appBrick_textLabel2.text = string.Empty;
		appBrick_textLabel3.text = string.Empty;
		appBrick_textLabel4.text = string.Empty;
		appBrick_textLabel5.text = string.Empty;
		// Calling this again while a run is active starts a second coroutine that appends to the
		// same outputdata, so characters from both runs get mixed together.
		StartCoroutine(autoTypeAppBricks());
	}

	/// <summary>
	/// At 0.04 s per character, five five-digit strings take 25 × 0.04 = 1.0 s in total. Each
	/// object is activated only when its own string begins.
	/// </summary>
	IEnumerator autoTypeAppBricks () {
		
		appBrick_Obj1.SetActive(true);
		foreach (char letter in AppBrcik_number1.ToCharArray()) {
			outputdata += letter;
			yield return new WaitForSeconds(delay);				
			appBrick_textLabel1.text = outputdata;
		}
		outputdata = string.Empty;
		
		appBrick_Obj2.SetActive(true);
		foreach (char letter in AppBrcik_number2.ToCharArray()) {
			outputdata += letter;
			yield return new WaitForSeconds(delay);				
			appBrick_textLabel2.text = outputdata;
		}
		outputdata = string.Empty;
		
		appBrick_Obj3.SetActive(true);
		foreach (char letter in AppBrcik_number3.ToCharArray()) {
			outputdata += letter;
			yield return new WaitForSeconds(delay);				
			appBrick_textLabel3.text = outputdata;
		}
		outputdata = string.Empty;
		
		appBrick_Obj4.SetActive(true);
		foreach (char letter in AppBrcik_number4.ToCharArray()) {
			outputdata += letter;
			yield return new WaitForSeconds(delay);				
			appBrick_textLabel4.text = outputdata;
		}
		outputdata = string.Empty;
		
		// outputdata still holds the fifth string after this last loop. WriteTextforAppBricks
		// clears it before the next run.
		appBrick_Obj5.SetActive(true);
		foreach (char letter in AppBrcik_number5.ToCharArray()) {
			outputdata += letter;
			yield return new WaitForSeconds(delay);				
			appBrick_textLabel5.text = outputdata;
		}
	}
	
	/// <summary>
	/// This only hides the objects. A typing coroutine that is still running will still activate
	/// the ones it has not reached.
	/// </summary>
	public void DisableAppBricks () {
		appBrick_Obj1.SetActive(false);
		appBrick_Obj2.SetActive(false);
		appBrick_Obj3.SetActive(false);
		appBrick_Obj4.SetActive(false);
		appBrick_Obj5.SetActive(false);
	}
}
