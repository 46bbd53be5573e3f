using System;

/// <summary>
/// One zone of the episode intro map: the map location that the intro animates for its episode.
/// </summary>
[Serializable]
public class LocationZone {
	public MapLocation locationZone;
}
