/*
 * Reports which textures listed in the build are currently loaded. Start reads a text asset of
 * asset paths, one per line, and keeps the bare names of the png and jpg entries. The Get Textures
 * button matches every loaded Texture by name against that list and shows the matches as one
 * tab-separated line. The other buttons force a garbage collection and unload unused assets, or
 * load scene 0.
 */
using UnityEngine;

using System.Collections.Generic;

using System;

public class TextureTracker : MonoBehaviour {

public TextAsset assetsInBuild;

List<string> textures = new List<string> ();
List<string> memoryTextures = new List<string> ();

string finalTextures = string.Empty;

	// Use this for initialization
	void Start () {

		string[] files = assetsInBuild.text.Split ('\n');

		Debug.Log (files.Length);

		foreach (string a in files) {
			if(a.EndsWith("png") || a.EndsWith("jpg") || a.EndsWith("jpeg"))
			{
				// Splitting on slashes and dots makes the second-to-last piece the file name, so
				// Art/ui/icon.png yields icon.
				string[] endNames = a.Split('/','.');
				textures.Add(endNames[endNames.Length-2]);
			}
		}
	}

	void OnGUI()
	{
		GUILayout.BeginArea (new Rect (0, 0, Screen.width*.85f, Screen.height));
		if (GUILayout.Button ("Garbage Collection", GUILayout.Height (50), GUILayout.MaxWidth (250)))
		{
			GC.Collect();
			Resources.UnloadUnusedAssets();
		}

		if (GUILayout.Button ("Get Textures", GUILayout.Height (50), GUILayout.MaxWidth (250))) {
			memoryTextures.Clear ();
			Texture[] allTextures = Resources.FindObjectsOfTypeAll (typeof(Texture)) as Texture[];

			Debug.Log (allTextures.Length);

			foreach (Texture a in allTextures) {

				if (textures.Contains (a.name))
					memoryTextures.Add (a.name);
			}

			finalTextures = string.Empty;

			foreach(string a in memoryTextures)
			{
				finalTextures += " \t " + a;
			}

			Debug.Log(finalTextures);
		}

		if (GUILayout.Button ("Custom Action ", GUILayout.Height (50), GUILayout.MaxWidth (250))) 
		{
			Application.LoadLevel(0);
		}

		GUI.color = Color.black;
		GUI.skin.label.fontSize = 50;

		GUILayout.Label (finalTextures);
		

		GUILayout.EndArea ();
	}
}
