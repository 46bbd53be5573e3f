// Stand-in for the Unity engine's Screen, SleepTimeout, TouchScreenKeyboard and SystemInfo (a tablet-like device the host can change); not Unity's code.
using System;

namespace UnityEngine
{
    // The device is an iPad-like tablet held in landscape: 1024 x 768 pixels at 132 dpi. The host may
    // change width, height and dpi through their setters (or SetResolution) before running frames.
    public static class Screen
    {
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;
        public static float dpi { get; set; } = 132f;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
    }

    // The device's settings back to their defaults; Input.Reset (called by Host.Reset) calls it.
    internal static class DeviceState
    {
        internal static void Reset()
        {
            Screen.width = 1024;
            Screen.height = 768;
            Screen.dpi = 132f;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Screen.autorotateToPortrait = true;
            Screen.autorotateToPortraitUpsideDown = true;
            Screen.autorotateToLandscapeRight = true;
            TouchScreenKeyboard.visible = false;
            TouchScreenKeyboard.area = new Rect(0f, 0f, 0f, 0f);
            SystemInfo.supportsGyroscope = true;
            AudioListener.volume = 1f;
            AudioListener.pause = false;
            Physics.gravity = new Vector3(0f, -9.81f, 0f);
            Physics2D.gravity = new Vector2(0f, -9.81f);
            Gizmos.color = Color.white;
        }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    // The on-screen keyboard; the host may show it with an area (in pixels, y from the screen top).
    public static class TouchScreenKeyboard
    {
        public static bool visible { get; set; }
        public static Rect area { get; set; }
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope { get; set; } = true;
    }
}
