/*
 * Holds three language names as string constants.
 */
using UnityEngine;


public class Language
{
	public const string ENGLISH = "English";
	public const string GERMAN = "German";
	public const string RUSSIAN = "Russian";
}
