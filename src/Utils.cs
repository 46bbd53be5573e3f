using UnityEngine;

public static class Utils
{
	/// <summary>
	/// Finds the active GameObject named gameObjectName and returns its component of type T, or
	/// null when there is no such object or it has no such component.
	/// </summary>
	public static T GetComponent<T>(string gameObjectName) where T : Component
	{
		GameObject go = GameObject.Find(gameObjectName);
		if (go == null)
		{
			return null;
		}
		
		return go.GetComponent<T>();
	}
}
