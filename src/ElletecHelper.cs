using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared helpers for tweens, prefab instantiation, popups, camera sizes and PlayerPrefs bools.
/// </summary>
public static class ElletecHelper
{
	//-----------------------------------------------------------------
	// Tweens
	//-----------------------------------------------------------------
	#region Tweens

	/// <summary>
	/// Tweens the alpha of a widget or panel. A null curve means linear. With deleteOnFinish the
	/// tween component removes itself once delegateMethod has run.
	/// </summary>
	public static T Tween<T>(this GameObject go, float from, float to, float duration,
		AnimationCurve curve = null, EventDelegate delegateMethod = null, float delay = 0f,
		bool deleteOnFinish = false) where T : UITweener
	{
		T newTween = AddTween<T>(go, duration, curve, delegateMethod, delay, deleteOnFinish);

		if(newTween is TweenAlpha)
		{
			TweenAlpha tweenBase = (newTween as TweenAlpha);
			tweenBase.from = from;
			tweenBase.to = to;
		}
		else
		{
			Debug.LogWarning("ElletecHelper.Tween - " + typeof(T).Name + " does not take float values");
		}

		return Play(newTween);
	}

	/// <summary>
	/// Tweens localPosition (TweenPosition), localEulerAngles (TweenRotation) or localScale
	/// (TweenScale). from and to are absolute values, not offsets.
	/// </summary>
	public static T Tween<T>(this GameObject go, Vector3 from, Vector3 to, float duration,
		AnimationCurve curve = null, EventDelegate delegateMethod = null, float delay = 0f,
		bool deleteOnFinish = false) where T : UITweener
	{
		T newTween = AddTween<T>(go, duration, curve, delegateMethod, delay, deleteOnFinish);

		if(newTween is TweenPosition)
		{
			TweenPosition tweenBase = (newTween as TweenPosition);
			tweenBase.from = from;
			tweenBase.to = to;
		}
		else if(newTween is TweenRotation)
		{
			TweenRotation tweenBase = (newTween as TweenRotation);
			tweenBase.from = from;
			tweenBase.to = to;
		}
		else if(newTween is TweenScale)
		{
			TweenScale tweenBase = (newTween as TweenScale);
			tweenBase.from = from;
			tweenBase.to = to;
		}
		else
		{
			Debug.LogWarning("ElletecHelper.Tween - " + typeof(T).Name + " does not take Vector3 values");
		}

		return Play(newTween);
	}

	/// <summary>
	/// The Vector3 tween with the duration first and every delegate of the list run when it ends.
	/// </summary>
	public static T Tween<T>(this GameObject go, float duration, Vector3 from, Vector3 to, float delay,
		List<EventDelegate> delegateMethods, AnimationCurve curve) where T : UITweener
	{
		T newTween = Tween<T>(go, from, to, duration, curve, null, delay);
		newTween.onFinished.AddRange(delegateMethods);
		return newTween;
	}

	/// <summary>
	/// Tweens the height of the UIWidget on go. Unlike Tween, the duration comes first.
	/// </summary>
	public static T TweenHeight<T>(float duration, GameObject go, int from, int to, float delay,
		AnimationCurve curve, EventDelegate delegateMethod = null) where T : UITweener
	{
		T newTween = AddTween<T>(go, duration, curve, delegateMethod, delay, false);

		if(newTween is TweenHeight)
		{
			TweenHeight tweenBase = (newTween as TweenHeight);
			tweenBase.from = from;
			tweenBase.to = to;
		}
		else
		{
			Debug.LogWarning("ElletecHelper.TweenHeight - " + typeof(T).Name + " is not a TweenHeight");
		}

		return Play(newTween);
	}

	/// <summary>
	/// Tweens the width of the UIWidget on go. Unlike Tween, the duration comes first.
	/// </summary>
	public static T TweenWidth<T>(float duration, GameObject go, int from, int to, float delay,
		AnimationCurve curve, EventDelegate delegateMethod = null) where T : UITweener
	{
		T newTween = AddTween<T>(go, duration, curve, delegateMethod, delay, false);

		if(newTween is TweenWidth)
		{
			TweenWidth tweenBase = (newTween as TweenWidth);
			tweenBase.from = from;
			tweenBase.to = to;
		}
		else
		{
			Debug.LogWarning("ElletecHelper.TweenWidth - " + typeof(T).Name + " is not a TweenWidth");
		}

		return Play(newTween);
	}

