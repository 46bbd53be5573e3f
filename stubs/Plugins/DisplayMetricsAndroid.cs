// Stand-in for DisplayMetricsAndroid (a device's display metrics), read from the engine stand-in's Screen.dpi; not the snippet's code.
using UnityEngine;

public static class DisplayMetricsAndroid
{
    // Dots per inch, rounded, as the device reports it.
    public static int DensityDPI
    {
        get { return Mathf.RoundToInt(Screen.dpi); }
    }

    // The scale against the 160 dpi baseline (1 at 160 dpi, 2 at 320 dpi).
    public static float Density
    {
        get { return Screen.dpi / 160f; }
    }
}
