/// <summary>
/// Custom gadgets an intel item can ask for. Each name must equal an ABTType name, since
/// ABTCalibrationCustomIntel matches the two enums by ToString().
/// </summary>
public enum ABTGadgetBuilderType
{
	CUSTOM_TOOL_A,
	CUSTOM_TOOL_B,
	CUSTOM_TOOL_C,
	CUSTOM_TOOL_D,
	CUSTOM_TOOL_E
}