	/// <summary>
	/// Fades the UIPanel on root and every active child UIPanel together. delegateMethod runs once,
	/// on the first panel's tween. With no panel at all, root itself gets the alpha tween, so the
	/// callback still comes.
	/// </summary>
	public static void FadeUIPanels(GameObject root, float from, float to, float duration,
		AnimationCurve curve = null, EventDelegate delegateMethod = null, float delay = 0f)
	{
		UIPanel[] panels = root.GetComponentsInChildren<UIPanel>();
		if(panels.Length == 0)
		{
			Tween<TweenAlpha>(root, from, to, duration, curve, delegateMethod, delay, true);
			return;
		}

		for(int i = 0; i < panels.Length; i++)
		{
			EventDelegate panelDelegate = (i == 0) ? delegateMethod : null;
			Tween<TweenAlpha>(panels[i].gameObject, from, to, duration, curve, panelDelegate, delay, true);
		}
	}

	/// <summary>
	/// Every call gets a fresh tween component. Tweens of the same type already on the object are
	/// switched off and destroyed first, so only the new one moves it. Reusing the old component
	/// would break callers that destroy it just before tweening again (CameraRumble), and callers
	/// that start a new tween from the finish callback of the old one.
	/// </summary>
	private static T AddTween<T>(GameObject go, float duration, AnimationCurve curve,
		EventDelegate delegateMethod, float delay, bool deleteOnFinish) where T : UITweener
	{
		T[] oldTweens = go.GetComponents<T>();
		foreach(T oldTween in oldTweens)
		{
			oldTween.enabled = false;
			UnityEngine.Object.Destroy(oldTween);
		}

		T newTween = go.AddComponent<T>();
		newTween.duration = duration;
		newTween.delay = delay;
		newTween.method = UITweener.Method.Linear;
		newTween.animationCurve = (curve != null) ? curve : LinearCurve();

		if(delegateMethod != null)
		{
			newTween.onFinished.Add(delegateMethod);
		}

		// Added after the caller's delegate, so the caller still runs while the tween exists.
		if(deleteOnFinish)
		{
			newTween.onFinished.Add(new EventDelegate(delegate() { UnityEngine.Object.Destroy(newTween); }));
		}

		return newTween;
	}

	/// <summary>
	/// Puts the target at the from value straight away, so nothing shows at the old value during a
	/// delay, then plays forward. A hidden target is switched on: callers show a screen by tweening
	/// it in and hide it with SetActive(false).
	/// </summary>
	private static T Play<T>(T tween) where T : UITweener
	{
		tween.gameObject.SetActive(true);
		tween.ResetToBeginning();
		tween.PlayForward();
		return tween;
	}

	private static AnimationCurve LinearCurve()
	{
		return new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
	}
	#endregion

	//-----------------------------------------------------------------
	// Prefabs
	//-----------------------------------------------------------------
	#region Prefabs

	/// <summary>
	/// Loads a prefab from Resources, instantiates it under parent (keeping the prefab's local
	/// position and scale) and returns its component T. Returns null when nothing is at the path.
	/// </summary>
	public static T InstantiatePrefabFromResources<T>(string resourcePath, GameObject parent = null) where T : Component
	{
		GameObject prefab = ResourceLoader.GetResource(resourcePath) as GameObject;
		if(prefab == null)
		{
			Debug.LogError("ElletecHelper.InstantiatePrefabFromResources - no prefab at " + resourcePath);
			return null;
		}

		return InstantiatePrefabFromGameObject<T>(prefab, parent);
	}

	/// <summary>
	/// As above, then moves the new object to localPosition under parent.
	/// </summary>
	public static T InstantiatePrefabFromResources<T>(string resourcePath, GameObject parent, Vector3 localPosition) where T : Component
	{
		T component = InstantiatePrefabFromResources<T>(resourcePath, parent);
		if(component != null)
		{
			component.transform.localPosition = localPosition;
		}

		return component;
	}

