using UnityEngine;

public class FrameRateView : MonoBehaviour
{
	private FrameRate frameRate;
	
	private Vector3 scale;
	private float originalWidth = 640;
	private float originalHeight = 360;
	
	void Start ()
	{
		frameRate = new FrameRate();
	}
	
	void Update ()
	{
		frameRate.Update(Time.deltaTime);
	}
	
	void OnGUI ()
	{
		// Draws in a 640x360 space scaled to the screen. On 1280x720 the label at (15,310) lands
		// at (30,620).
		scale.x = Screen.width / originalWidth;
		scale.y = Screen.height / originalHeight;
		scale.z = 1;
		
		var svMat = GUI.matrix; // save current matrix
		
		// substitute matrix - only scale is altered from standard
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
		
		// draw your GUI controls here:
		GUI.Label(new Rect(15, 310, 100, 25), "FPS: " + frameRate.GetFrameRate().ToString());
		
		// restore matrix before returning
		GUI.matrix = svMat;
	}
}
