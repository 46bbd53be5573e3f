using UnityEngine;

/// <summary>
/// This holds our instruction data specific to each episode, some episodes will not have this data
/// in which case we'll just take our user straight through to the end screen 
/// </summary>

[System.Serializable]
public class EpisodeRewards 
{
	/// <summary>
	/// The managers never read this; entries are found by position in the array (episode ID minus
	/// 1).
	/// </summary>
	public int episodeID;			//the episode ID attached to this instruction set
	
	//This is the generic filename (Instruction) and the following number are appended onto it
	//then we just iterate throug the count of instructions
	// attached to this episode
	public string path;				//the path to our instruction textures (this may end up being the same path for all episodes)
	/// <summary>
	/// Numbered pages run from 1 to textureCount inclusive.
	/// </summary>
	public int textureCount;		//how many total instructions we have
	public string texturePrefix;	//the prefix to our file name before the number
	
	public string startTexture;		//the name of our start screen instructions
	[HideInInspector]
	public int currentImage;		//the current instruction image we're viewing, starts at 0 then begins on whichever is first (usually 1)
	[HideInInspector]
	public bool started;			//indicateds if we have hit the 'start instructions' button yet
}