	public static T InstantiatePrefabFromGameObject<T>(GameObject prefab, GameObject parent) where T : Component
	{
		Transform parentTransform = (parent != null) ? parent.transform : null;
		GameObject go = BaseMono.CreateGameObjectFromPrefab(prefab, parentTransform);

		return go.GetComponent<T>();
	}

	/// <summary>
	/// The prefab is loaded and instantiated at once and onLoaded is called before this returns.
	/// Nothing is called when the path holds no prefab.
	/// </summary>
	public static void InstantiatePrefabAsync<T>(string resourcePath, GameObject parent, Action<T> onLoaded) where T : Component
	{
		T component = InstantiatePrefabFromResources<T>(resourcePath, parent);
		if(component != null && onLoaded != null)
		{
			onLoaded(component);
		}
	}

	/// <summary>
	/// Creates the popup under container only when instance is null (or destroyed) and stores it
	/// in instance; an existing popup is kept as it is.
	/// </summary>
	public static void CreatePopup<T>(GameObject container, string prefabPath, ref T instance) where T : Component
	{
		if(instance == null)
		{
			instance = InstantiatePrefabFromResources<T>(prefabPath, container);
		}
	}
	#endregion

	//-----------------------------------------------------------------
	// Cameras
	//-----------------------------------------------------------------
	#region Cameras

	/// <summary>
	/// The first enabled camera on an active object with that name, or null.
	/// </summary>
	public static Camera FindCameraByName(string name)
	{
		foreach(Camera cam in Camera.allCameras)
		{
			if(cam.gameObject.name == name)
			{
				return cam;
			}
		}

		Debug.LogWarning("ElletecHelper.FindCameraByName - no camera named " + name);
		return null;
	}

	public static float GetFrustumWidth(Camera cam, GameObject atObj)
	{
		return GetFrustumBounds(cam, atObj).x;
	}

	/// <summary>
	/// Width (x) and height (y) that the camera sees at the depth of atObj, in the units atObj is
	/// placed in (its parent's local space). Under a UI root scaled to 2/768, an orthographic
	/// camera of size 1 and aspect 16:9 gives about 1365 by 768.
	/// </summary>
	public static Vector2 GetFrustumBounds(Camera cam, GameObject atObj)
	{
		if(cam == null)
		{
			Debug.LogError("ElletecHelper.GetFrustumBounds - no camera");
			return Vector2.zero;
		}

		float height;
		if(cam.orthographic)
		{
			height = 2f * cam.orthographicSize;
		}
		else
		{
			// Depth along the camera's view direction, not the straight-line distance.
			Vector3 toObject = atObj.transform.position - cam.transform.position;
			float depth = Vector3.Dot(toObject, cam.transform.forward);
			height = 2f * depth * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
		}
		float width = height * cam.aspect;

		Transform parent = atObj.transform.parent;
		Vector3 scale = (parent != null) ? parent.lossyScale : Vector3.one;

		return new Vector2(width / scale.x, height / scale.y);
	}
	#endregion

	//-----------------------------------------------------------------
	// PlayerPrefs and strings
	//-----------------------------------------------------------------
	#region PlayerPrefs and strings

	/// <summary>
	/// A bool kept as an int: 1 is true, 0 is false. A missing key gives defaultValue.
	/// </summary>
	public static bool GetBool(string prefsKey, bool defaultValue = false)
	{
		if(!PlayerPrefs.HasKey(prefsKey))
		{
			return defaultValue;
		}

		return PlayerPrefs.GetInt(prefsKey) != 0;
	}

	/// <summary>
	/// Does not call PlayerPrefs.Save; the caller does.
	/// </summary>
	public static void SetBool(string prefsKey, bool value)
	{
		PlayerPrefs.SetInt(prefsKey, value ? 1 : 0);
	}

	/// <summary>
	/// "General/Audio/track" gives "track". A path without '/' comes back unchanged.
	/// </summary>
	public static string RemoveParentFolders(string path)
	{
		if(string.IsNullOrEmpty(path))
		{
			return path;
		}

		return path.Substring(path.LastIndexOf('/') + 1);
	}
	#endregion
}
