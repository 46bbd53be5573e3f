/*
 * Wraps Resources.Load; a null or empty path gets a warning and a null result before any load is
 * tried.
 */
using UnityEngine;

public class ResourceLoader
{
	public static Object GetResource(string path)
	{
		if(!IsPathValid(path)) {
			Debug.LogWarning("[ResourceLoader] Cannot load resource from null or empty path!");
			return null;
		}

		Object ob = Resources.Load(path);
		return ob;
	}

	public static Object GetResource<T>(string path)
	{
		if(!IsPathValid(path)) {
			Debug.LogWarning("[ResourceLoader] Cannot load resource from null or empty path!");
			return null;
		}

		// Passing typeof(T) limits the load to assets of that type, but the result is still
		// returned as Object.
		Object ob = Resources.Load(path, typeof(T));
		return ob;
	}

	private static bool IsPathValid(string path)
	{
		return (path != null && path.Length > 0);
	}
}
