/*
 * Static entry point that spawns, tracks and closes the single active search tool. SelectTool
 * loads the prefab for the requested type unless the active tool is already that type. CloseTool
 * runs the active tool's outro; when the outro finishes, the stored callback runs and the shared
 * state is cleared.
 */
using UnityEngine;

public class AgentToolController : MonoBehaviour
{
	public delegate void OnCloseComplete();
	private const string XRAY_TOOL_PATH = "General/Prefabs/Agent Tools/Agent Tool - XRay";
	private const string ANALYZER_TOOL_PATH = "General/Prefabs/Agent Tools/Agent Tool - ANALYZER";
	private const string ZOOM_TOOL_PATH = "General/Prefabs/Agent Tools/Agent Tool - ZOOM";

	private const string SELECT_SOUND_PATH = "General/Audio/PageInteraction/lego_agents_INTEL_GUI_tool_select";
	private const string DESELECT_SOUND_PATH = "General/Audio/PageInteraction/lego_agents_INTEL_GUI_tool_deselect";

	public static bool toolSelected = false;
	public static AgentTool activeTool;

	private static int toolAnimatingCount = 0;
	private static string toolpath;
	private static OnCloseComplete closeCallback;
	
	public static void SelectTool(IntelType toolType){

		if(toolAnimatingCount > 0){
			return;
		}

		ElletecAudioController.CreateSound("SelectTool", "SFX", SELECT_SOUND_PATH, null);
		
		if(toolType == IntelType.XRAY){

			// Selecting the tool already in use only plays the select sound again.
			if(!(activeTool is AgentToolXray)){
				LaunchTool(XRAY_TOOL_PATH);
			}
			
		}else if(toolType == IntelType.ANALYZER){

			if(!(activeTool is AgentToolAnalyzer)){
				LaunchTool(ANALYZER_TOOL_PATH);
			}
			
		}else if(toolType == IntelType.ZOOM){

			if(!(activeTool is AgentToolZoom)){
				LaunchTool(ZOOM_TOOL_PATH);
			}
		}

		toolSelected = true;
	}

	public static void CloseTool(OnCloseComplete callback = null){

		ElletecAudioController.CreateSound("SelectTool", "SFX", DESELECT_SOUND_PATH, null);
		OutroActiveTool();
		// The callback is stored after the outro starts; it is read in OnOutroComplete when the
		// outro tween finishes.
		closeCallback = callback;
	}
	
	private static void LaunchTool(string toolLoadPath){

		toolSelected = true;

		// The tool is parented under the page sequence controller's object and becomes activeTool
		// before its intro starts.
		activeTool = ElletecHelper.InstantiatePrefabFromResources<AgentTool>(toolLoadPath, PageSequenceController.Instance.gameObject);
		activeTool.IntroTool(new AgentTool.IntroCompleteCallback(OnIntroComplete));
	}
	
	private static void OnIntroComplete(){

	}
	
	private static void OutroActiveTool(){

		if(activeTool != null){
			activeTool.OutroTool(new AgentTool.OutroCompleteCallback(OnOutroComplete));
		}
	}

	private static void OnOutroComplete(){

		// The callback runs before activeTool is cleared, and it is not reset, so it stays until
		// the next CloseTool replaces it.
		if(closeCallback != null){
			closeCallback();
		}

		activeTool = null;
		toolSelected = false;
	}
}
