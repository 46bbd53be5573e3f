// Stand-in for the FingerGestures package's ScreenRaycaster (finds the object under a finger); not the package's code.
using UnityEngine;

public class ScreenRaycaster : MonoBehaviour
{
    // The cameras to cast from, in order; none set means the main camera.
    public Camera[] Cameras;

    internal GameObject Pick(Vector2 screenPosition)
    {
        Camera[] cameras = Cameras;
        if (cameras == null || cameras.Length == 0)
        {
            cameras = new Camera[] { Camera.main };
        }
        for (int i = 0; i < cameras.Length; i++)
        {
            Camera camera = cameras[i];
            if (camera == null)
            {
                continue;
            }
            RaycastHit hit;
            if (Physics.Raycast(camera.ScreenPointToRay(screenPosition), out hit, Mathf.Infinity))
            {
                return hit.collider.gameObject;
            }
        }
        return null;
    }
}
