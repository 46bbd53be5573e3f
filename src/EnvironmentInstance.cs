/*
 * Reports a terrain segment's usable length as the water plane's x scale minus a fixed margin, or
 * PositiveInfinity when no water object is assigned.
 */
using UnityEngine;

public class EnvironmentInstance : MonoBehaviour
{
	#region Other Variables
    public GameObject terrain;
    public GameObject water;
    private const float waterOffest = 2000;//the water plain is bigger than terrain
	#endregion
	
	#region Lifetime Management
	void OnDestroy()
	{
		terrain = null;
		water = null;
	}
	#endregion


    public float GetEnvironmentLimit()
    {

        if (water != null)
            return (water.transform.localScale.x - waterOffest);
        else
        return (float.PositiveInfinity);
    }
}
