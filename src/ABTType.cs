/// <summary>
/// Physical tools the player lays on the screen. The deflector game uses SPYDER or DRILLEX, the
/// intel finder PROJECTOR or WINDOW, the twist ANTIMATTER. CUSTOM_TOOL_A to CUSTOM_TOOL_E are
/// matched to ABTGadgetBuilderType by name, so those names must stay equal in both enums.
/// </summary>
public enum ABTType
{
	SPYDER,
	DRILLEX,
	PROJECTOR,
	WINDOW,
	ANTIMATTER,
	CUSTOM_TOOL_A,
	CUSTOM_TOOL_B,
	CUSTOM_TOOL_C,
	CUSTOM_TOOL_D,
	CUSTOM_TOOL_E
}
