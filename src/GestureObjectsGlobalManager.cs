/*
 * Static registry of gesture GameObjects, so the whole set can be hidden, shown or cleared
 * together. Objects add themselves on Start and remove themselves on destroy. Hiding disables a
 * child collider and fades to 0, and showing reactivates each object, re-enables the collider and
 * fades to 1.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GestureObjectsGlobalManager
{
	private static List<GameObject> activeGestureObjects = new List<GameObject>();

	public static void RegisterGestureObject(GameObject gestureObject)
	{
		activeGestureObjects.Add(gestureObject);
	}

	public static void UnregisterGestureObject(GameObject gestureObject)
	{
		// Removes every copy, since Register accepts duplicates; i-- keeps the index on the
		// element that shifted into slot i.
		for(int i = 0; i < activeGestureObjects.Count; i++)
		{
			if (gestureObject == activeGestureObjects[i])
			{
				activeGestureObjects.RemoveAt(i);
				i--;
                continue;
			}
		}
	}

	public static void HideActiveGestureObjects()
	{
		for(int i = 0; i < activeGestureObjects.Count; i++)
        {
            SetComponentState(activeGestureObjects[i], false);
		    // Each fade ends with OnGesturesHidden, which deactivates every registered object, so
		    // the first fade to finish hides the whole set.
		    ElletecHelper.Tween<TweenAlpha>(activeGestureObjects[i], 1, 0F, 0.6F, null, new EventDelegate(OnGesturesHidden), deleteOnFinish: true);
        }
	}

	public static void ShowActiveGestureObjects()
	{
		for(int i = 0; i < activeGestureObjects.Count; i++)
        {
            activeGestureObjects[i].SetActive(true);
            SetComponentState(activeGestureObjects[i], true);
            ElletecHelper.Tween<TweenAlpha>(activeGestureObjects[i], 0F, 1, 0.6F, null, null, deleteOnFinish: true);
        }
	}

	public static void ClearRegisteredGestureObjects()
	{
		for(int i = 0; i < activeGestureObjects.Count; i++)
		{
			activeGestureObjects[i].SetActive(false);
		}

		// A new list replaces the old one, so objects deactivated here are no longer tracked for
		// show or hide.
		activeGestureObjects = new List<GameObject>();
	}

    private static void SetComponentState(GameObject go, bool enable)
    {
        // Only the first collider found under the object is toggled.
        Collider collider = go.GetComponentInChildren<Collider>();
        if(collider != null)
            collider.enabled = enable;
    }

	private static void OnGesturesHidden()
	{
		for(int i = 0; i < activeGestureObjects.Count; i++)
		{
			activeGestureObjects[i].SetActive(false);
		}
	}
}
