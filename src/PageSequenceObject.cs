/*
 * Describes one comic episode: its location, episode ID, start page, source directory and ordered
 * page list.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class PageSequenceObject
{
    public Location _comicLocation;
    public int comicEpisodeID;
    public int startPage;
    public Object sourceDirectory;
    public string directoryPath = string.Empty;
    public List<PageObject> pageObjects = new List<PageObject>();

    public Location comicLocation
    {
        get { return _comicLocation; }
        set
        {
            // Setting the location also sets the episode ID to the location's numeric enum value,
            // keeping the two in step.
            _comicLocation = value;
            comicEpisodeID = (int) _comicLocation;
        }
    }
}
