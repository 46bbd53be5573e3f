// Enums

using UnityEngine;

public class Enums
{	
	/// <summary>
	/// Members take implicit values from 0, so SFX is 0 and DEFAULT is 5; the first three names
	/// match the layer strings that DeflectorMinigame passes as literals.
	/// </summary>
	public enum SoundLayers { SFX, BACKGROUND, VO, MUSICBED, GUI_SOUNDS, DEFAULT }	
	public enum EaseInOut { EASEIN, EASEOUT, EASEINBACK, NONE }   
	public enum ComicPanelDefaultOutroTypes { FADE_OUT, AWAY_FROM_CAMERA, SWIPE_OFFSCREEN_RIGHT, SWIPE_OFFSCREEN_LEFT, SWIPE_OFFSCREEN_UP, SWIPE_OFFSCREEN_DOWN }
	public enum ComicPanelDefaultIntroTypes { FROM_BEHIND_CAMERA, FADE_IN, FROM_LEFT_FADE_IN, FROM_RIGHT_FADE_IN, FROM_TOP_FADE_IN, FROM_TOP_LEFT_FADE_IN, FROM_BOTTOM_FADE_IN, SCALE_UP_FADE_IN }
	public enum CharacterCalls { REACHED_ENVIRONMENT_EDGE, REACHED_CAMERA_LIMIT }
    /// <summary>
    /// CALLBACK_ONE has the value 0, so each name is one above its numeric value, and
    /// CALLBACK_DEFAULT is 10.
    /// </summary>
    public enum PanelManagerCallbacks { CALLBACK_ONE, CALLBACK_TWO, CALLBACK_THREE, CALLBACK_FOUR, CALLBACK_FIVE, CALLBACK_SIX, CALLBACK_SEVEN, CALLBACK_EIGHT, CALLBACK_NINE, CALLBACK_TEN, CALLBACK_DEFAULT }

    public enum EnvironmentCalls { REACHED_ENVIRONMENT_EDGE }

    /// <summary>
    /// HANDLE_ONE is 0 and HANDLE_DEFAULT is 4.
    /// </summary>
    public enum PanelGroupHandlers { HANDLE_ONE, HANDLE_TWO, HANDLE_THREE, HANDLE_FOUR, HANDLE_DEFAULT }
}
