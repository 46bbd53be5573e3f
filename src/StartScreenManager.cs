using UnityEngine;
using System.Collections;

/**
 * This class controls the start screen, and inherits from MenuHandlerBaseClass.
 */
public class StartScreenManager : MenuHandlerBaseClass 
{

	// Resource Paths
	private const string welcomeClipResourcePath = "General/Audio/Name Select/start_screen_welcome";
	
	// References to child classes
	public StartScreenCenterView center;
	public StartScreenFooter footer;
	public StartScreenHeader header;

    public UILabel agentNameText;
	
	public static StartScreenManager instance;

	[HideInInspector]
	public bool selectingName;
	
	/**
	 * This function sets the instance of StartScreenManager, and initializes the center, header class and registers them.
	 */
	void Start () 
	{
		// The first manager keeps the static; a second one never overwrites it.
		if(instance == null)
		{
			instance = (StartScreenManager)gameObject.GetComponent<StartScreenManager>();
		}
		
		// Children are set up before callbacks so their references are ready.
		center.Init();
		header.Init();
		
		RegisterCallbacks();
		
		TurnOn();
	}
	
	/**
	 * This function destroys the instance reference of StartScreeManager, and unregisters callbacks.
	 */
	void OnDestroy()
	{		
		instance = null;
		UnRegisterCallbacks();
	}
	
	/**
	 * This function intiates the fading and destruction of the StartScreenManager elements when leaving the screen.
	 */
	public override void OutroMenu(EventDelegate callback)
	{
		// Only the center fade receives the callback; footer and header slides report nothing.
		center.FadeOutScreen(callback);		
		footer.SlideDown();
		header.SlideUp();
	}
	
	/**
	 * This function intiates the fading the StartScreenManager elements when entering the screen, and plays an audio clip.
	 */
	void TurnOn()
	{
		center.FadeInScreen();
		header.SlideDown();
		footer.SlideUp();
		StartCoroutine(PlayWelcomeSound());
	}
	
	void RegisterCallbacks()
	{
		UIEventListener.Get(footer.doneButton).onClick += OnDoneClicked;
	}
	
	void UnRegisterCallbacks()
	{
		UIEventListener.Get(footer.doneButton).onClick -= OnDoneClicked;
	}
	
	/// <summary>
	/// Without a name nothing is saved and the screen stays.
	/// </summary>
	void OnDoneClicked(GameObject button)
	{
        if (CheckNameSelected())
        {
            RunSaveProtocol();
            MainMenuManager.instance.StartScreenDoneClicked();
        }

	}

	void OnSettingsClicked(GameObject button)
	{
	}
	
	void RunSaveProtocol()
	{
		GameDataManager.Instance.SetAgentName(agentNameText.text);
	}

	/// <summary>
	/// A 0.4 s wait delays the welcome voice until the screen has started fading in.
	/// </summary>
	IEnumerator PlayWelcomeSound()
	{		
		yield return new WaitForSeconds(.40f);
		ElletecAudioController.CreateSound("welcome", Enums.SoundLayers.VO.ToString(), welcomeClipResourcePath, null, null, false, 1f, true, null);
	}

    /// <summary>
    /// Reads the manager's own label, not the center view's.
    /// </summary>
    public bool CheckNameSelected()
    {
        if (agentNameText.text == string.Empty)
        {
            return false;
        }

        return true;
    }
}
