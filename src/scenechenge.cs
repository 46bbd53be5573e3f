/*
 * Keeps one instance alive across scene loads that draws a column of buttons at the right edge,
 * each loading a scene by name, plus a button that forces garbage collection and unloads unused
 * assets.
 */
using UnityEngine;

public class scenechenge : MonoBehaviour {
    static scenechenge instance;
    public string[] targetSceneDescription;
    public string description;
    public string[] targetScene;
	// Use this for initialization
	void Start () {
		if(instance == null){
			instance = this;
			DontDestroyOnLoad(gameObject);
		}else{
			// Copies started later destroy their own object, so only the first instance survives.
			Destroy(gameObject);
		}
	}
	
	void OnGUI(){
		GUILayout.BeginArea(new Rect(Screen.width*0.85f, 0f, Screen.width*0.15f, Screen.height));
		for(int i = 0; i < targetSceneDescription.Length; i++){
			if(GUILayout.Button(targetSceneDescription[i], GUILayout.Height(50f), GUILayout.MaxWidth(250f))){
				// targetScene is indexed in step with targetSceneDescription, so it needs at least
				// as many entries.
				Application.LoadLevel(targetScene[i]);
			}
		}
		
		if(GUILayout.Button("Clean up", GUILayout.Height(50f), GUILayout.MaxWidth(250f))){
			System.GC.Collect();
			Resources.UnloadUnusedAssets();
		}
		
		GUILayout.EndArea();
	}
}
