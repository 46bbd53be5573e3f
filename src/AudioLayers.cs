/*
 * Collects six audio layer names as string constants, one fixed value per layer.
 */
using UnityEngine;


public class AudioLayers
{
	public const string SFX = "SFX";
	public const string BACKGROUND = "BACKGROUND";
	public const string VO = "VO";
	public const string MENU = "MENU";
	public const string DEFAULT = "DEFAULT";
	public const string MUSICBED = "MUSICBED";
}
