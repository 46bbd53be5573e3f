/*
 * Types three fixed digit strings into three labels one character at a time, revealing each
 * label's object just before it is typed. WriteTextforAppBricks blanks the labels and starts the
 * coroutine, and DisableAppBricks hides the objects. One outputdata buffer is shared by the three
 * loops and emptied after each.
 */
using UnityEngine;
using System.Collections;

public class AutoTypeDigitalPanelEp4 : MonoBehaviour {
	
	public UILabel appBrick_textLabel1;
	public UILabel appBrick_textLabel2;
	public UILabel appBrick_textLabel3;
	
	public GameObject appBrick_Obj1;
	public GameObject appBrick_Obj2;
	public GameObject appBrick_Obj3;
	
	string outputdata = string.Empty;
	float delay = 0.04f;
	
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

	/// <summary>
	/// The label updates after each 0.04 s wait, so a five-digit string takes 0.2 s and the whole
	/// sequence takes 0.6 s.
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
	}
	
	/// <summary>
	/// This only hides the objects. A typing coroutine still in progress will reactivate the
	/// objects it has yet to reach.
	/// </summary>
	public void DisableAppBricks () {
		appBrick_Obj1.SetActive(false);
		appBrick_Obj2.SetActive(false);
		appBrick_Obj3.SetActive(false);
	}
}
