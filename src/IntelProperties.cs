/*
 * Plain data holders: UILabel slots for the tool dialogue and the intel name and description, plus
 * string keys and paths for one intel item.
 */
using UnityEngine;

[System.Serializable]
public class DynamicLabels
{
	public UILabel toolDialogue;
	public UILabel intelName;
	public UILabel intelDescription;
}

public class IntelProperties
{
	public string intelImageID;
	public string toolDialogueKey;
	public string intelNameKey;
	public string intelDescriptionKey;
	public string toolIconSprite;
	public string audioFilePath;
}
