/// <summary>
/// Centralized SFX data for Antimatter Twist tool
/// </summary>
public class AntimatterTwistSFX
{
    /// <summary>
    /// Asset paths held as string constants; ABTTutorialTwist passes the narrator2 path as a
    /// literal string rather than through this constant.
    /// </summary>
    public const string antimatterMusicPath = "General/Audio/EpisodeGlobalSFX/antimatter_music";

    /// <summary>
    /// These narration paths share the General/Audio/Tools folder with the tutorials' move-tool
    /// sound.
    /// </summary>
    public const string antimatterNarrator1 = "General/Audio/Tools/ab_antimatter_narrator1";
    public const string antimatterNarrator2 = "General/Audio/Tools/ab_antimatter_narrator2";
    public const string antimatterPlaceAndHold = "General/Audio/Tools/ab_antimatter_placeandhold";

    public const string ab_antimatter_twisttoreveal = "General/Audio/Tools/ab_antimatter_twisttoreveal";
    public const string ab_antimatter_twisttogoback = "General/Audio/Tools/ab_antimatter_twisttogoback";
}
