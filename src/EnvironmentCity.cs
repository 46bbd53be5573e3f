/*
 * Streams city road segments ahead of the player through a linked list filled from eInstance in
 * order at Start. Each edge event spawns a fresh prefab copy further along z, appends it and
 * destroys the front segment, until GetTargetEnvironmentObject sets reached and recycling stops.
 * That search finds the segment piece at a world position and appends segments if needed. It then
 * takes the piece after the hit as the target and destroys everything beyond it.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnvironmentCity : Environment
{

    /// <summary>
    /// Front is the oldest segment and back the furthest; recycling and the search change only this
    /// list.
    /// </summary>
    LinkedList<GameObject> environmentObjects = new LinkedList<GameObject>();
    public string environmentObjectPrefab;
    bool reached = false;

	void Start()
	{
	    for (int i = 0; i < eInstance.Length; i++)
	    {
	        environmentObjects.AddLast(eInstance[i]);
	    }
	}

	void OnDestroy()
	{
	    environmentObjects.Clear();
	    environmentObjects = null;
	}

    public override float GetEnvironmentLimit()
    {
        return eInstance[CURRENT].GetComponent<EnvironmentInstanceCity>().GetEnvironmentLimit();
    }

    public override void ReachedEnvironmentEdge()
    {
        if (reached)
            return;

        GameObject ob = environmentObjects.First.Value;
        environmentObjects.RemoveFirst();

        Vector3 p = ob.transform.localPosition;
        // The copy goes one full chain length ahead: with 3 segments of length 100, a segment at
        // z=0 is replaced at z=300, right behind the current last one.
        p.z += eInstance.Length * ob.GetComponent<EnvironmentInstanceCity>().GetEnvironmentLimit();
        Transform newob = ElletecHelper.InstantiatePrefabFromResources<Transform>(environmentObjectPrefab, ob.transform.parent.gameObject);
        newob.localPosition = p;
        Destroy(ob);
        

        environmentObjects.AddLast(newob.gameObject);
    }

    private void AddObjectToEnvironmentObjects()
    {
        GameObject ob = environmentObjects.First.Value;
        Vector3 p = ob.transform.localPosition;
        // Places the copy Count lengths beyond the front segment; for example 4 segments starting
        // at z=0 with length 100 put it at z=400, just past the last one.
        p.z += environmentObjects.Count * ob.GetComponent<EnvironmentInstanceCity>().GetEnvironmentLimit();
        Transform newob = ElletecHelper.InstantiatePrefabFromResources<Transform>(environmentObjectPrefab, ob.transform.parent.gameObject);
        newob.localPosition = p;
        environmentObjects.AddLast(newob.gameObject);
    }

    public GameObject GetTargetEnvironmentObject(Vector3 position)
    {
        // Stops ReachedEnvironmentEdge from recycling, so the segments around the destination stay
        // in place.
        reached = true;
        GameObject target = null;
        GameObject targetObject = null;

        foreach (GameObject ob in environmentObjects)
        {
            targetObject = ob.GetComponent<EnvironmentInstanceMultiCity>().GetObjectAround(position);
            if (targetObject != null)
            {
                target = ob;
                break;
            }
        }
        
        // If the hit is in the last segment, one more is appended so a following segment exists
        // when the target moves on to the next segment below.
        if (target == environmentObjects.Last.Value)
            AddObjectToEnvironmentObjects();
        if (target == null)
        {
            // Nothing matched, so segments are appended one at a time, testing only the newest,
            // until one contains the position; then one more is appended beyond it.
            while (true)
            {
                AddObjectToEnvironmentObjects();
                targetObject = environmentObjects.Last.Value.GetComponent<EnvironmentInstanceMultiCity>().GetObjectAround(position);
                if (targetObject != null)
                {
                    target = environmentObjects.Last.Value;
                    AddObjectToEnvironmentObjects();
                    break;
                }
            }
        }

        EnvironmentInstanceMultiCity eim = target.GetComponent<EnvironmentInstanceMultiCity>();
        // When the hit is the last piece of its segment, the target becomes the first piece of the
        // following segment; otherwise it is the piece right after the hit in the same segment.
        if (targetObject == eim.GetEnvironmentObject(eim.GetEnvironmentObjectsCount() - 1))
        {
            SetTargetHolderToNext(ref target);
            
            eim = target.GetComponent<EnvironmentInstanceMultiCity>();
            targetObject = eim.GetEnvironmentObject(0);
        }
        else
        {
            targetObject = eim.GetEnvironmentObjectAfter(targetObject);
        }
        ClearAllAfter(target, targetObject);
        return targetObject;
    }

    private void SetTargetHolderToNext(ref GameObject obj)
    {
        // Leaves obj unchanged when it is the last segment or is not in the list.
        bool next = false;
        foreach (GameObject ob in environmentObjects)
        {
            if (next)
            {
                obj = ob;
                return;
            } 
            if (ob == obj)
                next = true;
        }
    }

    private void ClearAllAfter(GameObject targetHolder, GameObject targetObject)
    {
        // Pops and destroys segments from the back until the target holder is last, then has that
        // holder destroy its pieces after the target.
        while (true)
        {
            GameObject ob = environmentObjects.Last.Value;
            if (targetHolder == ob)
            {
                targetHolder.GetComponent<EnvironmentInstanceMultiCity>().DeleteAfter(targetObject);
                break;
            }
            else
            {
                environmentObjects.RemoveLast();
                Destroy(ob);
            }
        }
    }
}
