/*
 * Types three fixed digit strings into three labels one character at a time. WriteTextforAppBricks
 * blanks the labels and starts a coroutine that reveals each label's object just before typing
 * into it, so the objects appear one after another. DisableAppBricks hides them again. The three
 * loops share outputdata, so it is emptied after each string.
 */
using UnityEngine;
using System.Collections;

public class AutoTypeDigitalPanelEp2 : MonoBehaviour {
	
	public UILabel appBrick_textLabel1;
	public UILabel appBrick_textLabel2;
	public UILabel appBrick_textLabel3;
	
	public GameObject appBrcik_Obj1;
	public GameObject appBrcik_Obj2;
	public GameObject appBrcik_Obj3;
	
	string outputdata = string.Empty;
	float delay = 0.04f;
	
	string appBrcik_number1 = "70167";
	string appBrcik_number2 = "70169";
	string appBrcik_number3 = "70170";

	public void WriteTextforAppBricks () {
		outputdata = string.Empty;
		appBrick_textLabel1.text = string.Empty;
		appBrick_textLabel2.text = string.Empty;
		appBrick_textLabel3.text = string.Empty;
		StartCoroutine(autoTypeAppBricks());
	}

	/// <summary>
	/// Each character waits 0.04 s before the label updates, so the first digit shows 0.04 s after
	/// the start. A five-digit string takes 0.2 s, and all three take 0.6 s.
	/// </summary>
	IEnumerator autoTypeAppBricks () {
		appBrcik_Obj1.SetActive(true);
		foreach (char letter in appBrcik_number1.ToCharArray()) {
			outputdata += letter;
			yield return new WaitForSeconds(delay);				
			appBrick_textLabel1.text = outputdata;
		}
		outputdata = string.Empty;
		
		appBrcik_Obj2.SetActive(true);
		foreach (char letter in appBrcik_number2.ToCharArray()) {
			outputdata += letter;
			yield return new WaitForSeconds(delay);				
			appBrick_textLabel2.text = outputdata;
		}
		outputdata = string.Empty;
		
		appBrcik_Obj3.SetActive(true);
		foreach (char letter in appBrcik_number3.ToCharArray()) {
			outputdata += letter;
			yield return new WaitForSeconds(delay);				
			appBrick_textLabel3.text = outputdata;
		}
		outputdata = string.Empty;	
	}
	
	/// <summary>
	/// This only hides the objects. A typing coroutine that is still running will go on to activate
	/// the objects it has not yet reached.
	/// </summary>
	public void DisableAppBricks () {
		appBrcik_Obj1.SetActive(false);
		appBrcik_Obj2.SetActive(false);
		appBrcik_Obj3.SetActive(false);
	}
}
