/*
 * Reports a city segment's length as the z extent of its road object's renderer bounds, or
 * PositiveInfinity when no road object is assigned.
 */
using UnityEngine;

public class EnvironmentInstanceCity : MonoBehaviour
{
	#region Other Variables
    public GameObject roadObject;
	#endregion

	#region Lifetime Management
	protected virtual void OnDestroy()
	{
		roadObject = null;
	}
	#endregion

    public virtual float GetEnvironmentLimit()
    {
        if (roadObject != null)
            return (roadObject.renderer.bounds.size.z);
        else
            return (float.PositiveInfinity);
    }
}
