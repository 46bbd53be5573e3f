/*
 * Types five fixed five-character numbers into five labels, one character at a time.
 * WriteTextforAppBricks clears every label and starts the coroutine. The coroutine reveals each
 * object, then fills its label before moving on to the next. DisableAppBricks hides all five
 * objects again.
 */
using UnityEngine;
using System.Collections;

public class AutoTypeDigitalPanelEp1 : MonoBehaviour 
{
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
	
	
	/// <summary>
	/// Shared typing buffer. It is reset before each number so that one label never shows digits
	/// from the previous one.
	/// </summary>
	private string outputdata = string.Empty;
	/// <summary>
	/// Each number takes 5 × 0.04 = 0.2 s, so all five finish after about one second.
	/// </summary>
	private float delay = 0.04f; //5 numbers appear in 1 seconds
	private string text;

	string AppBrcik_number1 = "70166";
	string AppBrcik_number2 = "70167";
	string AppBrcik_number3 = "70168";
	string AppBrcik_number4 = "70169";
	string AppBrcik_number5 = "70170";
	

	/// <summary>
	/// Labels are emptied first so that a rerun starts from blank text rather than from the
	/// previous result.
	/// </summary>
	public void WriteTextforAppBricks()
	{
		outputdata = string.Empty;
		appBrick_textLabel1.text = string.Empty;
		appBrick_textLabel2.text = string.Empty;
		appBrick_textLabel3.text = string.Empty;
		appBrick_textLabel4.text = string.Empty;
		appBrick_textLabel5.text = string.Empty;

		StartCoroutine (autoTypeAppBricks ());
	}

	/// <summary>
	/// The wait comes before the label update, so each character shows 0.04 s after it is appended.
	/// </summary>
	IEnumerator autoTypeAppBricks()
	{

		appBrick_Obj1.SetActive(true);
		foreach(char letter in AppBrcik_number1.ToCharArray())
		{
			outputdata += letter;
			
			yield return new WaitForSeconds(delay);			
			appBrick_textLabel1.text = outputdata;
		}

		// Clearing the buffer here stops the second label from beginning with the first number's
		// digits.
		outputdata = string.Empty;
		appBrick_Obj2.SetActive(true);
		foreach(char letter in AppBrcik_number2.ToCharArray())
		{
			outputdata += letter;
			
			yield return new WaitForSeconds(delay);			
			appBrick_textLabel2.text = outputdata;
		}

		outputdata = string.Empty;
		appBrick_Obj3.SetActive(true);
		foreach(char letter in AppBrcik_number3.ToCharArray())
		{
			outputdata += letter;
			
			yield return new WaitForSeconds(delay);			
			appBrick_textLabel3.text = outputdata;
		}
		
		outputdata = string.Empty;
		appBrick_Obj4.SetActive(true);
		foreach(char letter in AppBrcik_number4.ToCharArray())
		{
			outputdata += letter;
			
			yield return new WaitForSeconds(delay);			
			appBrick_textLabel4.text = outputdata;
		}
		
		outputdata = string.Empty;
		appBrick_Obj5.SetActive(true);
		foreach(char letter in AppBrcik_number5.ToCharArray())
		{
			outputdata += letter;
			
			yield return new WaitForSeconds(delay);			
			appBrick_textLabel5.text = outputdata;
		}
	}
	


	/// <summary>
	/// Only the objects are hidden and the label text stays. WriteTextforAppBricks clears the
	/// labels and reactivates each object as typing reaches it.
	/// </summary>
	public void DisableAppBricks()
	{
		appBrick_Obj1.SetActive(false);
		appBrick_Obj2.SetActive(false);
		appBrick_Obj3.SetActive(false);
		appBrick_Obj4.SetActive(false);
		appBrick_Obj5.SetActive(false);

	}
}
