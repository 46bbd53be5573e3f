/// <summary>
/// String keys shared by the mini-games: audio category names and tag names.
/// </summary>
public class StringConstants
{
	#region AUDIO

	/// <summary>
	/// Category names passed to AudioPlayer.PlayOneShot and SetVolumeByCategory. They match the
	/// "VO" and "SFX" audio layer names of Enums.SoundLayers.
	/// </summary>
	public static string AudioCategoryVO = "VO";
	public static string AudioCategorySFX = "SFX";

	#endregion

	#region TAGS

	/// <summary>
	/// Compared with collider.tag, so each must match a tag defined in the project's tag list.
	/// </summary>
	public static string InputTriggerSensor = "InputTriggerSensor";
	public static string InputUITag = "InputUI";

	#endregion
}
