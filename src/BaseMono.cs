using UnityEngine;

public class BaseMono : MonoBehaviour
{
	// Set while the subclass's animation runs; AnimationModifierBase reads it in its frame loop.
	// PanelManagerBase declares its own public isPlaying, which hides this one.
	protected bool isPlaying;

	/// <summary>
	/// Local position and scale are saved before parenting and restored after, so the prefab's own
	/// values apply relative to the new parent.
	/// </summary>
	public static GameObject CreateGameObjectFromPrefab(GameObject prefab, Transform parent)
	{
		GameObject go = Instantiate(prefab) as GameObject;
		Vector3 posRef = go.transform.localPosition;
		Vector3 scaleRef = go.transform.localScale;
		go.name = prefab.name;
		go.transform.parent = parent;
		go.transform.localScale = scaleRef;
		go.transform.localPosition = posRef;
		
		return go;
	}
}
