/*
 * Draws a label in each OnGUI call with the GUI matrix scaled by screen size over a base
 * resolution, so rectPosition is laid out in base-resolution units.
 */
using UnityEngine;

public class SimpleOnGUIText : MonoBehaviour {

	[SerializeField] private string displayText;
	[SerializeField] private int textSize;
	[SerializeField] private Color textColor;

	[SerializeField] private float baseScreenWidth;
	[SerializeField] private float baseScreenHeight;
	[SerializeField] private Rect rectPosition;
	private Vector3 scale;
	
	void Awake()
	{
	}
	
	void OnGUI() 
	{
		// For example, a 1024 by 768 base on a 2048 by 1536 screen gives a scale of 2 on both
		// axes.
		scale.x = Screen.width/baseScreenWidth; 
		scale.y = Screen.height/baseScreenHeight; 
		scale.z = 1;
		
		Matrix4x4 savedMatrix = GUI.matrix;
		
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale);
		GUI.Label(rectPosition, displayText);  
		
		// Restoring the saved matrix keeps this scaling from affecting other OnGUI drawing.
		GUI.matrix = savedMatrix;
	}

	public void SetText(string val)
	{
		displayText = val;
	}
}
