using UnityEngine;

/**
 * This class controls the header container of StartScreenMaanger.cs
 */
public class StartScreenHeader : HeaderBaseClass {


	/// <summary>
	/// Column sprites are set up in the scene.
	/// </summary>
	public UISprite columnOne;
	public UISprite columnTwo;
	public UISprite columnThree;
	public UISprite columnTop;
		
	/// <summary>
	/// Base setup runs before callbacks are registered.
	/// </summary>
	public override void Init()
	{
		base.Init();
		RegisterCallbacks();
	}
	
}
