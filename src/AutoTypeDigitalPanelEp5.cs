/*
 * Types three fixed digit strings into three labels one character at a time, showing each label's
 * object just before its string starts. WriteTextforAppBricks blanks the labels and starts the
 * coroutine, and DisableAppBricks hides all three objects. The loops share outputdata, which is
 * emptied between strings.
 */
using UnityEngine;
using System.Collections;

public class AutoTypeDigitalPanelEp5 : MonoBehaviour {

	public UILabel appBrick_textLabel1;
	public UILabel appBrick_textLabel2;
	public UILabel appBrick_textLabel3;
	
	public GameObject appBrick_Obj1;
	public GameObject appBrick_Obj2;
	public GameObject appBrick_Obj3;
	
	string outputdata = string.Empty;
	/// <summary>
	/// At 0.05 s per character, a five-digit string takes 0.25 s and the three strings together
	/// take 0.75 s.
	/// </summary>
	float delay = 0.05f;
	
	string AppBrcik_number1 = "70167";
	string AppBrcik_number2 = "70169";
	string AppBrcik_number3 = "70170";

	public void WriteTextforAppBricks () {
		outputdata = string.Empty;
		appBrick_textLabel1.text = string.Empty;
		appBrick_textLabel2.text = string.Empty;
		appBrick_textLabel3.text = string.Empty;
		
		StartCoroutine(autoTypeAppBricks());
	}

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
	}
	
	/// <summary>
	/// This does not stop a running typing coroutine, which will still activate the objects it has
	/// not yet reached.
	/// </summary>
	public void DisableAppBricks () {
		appBrick_Obj1.SetActive(false);
		appBrick_Obj2.SetActive(false);
		appBrick_Obj3.SetActive(false);
	}
}
