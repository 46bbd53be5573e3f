/// <summary>
/// How long a panel's modifier runs.
/// </summary>
public enum ModifierDurationType
{
	UNTIL_PANEL_END
}
