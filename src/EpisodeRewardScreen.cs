using UnityEngine;

/// <summary>
/// For is as basic as possible, we don't need any interacive logic for this screen as its just a 
/// simple story. This may change and if so we will extend it but for now its simply a holder for our
/// texture
/// </summary>

public class EpisodeRewardScreen : MonoBehaviour 
{
	public UITexture instructionTexture;
	
	private void OnDestroy()
	{
		instructionTexture = null;
		// Every page that is destroyed runs this clean-up, so it happens on each swipe.
		PersistentData.Instance.CleanUpMemory();
	}
}
