/*
 * Resource paths of calibration sound clips; SuccessAudio plays the success and confirmed clips.
 */
using UnityEngine;

public class CalibrationSFX
{
	public const string CalibrationSuccessSFX = "General/Audio/Tools/LUAPowerbrickIdea1";
	public const string ab_move_tool = "General/Audio/Tools/ab_move_tool";
	public const string antimatterNarrator2 = "General/Audio/Tools/ab_antimatter_narrator2";
	public const string ab_confirmed = "General/Audio/Tools/ab_confirmed";
	public const string ab_confirmed_antimatter = "General/Audio/Tools/ab_confirmed_antimatter";

}
