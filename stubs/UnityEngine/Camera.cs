// Stand-in for the Unity engine's Camera (projection between world, viewport and screen; nothing is rendered); not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // The camera looks along its transform's forward (+z) with its up (+y); the transform's scale
    // does not count. Viewport (0,0) is the bottom left of rect and (1,1) its top right; screen
    // points are pixels from the bottom left of the screen; z is the distance in front of the camera.
    public class Camera : Behaviour
    {
        private float? fixedAspect;

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;

        // Normalized viewport rectangle on the screen.
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public Rect pixelRect
        {
            get
            {
                Rect r = rect;
                return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
            }
        }

        public float pixelWidth
        {
            get { return rect.width * Screen.width; }
        }

        public float pixelHeight
        {
            get { return rect.height * Screen.height; }
        }

        public float aspect
        {
            get
            {
                if (fixedAspect.HasValue)
                {
                    return fixedAspect.Value;
                }
                float h = pixelHeight;
                return h > 0f ? pixelWidth / h : 1f;
            }
            set { fixedAspect = value; }
        }

        // The first enabled camera on an active object tagged "MainCamera", else one named "Main Camera".
        public static Camera main
        {
            get
            {
                Camera[] cameras = allCameras;
                foreach (Camera cam in cameras)
                {
                    if (cam.gameObject.tag == "MainCamera")
                    {
                        return cam;
                    }
                }
                foreach (Camera cam in cameras)
                {
                    if (cam.gameObject.name == "Main Camera")
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        // Enabled cameras on active objects.
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> result = new List<Camera>();
                foreach (Camera cam in Object.FindObjectsOfType<Camera>())
                {
                    if (cam != null && cam.enabled && cam.gameObject.activeInHierarchy)
                    {
                        result.Add(cam);
                    }
                }
                return result.ToArray();
            }
        }

        // Camera space: x right, y up, z forward, in world units from the camera's position.
        private Vector3 WorldToCamera(Vector3 world)
        {
            return Quaternion.Inverse(transform.rotation) * (world - transform.position);
        }

        private Vector3 CameraToWorld(Vector3 local)
        {
            return transform.position + transform.rotation * local;
        }

        // Half the visible height at distance z in front of the camera.
        private float HalfHeightAt(float z)
        {
            if (orthographic)
            {
                return orthographicSize;
            }
            return z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = WorldToCamera(position);
            float halfHeight;
            if (orthographic)
            {
                halfHeight = orthographicSize;
            }
            else
            {
                // Points behind the camera are mirrored like a projection would; z keeps its sign.
                halfHeight = HalfHeightAt(Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z);
            }
            float halfWidth = halfHeight * aspect;
            return new Vector3(local.x / halfWidth * 0.5f + 0.5f, local.y / halfHeight * 0.5f + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeightAt(position.z);
            float halfWidth = halfHeight * aspect;
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfWidth, (position.y - 0.5f) * 2f * halfHeight, position.z);
            return CameraToWorld(local);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            float w = r.width > 0f ? r.width : 1f;
            float h = r.height > 0f ? r.height : 1f;
            return new Vector3((position.x - r.x) / w, (position.y - r.y) / h, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 onNear = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            if (orthographic)
            {
                return new Ray(onNear, transform.rotation * Vector3.forward);
            }
            Vector3 atOne = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(onNear, atOne - transform.position);
        }

        // The ray starts on the near plane and goes through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }
    }
}
