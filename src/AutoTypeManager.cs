/*
 * Types a given string into textdata at one character every 0.1 s. The label keeps its old text
 * until the first character appears, 0.1 s after WriteText is called.
 */
using UnityEngine;
using System.Collections;

public class AutoTypeManager : MonoBehaviour {
	
	string text;
	public UILabel textdata;
	string outputdata = string.Empty;
	float delay= 0.1f;
	
	public void WriteText(string atext) {
		outputdata=string.Empty;
		text = atext;
		StartCoroutine(autoType());
	}
	
	IEnumerator autoType() {
		
		foreach (char letter in text.ToCharArray()) {
			outputdata += letter;
			yield return new WaitForSeconds(delay);				
			textdata.text=outputdata;
		}
	}
}
