/*
 * Holds a sound's relative path and ID, and builds full names by prefixing
 * Character.MiniGameSoundPath or a given folder.
 */
using UnityEngine;

[System.Serializable]
public class SoundID_Path
{
	public string soundPath;
	public string soundID;
	
	public string GetSoundName()
	{
		return string.Format("{0}/{1}",Character.MiniGameSoundPath,soundPath);
	}
	
	public string GetSoundName(string path)
	{
		return string.Format("{0}/{1}",path,soundPath);
	}
}
