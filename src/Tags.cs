/// <summary>
/// Holds the tag string used for agent tool objects.
/// </summary>
public class Tags
{
	public static string AGENT_TOOL = "AgentTool";
	
}
