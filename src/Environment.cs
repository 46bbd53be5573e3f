/*
 * Keeps two terrain segments in eInstance and leapfrogs them along z, with CURRENT as the segment
 * under the player and NEXT the one ahead. When a caller reports the edge of CURRENT, the two swap
 * and the passed segment is pushed ahead of the other. Side-object calls go to an optional
 * SideObjects component, and 0 is reported as its limit when none is assigned.
 */
using UnityEngine;

public class Environment: MonoBehaviour
{
	#region otherVariables
    public GameObject[] eInstance;
    protected const int NEXT = 1;
    protected const int CURRENT = 0;
	
	public event System.Action<Enums.EnvironmentCalls> EnvironmentCallBack;
    public SideObjects sideObjects;
	#endregion
	
	#region Coming To The Environment Screen
	void OnDestroy()
	{
		eInstance = null;
		sideObjects = null;
		EnvironmentCallBack = null;
	}
	#endregion
	
	#region Controlling Environment
	public virtual float GetEnvironmentLimit()
    {
        // Reads the length of the segment under the player; PositiveInfinity comes back when that
        // segment has no water object.
        return eInstance[CURRENT].GetComponent<EnvironmentInstance>().GetEnvironmentLimit();
    }

    /// <summary>
    /// Swaps the two segments, then moves the passed one forward by two lengths. Example: a
    /// limit of 500 moves it 1000 in z.
    /// </summary>
    public virtual void ReachedEnvironmentEdge()
    {
        GameObject k = eInstance[CURRENT];
        eInstance[CURRENT] = eInstance[NEXT];
        eInstance[NEXT] = k;
        Vector3 p = eInstance[NEXT].transform.localPosition;
        p.z += 2 * eInstance[NEXT].GetComponent<EnvironmentInstance>().GetEnvironmentLimit();
        eInstance[NEXT].transform.localPosition = p;
    }
    #endregion

    #region Controlling Side Objects
    public void ReachedCameraLimit()
    {
        if (sideObjects != null)
            sideObjects.LimitReached();
    }

    public float GetSideObjectsLimit()
    {
        if (sideObjects != null)
            return sideObjects.lengthToCover;
        else
            return 0;
    }
    #endregion

}
