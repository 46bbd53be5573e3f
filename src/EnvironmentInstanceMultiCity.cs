/*
 * Treats a city segment as an ordered row of building pieces, with its length the sum of the
 * pieces' z bound sizes. It can find the piece containing a position, return the piece after a
 * given one, or destroy every piece after one. The city environment uses these calls to choose a
 * target piece and trim what lies past it.
 */
using UnityEngine;

public class EnvironmentInstanceMultiCity : EnvironmentInstanceCity
{
    public GameObject[] cityObjects;

    void Start()
    {
        GetEnvironmentLimit();
    }
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		cityObjects = null;
	}

    public override float GetEnvironmentLimit()
    {
        if (cityObjects != null)
        {
            float limit = 0;
            foreach (GameObject ob in cityObjects)
            {
                limit = limit + ob.renderer.bounds.size.z;
            }
            return limit;
        }
        else
            return (float.PositiveInfinity);
    }

    public int GetEnvironmentObjectsCount()
    {
        return (cityObjects.Length);
    }

    public GameObject GetEnvironmentObject(int index)
    {
        return cityObjects[index];
    }

    public GameObject GetObjectAround(Vector3 position)
    {
        // Creates a helper object on every call and destroys it once its world position is read;
        // only that position is used in the check.
        GameObject ob = new GameObject("first");
        ob.transform.position = position;
        ob.transform.parent = transform;
        Vector3 worldPosition = ob.transform.position;
        Destroy(ob);

        // Returns the first piece, in array order, whose renderer bounds contain the point, or
        // null when none does.
        foreach (GameObject go in cityObjects)
        {
            if (go.renderer.bounds.Contains(worldPosition))
            {
                return go;
            }
        }
        return null;
    }

    public GameObject GetEnvironmentObjectAfter(GameObject targetObject)
    {
        // The loop stops one short of the end, so the last piece or a piece not in the array
        // yields null.
        for (int i = 0; i < cityObjects.Length - 1; i++)
        {
            if (cityObjects[i] == targetObject)
            {
                return cityObjects[i + 1];
            }
        }
        return null;
    }

    public void DeleteAfter(GameObject targetObject)
    {
        // Walks backwards from the end, destroying pieces until it meets targetObject; if
        // targetObject is absent, every piece is destroyed.
        for (int i = cityObjects.Length - 1; i >= 0; i--)
        {
            if (cityObjects[i] == targetObject)
                break;
            else
                Destroy(cityObjects[i]);
        }
    }
}
