/// <summary>
/// How the player says the deflector tool lies on the screen.
/// </summary>
public enum DeflectorOrientation
{
	VERTICAL,
	HORIZONTAL
}
