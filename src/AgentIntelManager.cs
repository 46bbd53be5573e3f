/*
 * Tracks the intel item on the current comic page and, when collected, shows its details and
 * records it as an episode/page pair in a list saved to an XML file. RegisterActiveIntel must come
 * before IntelFound or CollectIntel, since both use the registered item, and ClearActiveIntel ends
 * that item's turn. Init loads the saved list into the static collectedIntel field, which the
 * collect, check, unlock and clear methods all read or replace. Listeners of OnIntelFound and
 * OnIntelCleared receive the episode and page taken from PersistentData.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Agent intel manager
/// 
/// Manages AgentIntel for Gameplay and clearing at the correct time
/// 
/// </summary>

public class AgentIntelManager
{
    internal const string XML_SAVE_NAME = "AgentIntel.xml";

    public static event IntelEvent OnIntelFound;
    public static event IntelEvent OnIntelCleared;
    
    private const string TOOL_KEY_AFFIX = "toolid";
    
    /// <summary>
    /// In the editor a relative folder is used; on a device it is Unity's persistent data folder,
    /// so the XML survives app restarts.
    /// </summary>
    private static string XML_SAVE_PATH
    {
        get { return Application.isEditor ? "PersistentData" : Application.persistentDataPath; }
    }

    private const string toolIconZoomSpriteName = "ToolIcon_telephoto";
    private const string toolIconAnalzyerSpriteName = "ToolIcon_analyzer";
    private const string toolIconXraySpriteName = "ToolIcon_xray";
    private const string toolIconTelephotoSpriteName = "ToolIcon_telephoto";
    private const string toolIconScannerSpriteName = "ToolIcon_scanner";
    private const string toolIconNightVisionSpriteName = "ToolIcon_nightvision";

    /// <summary>
    /// Set only through RegisterActiveIntel; IntelFound and CollectIntel dereference it without a
    /// null check.
    /// </summary>
    private static IntelItem _activeIntelItem;

    public static void Init()
    {
        GetCollectedIntel();
    }

    public static void IntelFound()
    {
        _activeIntelItem.Reveal();
    }

    /// <summary>
    /// Shows the intel panel, saves the page if it is new, raises OnIntelFound, updates progress
    /// and logs an analytics event, in that order.
    /// </summary>
    public static void CollectIntel()
    {
        AgentIntel intel = GetIntelProperties();
        // The panel is shown every time, even when this page was already collected.
        DisplayIntel(_activeIntelItem.itemIntelType, intel.episodeNumber, intel.episodePage);

        //This check stops the event listner from adding the item twice
        if (!CheckForCollectedIntel(intel.episodeNumber, intel.episodePage))
        {
            collectedIntel.Add(intel);
            // The whole list is rewritten after each new entry, so the file always matches memory.
            ElletecXMLSerializer.SerializeToXML(XML_SAVE_PATH, XML_SAVE_NAME, collectedIntel);    
        }
        
        // Raised for repeat collections too, not only for new entries.
        if (OnIntelFound != null) OnIntelFound(intel);

        //Update game data manager with intel count.
        float page = 0;
        // Counts every GAMEPLAY page in the current sequence; with pages [INTRO, GAMEPLAY,
        // GAMEPLAY] the progress value is 2.
        foreach (var item in PageSequenceController.Instance.pageSequence.pageObjects)
        {
            if (item.pageType == PageType.GAMEPLAY) page++;
        }
        GameDataManager.Instance.SetIntelCollectedProgress(PersistentData.currentComicEpisodeID, page);

        // Flurry analytics
        var parameters = new Dictionary<string, string>();
        parameters["Page"] = intel.episodePage.ToString();

        ElletecFlurryManager.logEventWithParameters("Clue_Ep" + PersistentData.currentComicEpisodeID, parameters);
    }


    public static void RegisterActiveIntel(IntelItem item)
    {
        _activeIntelItem = item;
    }

    public static IntelItem activeIntelItem
    {
        get { return _activeIntelItem; }
    }

    public static List<AgentIntel> collectedIntel = new List<AgentIntel>();

    /// <summary>
    /// The event is raised first, with the current episode and page, and even when no item is
    /// registered; only then is the item de-initialised.
    /// </summary>
    public static void ClearActiveIntel()
    {
        if (OnIntelCleared != null) OnIntelCleared(GetIntelProperties());

        if (_activeIntelItem != null)
        {
            _activeIntelItem.DeInit();
        }

        _activeIntelItem = null;
    }

    /// <summary>
    /// Uses the episode and page from PersistentData, not from the registered item.
    /// </summary>
    private static AgentIntel GetIntelProperties()
    {
        return new AgentIntel
        {
            episodeNumber = PersistentData.currentComicEpisodeID,
            episodePage = PersistentData.currentComicEpisodePage
        };
    }

    private static void DisplayIntel(IntelType toolType, int episodeNumber, int pageNumber)
    {
        IntelProperties intelProperties = new IntelProperties();
        // Pages are zero-based here, so episode 3, page 0 gives "e3p1".
        string intelImageID = "e" + episodeNumber + "p" + (pageNumber + 1).ToString();
        intelProperties.intelImageID = intelImageID;

        //Set tool
        if (toolType == IntelType.ANALYZER)
        {
            intelProperties.toolIconSprite = toolIconAnalzyerSpriteName;
            intelProperties.toolDialogueKey = IntelType.ANALYZER.ToString().ToLower() + TOOL_KEY_AFFIX;
        }
        if (toolType == IntelType.XRAY)
        {
            intelProperties.toolIconSprite = toolIconXraySpriteName;
            intelProperties.toolDialogueKey = IntelType.XRAY.ToString().ToLower() + TOOL_KEY_AFFIX;
        }
        if (toolType == IntelType.ZOOM)
        {
            intelProperties.toolIconSprite = toolIconTelephotoSpriteName;
            intelProperties.toolDialogueKey = IntelType.ZOOM.ToString().ToLower() + TOOL_KEY_AFFIX;
        }
        // These three types use fixed dialogue keys instead of the lower-cased enum name.
        if (toolType == IntelType.NIGHTVISION)
        {
            intelProperties.toolIconSprite = toolIconNightVisionSpriteName;
            intelProperties.toolDialogueKey = "ultravisiontoolid";
        }
        if (toolType == IntelType.SCANNER)
        {
            intelProperties.toolIconSprite = toolIconScannerSpriteName;
            intelProperties.toolDialogueKey = "scannertoolid";
        }
        if (toolType == IntelType.TELEPHOTO)
        {
            intelProperties.toolIconSprite = toolIconTelephotoSpriteName;
            intelProperties.toolDialogueKey = "zoomtoolid";
        }

        // For "e3p1" the keys are "e3p1intelname" and "e3p1inteldesc".
        intelProperties.intelNameKey = intelImageID + "intelname";
        intelProperties.intelDescriptionKey = intelImageID + "inteldesc";

        // Built from the same episode and one-based page as the image id, so the path ends in
        // "e3p1inteldesc".
        string audioFileLocation = "General/Audio/IntelDescriptions/" + "e" + episodeNumber + "p" + (pageNumber + 1) + "inteldesc";
        intelProperties.audioFilePath = audioFileLocation;

        IntelCollectorDisplay.DisplayIntel(intelProperties);
    }

    /// <summary>
    /// Replaces the in-memory list with the file contents; Init calls this.
    /// </summary>
    public static List<AgentIntel> GetCollectedIntel()
    {
        collectedIntel = ElletecXMLSerializer.DeserializeFromXML<List<AgentIntel>>(XML_SAVE_PATH, XML_SAVE_NAME);
        return collectedIntel;
    }

    /// <summary>
    /// Linear scan for an entry matching both episode and page.
    /// </summary>
    public static bool CheckForCollectedIntel(int episodeNumber, int pageNumber)
    {
        // When the list is null, the null list is written to the file and reloaded before
        // reporting "not collected".
        if (collectedIntel == null)
        {   
            //This is if  the player skiped this episode we don't have to check for intel.
            ElletecXMLSerializer.SerializeToXML(XML_SAVE_PATH, XML_SAVE_NAME, collectedIntel);
            collectedIntel = GetCollectedIntel();
            return false;
        }

        for (int i = 0; i < collectedIntel.Count; i++)
        {
            if (collectedIntel[i].episodeNumber == episodeNumber)
            {
                if (collectedIntel[i].episodePage == pageNumber)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Adds every gameplay page of the current episode to the list, keeping intel from other
    /// episodes in the save.
    /// </summary>
    public static void UnlockEpisodeIntel()
    {
        List<PageObject> pages  = PageSequenceController.Instance.pageSequence.pageObjects;
        
        if (collectedIntel == null) collectedIntel = new List<AgentIntel>();

        for (int i = 0; i < pages.Count; i++)
        {
            // The index i counts every page in the sequence, so it is stored as the page number;
            // pages [INTRO, GAMEPLAY, GAMEPLAY] add pages 1 and 2, and pages already in the list
            // are skipped.
            if (pages[i].pageType == PageType.GAMEPLAY && !CheckForCollectedIntel(PersistentData.currentComicEpisodeID, i))
            {
                AgentIntel newIntelObject = new AgentIntel();
                newIntelObject.episodeNumber = PersistentData.currentComicEpisodeID;
                newIntelObject.episodePage = i;
                collectedIntel.Add(newIntelObject);
            }
        }

        // Saved once after the loop rather than per page.
        ElletecXMLSerializer.SerializeToXML(XML_SAVE_PATH, XML_SAVE_NAME, collectedIntel);
    }

    public static void ClearIntel()
    {
        ElletecXMLSerializer.DestroySerializedXML(XML_SAVE_PATH, XML_SAVE_NAME);
        // An empty list rather than null, so later checks scan normally instead of taking the null
        // path.
        collectedIntel = new List<AgentIntel>();

    }

    public delegate void IntelEvent(AgentIntel intel);
}

/// <summary>
/// One collected intel record; the episode and page pair identifies it and is what gets written to
/// the XML.
/// </summary>
public class AgentIntel
{
    public int episodeNumber;
    public int episodePage;

}
