/*
 * Holds the start screen's name button and selected-name label. DisableMainButtons and
 * EnableMainButtons switch the button's collider together with StartScreenManager.selectingName.
 * The selected name is whatever the label shows, and an empty label counts as no selection.
 * GetNameList builds AgentNameList entries from numbered localization keys.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * This class serves as the central view controller for the StartScreenManager.cs class.
 */
public class StartScreenCenterView : CenterSreenBaseClass {

	
	private const string nameContainerPath = "General/Prefabs/General/GUI/Start Screen Prefabs/Name Container";
	private const string activeNameContainerPath = "General/Prefabs/General/GUI/Start Screen Prefabs/Active Name Panel";
	private const string nameKey = "start_screen_name_";
	private const float minSliderY = 215f;
	private const float nameContainerPadding = -64f;
	private const int totalNumberOfNames = 51;
	private const float dragSpeed = .25f;
	private const int maxNumberOfConatinersInFrame = 8;
	private const float namePanelFadeTime = .75f;
	
	public GameObject nameButton;
	
	public UILabel nameLabel;
		
	private List<AgentNameList> nameList = new List<AgentNameList>();

	public void Init()
	{
	}
	
	public void DisableMainButtons()
	{
		nameButton.collider.enabled = false;
		StartScreenManager.instance.selectingName = true;
	}
	
	public void EnableMainButtons()
	{
		nameButton.collider.enabled = true;
		StartScreenManager.instance.selectingName = false;
	}

    /// <summary>
    /// Only an exactly empty label counts as unselected; a whitespace-only label is treated as a
    /// name.
    /// </summary>
    public bool CheckNameSelected()
    {
        if(nameLabel.text == string.Empty)
        {
            return false;
        }

        return true;

    }

	public string GetNameSelected()
	{
		return nameLabel.text;
	}

	private void GetNameList()
	{
        // Checks keys start_screen_name_0 through start_screen_name_50.
        for (int i = 0; i < totalNumberOfNames; i++)
        {
            // Keeps a key only when its lookup returns text other than the key itself.
            if (Localization.instance.Get(nameKey + i.ToString()).ToString() != (nameKey + i.ToString()).ToString())
            {
                AgentNameList temp = new AgentNameList();
                temp.agentName = Localization.instance.Get(nameKey + i.ToString());
                temp.nameKey = nameKey + i.ToString();
                nameList.Add(temp);
            }
        }
	}
}

/// <summary>
/// Pairs a name's display text with the localization key it came from.
/// </summary>
public class AgentNameList
{
    public string agentName;
    public string nameKey;
	
}
