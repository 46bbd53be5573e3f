/// <summary>
/// Which weak spot the shooter HUD shows as the one to hit. None (the default) shows no icon.
/// </summary>
public enum TargetType
{
	None,
	Fist,
	Track,
	Spinner
}
