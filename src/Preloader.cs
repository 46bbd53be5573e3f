/*
 * Shows a shared preloader panel, created on first use, that scales up from 0.4 while fading in
 * over 0.4 seconds, then runs a callback. The scene-id overload stores the scene in a static field
 * and uses StartSceneLoad as the callback, so the level loads asynchronously once the intro
 * finishes. SectionPreloadingComplete fades the panel out and needs Instance to exist.
 */
using UnityEngine;
using System.Collections;

public class Preloader : MonoBehaviour 
{
	private const string preloadPath = "General/Prefabs/General/GUI/Preloader";

	public static Preloader Instance;
	
	/// <summary>
	/// Static and shared; LoadingScene reads it and clears it after the load finishes.
	/// </summary>
	private static string sceneToLoad;
	
	private Vector3 startingScale = new Vector3(0.4f, 0.4f, 0.4f);

	private void Start()
	{
		gameObject.transform.localScale = startingScale;
		gameObject.GetComponent<UIPanel>().alpha = 0f;
	}
	
	public static void ShowSectionPreloading(EventDelegate callback)
	{ 
		if (Instance == null)
		{
			Instance = ElletecHelper.InstantiatePrefabFromResources<Preloader>(preloadPath, GameDataHelper.Instance.panelContainer.gameObject);
		}
		Instance.DisplayPreloader(callback);
	}

    public static void ShowSectionPreloading(string sceneID)
    {
        if (Instance == null)
        {
            Instance = ElletecHelper.InstantiatePrefabFromResources<Preloader>(preloadPath, GameDataHelper.Instance.panelContainer.gameObject);
        }
        sceneToLoad = sceneID;
        // Bound to this instance, so it runs when the scale tween completes.
        var callback = new EventDelegate(Instance.StartSceneLoad);
        Instance.DisplayPreloader(callback);
    }

    public static void SectionPreloadingComplete()
    {
        Instance.OutroPreloader();
    }

	public void DisplayPreloader(EventDelegate callback)
	{
	    ElletecHelper.Tween<TweenScale>(gameObject, startingScale, Vector3.one, 0.4f, CustomAnimationCurves.Instance.easeInCurve, callback);
        ElletecHelper.Tween<TweenAlpha>(gameObject, 0f, 1f, 0.4f, null, null);
	}

    public void OutroPreloader()
    {
        ElletecHelper.Tween<TweenAlpha>(gameObject, 1f, 0f, 0.4f, null, new EventDelegate(OnOutroComplete));
    }

    public void StartSceneLoad()
    {
        StartCoroutine("LoadingScene");
    }

    IEnumerator LoadingScene()
    {
        // Loads at low background priority and restores Normal after the load completes.
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        AsyncOperation asyncLoad = Application.LoadLevelAsync(sceneToLoad);
        yield return asyncLoad;
        sceneToLoad = string.Empty;
        Application.backgroundLoadingPriority = ThreadPriority.Normal;
    }

    void OnOutroComplete()
    {
    }
}
