// Stand-in for the Unity engine's Input (keys, mouse, touches, gyroscope) fed by the host; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        Escape,
        A, D, O, P, S, W,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow,
        Mouse0,
        Mouse1,
        Mouse2
    }

    public struct Touch
    {
        public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase)
        {
            this.fingerId = fingerId;
            this.position = position;
            this.deltaPosition = deltaPosition;
            this.phase = phase;
            deltaTime = 0f;
            tapCount = 1;
        }

        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }

        // Seconds since the touch last changed; filled with the frame step when the host leaves it 0.
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }

        // The host sets the rate it wants the code to read.
        public Vector3 rotationRateUnbiased { get; set; }
    }

    // Keys, mouse and touches come from the host: it sets them before a frame and Host.Frame calls
    // BeginFrame first, which makes them current for that frame.
    public static class Input
    {
        private const float MouseAxisSensitivity = 0.1f;

        private static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        private static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        private static Touch[] pendingTouches;
        private static Touch[] currentTouches = new Touch[0];


        private static Vector3 mousePos;
        private static Vector3 previousMousePos;
        private static bool mouseDown;
        private static bool previousMouseDown;
        private static bool mouseFromTouch;

        private static Gyroscope gyroscope = new Gyroscope();

        // Host side

        // GetKeyDown(key) is true during the next frame only.
        public static void SimulateKeyDown(KeyCode key)
        {
            pendingKeys.Add(key);
        }

        // The touches of the next frame (the last call before the frame wins). As on a device, the
        // first touch also moves the mouse and holds its left button while it is not ended.
        public static void SimulateTouches(params Touch[] touches)
        {
            pendingTouches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
        }

        internal static void BeginFrame()
        {
            keysDown = new HashSet<KeyCode>(pendingKeys);
            pendingKeys.Clear();

            currentTouches = pendingTouches ?? new Touch[0];
            pendingTouches = null;
            for (int i = 0; i < currentTouches.Length; i++)
            {
                if (currentTouches[i].deltaTime <= 0f)
                {
                    currentTouches[i].deltaTime = Host.FrameStep;
                }
            }

            previousMousePos = mousePos;
            previousMouseDown = mouseDown;
            if (currentTouches.Length > 0)
            {
                Touch first = currentTouches[0];
                mousePos = first.position;
                mouseDown = first.phase != TouchPhase.Ended && first.phase != TouchPhase.Canceled;
                mouseFromTouch = true;
            }
            else if (mouseFromTouch)
            {
                mouseDown = false;
                mouseFromTouch = false;
            }
        }

        // Called by Host.Reset; also puts the device's settings (Screen, audio listener, gravity...)
        // back to their defaults.
        internal static void Reset()
        {
            pendingKeys.Clear();
            keysDown = new HashSet<KeyCode>();
            pendingTouches = null;
            currentTouches = new Touch[0];
            mousePos = Vector3.zero;
            previousMousePos = Vector3.zero;
            mouseDown = false;
            previousMouseDown = false;
            mouseFromTouch = false;
            gyroscope = new Gyroscope();
            DeviceState.Reset();
        }

        // What the code reads

        public static Touch[] touches
        {
            get { return (Touch[])currentTouches.Clone(); }
        }

        public static int touchCount
        {
            get { return currentTouches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= currentTouches.Length)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return currentTouches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            if (key == KeyCode.Mouse0)
            {
                return GetMouseButtonDown(0);
            }
            return keysDown.Contains(key);
        }

        public static Vector3 mousePosition
        {
            get { return mousePos; }
        }

        // Only the left button (0) is fed by the host.
        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown && !previousMouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !mouseDown && previousMouseDown;
        }

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Mouse X":
                    return (mousePos.x - previousMousePos.x) * MouseAxisSensitivity;
                case "Mouse Y":
                    return (mousePos.y - previousMousePos.y) * MouseAxisSensitivity;
                case "Mouse ScrollWheel":
                case "Horizontal":
                case "Vertical":
                    return 0f;
                default:
                    throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
        }

        public static Gyroscope gyro
        {
            get { return gyroscope; }
        }
    }
}
