/*
 * Flashes a material to a trigger colour for 0.15 seconds, then restores the colour captured in
 * Awake.
 */
using UnityEngine;

public class DebugCollissionEffect : MonoBehaviour {
	
	[SerializeField] private Material rendererMaterial;
	[SerializeField] private Color triggerColor;
	
	private Color defColor;
	
	#region Unity Messages
	
	private void Awake() {
		ResolveMaterialReference();
		defColor = rendererMaterial.color;
	}
	
	#endregion
	
	public void Trigger() {
		
		ResolveMaterialReference();
		
		rendererMaterial.color = triggerColor;
		
		Invoke("Reset", 0.15f);
	}
	
	private void Reset() {
		ResolveMaterialReference();
		
		rendererMaterial.color = defColor;
	}
	
	private void ResolveMaterialReference() {
		if(rendererMaterial == null) {
			// Each method resolves first, so an unassigned field falls back to this object's
			// renderer material.
			rendererMaterial = GetComponent<Renderer>().material;
		}
	}
}
