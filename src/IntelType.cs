/// <summary>
/// Tool that reveals an intel item. XRAY, ANALYZER and ZOOM are the on-screen tools; NIGHTVISION,
/// SCANNER and TELEPHOTO are found with a physical tool. The lower-case names build localisation
/// keys (e.g. "xraytoolid"), so they must not be renamed.
/// </summary>
public enum IntelType
{
	XRAY,
	ANALYZER,
	ZOOM,
	NIGHTVISION,
	SCANNER,
	TELEPHOTO
}
