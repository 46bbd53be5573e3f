/*
 * On-screen debug buttons for memory checks: log loaded textures whose names appear in
 * textturesinBuild, force a garbage collection, unload unused assets over several frames, and
 * destroy Panel. str1 is drawn in the lower-left quarter of the screen.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

public class OptimizationScript : MonoBehaviour
{
	string str1 = string.Empty;
    public List<string> textturesinBuild;
	public GameObject Panel;
	void OnGUI()
	{
		if (GUI.Button(new Rect(0, 0, 100, 100), "GetTextures" ))
		{
			// FindObjectsOfTypeAll also returns textures that are loaded but not in the scene.
			Texture[] textures = (Texture[])Resources.FindObjectsOfTypeAll(typeof(Texture));
			
			
			
			foreach (Texture texture in textures)
			{
				if (textturesinBuild.Contains(texture.name))
				{
					Debug.Log(texture.name);
				}
			}
		}

		if (GUI.Button(new Rect(200, 0, 100, 100), "Collect" ))
		{
			System.GC.Collect();
		}

		if (GUI.Button(new Rect(100, 0, 100, 100), "GetObjects" ))
		{

			StartCoroutine(UnloadAssets());
		}

		if (GUI.Button(new Rect(500, 0, 100, 100), "GetObjects" ))
		{

			Destroy(Panel);
		}

		GUI.color = Color.black;
		GUILayout.BeginArea(new Rect(0, Screen.height/2, Screen.width/2, Screen.height/2));
		GUILayout.Label(str1);
		GUILayout.EndArea();
	}

	IEnumerator UnloadAssets()
	{
		AsyncOperation async = Resources.UnloadUnusedAssets();
		
		while (!async.isDone)
		{
			Debug.Log("Removing");
			// Polls the unload operation once per physics step, logging each time until it reports
			// done.
			yield return new WaitForFixedUpdate();
		}
	}
}
