/*
 * Turns this object toward the assigned camera every frame, caching its own transform once in
 * Awake.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {
	
	public Camera 	m_Camera;
	
	private Transform myTransform;
	
	
	#region Unity Messages
	
	private void Awake() {
		myTransform = transform;
	}
	
	private void Update() {
		myTransform.LookAt(m_Camera.transform);
	}
	
	#endregion
}
