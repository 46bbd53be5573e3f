using UnityEngine;

/// <summary>
/// One touchable area of an InputLayer: the collider on this object, seen through the camera that
/// draws this object's layer.
/// </summary>
public class InputLayerElement : MonoBehaviour
{
	/// <summary>
	/// True when a ray from the screen position touchPos hits this object's collider. An inactive
	/// element, or one without a collider or camera, never responds.
	/// </summary>
	public bool RespondsToTouchPosition(Vector3 touchPos)
	{
		if (!gameObject.activeInHierarchy || collider == null || !collider.enabled)
		{
			return false;
		}
		
		Camera cam = FindCamera();
		if (cam == null)
		{
			return false;
		}
		
		RaycastHit hit;
		return collider.Raycast(cam.ScreenPointToRay(touchPos), out hit, Mathf.Infinity);
	}
	
	private Camera FindCamera()
	{
		int layerMask = 1 << gameObject.layer;
		foreach (Camera cam in Camera.allCameras)
		{
			if ((cam.cullingMask & layerMask) != 0)
			{
				return cam;
			}
		}
		
		return null;
	}
}
