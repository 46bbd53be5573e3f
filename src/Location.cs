/// <summary>
/// Location of an episode on the map. The value of a location is the id of its comic episode
/// (PageSequenceObject.comicLocation), so episode N is (Location)N; HIDDEN is no episode.
/// </summary>
public enum Location {
	HIDDEN
}
