using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools inactive instances by type, then by object name, and instantiates a registered prefab when
/// that pool is empty.
/// </summary>
public abstract class AbstractObjectInstanceManager : MonoBehaviour
{
	private Dictionary<string, Dictionary<string, GameObject>> objectPrefabs = new Dictionary<string, Dictionary<string, GameObject>>();
	private Dictionary<string, Dictionary<string, List<GameObject>>> storedInstancedObjects = new Dictionary<string, Dictionary<string, List<GameObject>>>();
	
	private	List<TimedRemoveObject> timedRemoveObjectList = new List<TimedRemoveObject>();
	
	//Stored objects are only destroyed over time when this is greater than zero
	[SerializeField] protected float objectTTL;
	
	private class TimedRemoveObject
	{
		/// <summary>
		/// Shared by all entries and reset each Update, so objects expiring in the same frame get
		/// increasing delays: 0, one deltaTime, two deltaTimes.
		/// </summary>
		public static float destroyDelta;
		
		public TimedRemoveObject(string objectType, GameObject gObj, float timeToLive)
		{
			ObjectType = objectType;
			TimedObject = gObj;
			TimeToLive = timeToLive;
		}
		
		public string ObjectType { get; private set; }
		/// <summary>
		/// Must still equal the name the object was pooled under, because Update uses it as the
		/// pool key.
		/// </summary>
		public string ObjectName { get { return TimedObject.name; } }
		public GameObject TimedObject { get; private set; }
		public float TimeToLive { get; private set; }
		
		public bool Tick()
		{
			TimeToLive -= Time.deltaTime;
			return TimeToLive <= 0;
		}
		
		public void Destroy()
		{
			GameObject.Destroy(TimedObject, destroyDelta);
			destroyDelta += Time.deltaTime;
			TimedObject = null;
		}
	}
	
	
	private int asyncGetCount = 0;
	void Update()
	{
		//Reset the Async Counter
		asyncGetCount = 0;
		
		//If the object TTL is greater than zero, then keep track of those objects.
		if (objectTTL > 0)
		{		
			//For all the Timed Objects
			TimedRemoveObject.destroyDelta = 0;
			for (int i = 0; i < timedRemoveObjectList.Count; ++i)
			{
				//Update their TTL and destroy them if need be.
				if (timedRemoveObjectList[i].Tick())
				{
					//Remove it from the list of objects
					storedInstancedObjects[timedRemoveObjectList[i].ObjectType][timedRemoveObjectList[i].ObjectName].Remove(timedRemoveObjectList[i].TimedObject);
					timedRemoveObjectList[i].Destroy();
					timedRemoveObjectList.RemoveAt(i);
					--i;
				}
			}
		}	
	}
	
	
	public void AddObjectPrefab(string objectType, GameObject objectPrefab)
	{
		if (!objectPrefabs.ContainsKey(objectType))
		{
			objectPrefabs.Add(objectType, new Dictionary<string, GameObject>{{objectPrefab.name, objectPrefab}});
		} else if (!objectPrefabs[objectType].ContainsKey(objectPrefab.name)) {
			objectPrefabs[objectType].Add(objectPrefab.name, objectPrefab);
		}
	}
	
	/// <summary>
	/// frame is how many frames to wait before pooling. Coroutines can't start on an inactive
	/// object, so then the routine runs to completion at once.
	/// </summary>
	public void StoreObject(string objectType, GameObject instancedObject, int frame = 1)
	{
		if (gameObject.activeSelf)
		{
			StartCoroutine(StoreObjectCoroutine(objectType, instancedObject, frame));
		} else {
			IEnumerator storeRoutine = StoreObjectCoroutine(objectType, instancedObject, frame);
			while (storeRoutine.MoveNext()) {}
		}
	}
	
	private IEnumerator StoreObjectCoroutine(string objectType, GameObject instancedObject, int frame)
	{
		for (int i = 0; i < frame; ++i)
		{
			yield return 0;
		}
		
		instancedObject.SetActive(false);
		instancedObject.transform.parent = transform;
		
		if (!storedInstancedObjects.ContainsKey(objectType))
		{
			List<GameObject> qGobj = new List<GameObject>();
			
			qGobj.Add(instancedObject);
			
			storedInstancedObjects.Add(objectType, new Dictionary<string, List<GameObject>>{{instancedObject.name, qGobj}});
		} else if (!storedInstancedObjects[objectType].ContainsKey(instancedObject.name)) {
			List<GameObject> qGobj = new List<GameObject>();
			
			qGobj.Add(instancedObject);
			
			storedInstancedObjects[objectType].Add(instancedObject.name, qGobj);
		} else {
			storedInstancedObjects[objectType][instancedObject.name].Add(instancedObject);
		}
		
		//Add it to timed object list
		timedRemoveObjectList.Add(new TimedRemoveObject(objectType, instancedObject, objectTTL));
	}
	
	/// <summary>
	/// Takes the oldest pooled instance, otherwise instantiates the prefab at the origin. Returns
	/// null when neither exists or anything throws.
	/// </summary>
	public GameObject GetObject(string objectType, string objectIdentifier)
	{
		GameObject foundObject = null;
		try 
		{
			if (storedInstancedObjects.ContainsKey(objectType) && storedInstancedObjects[objectType].ContainsKey(objectIdentifier) && storedInstancedObjects[objectType][objectIdentifier].Count > 0)
			{
				foundObject = storedInstancedObjects[objectType][objectIdentifier][0];
				storedInstancedObjects[objectType][objectIdentifier].RemoveAt(0);
				
				foundObject.transform.parent = null;
				foundObject.SetActive(true);
				
				//Remove the object in the timed objects
				for (int i = 0; i < timedRemoveObjectList.Count; ++i)
				{
					if (timedRemoveObjectList[i].TimedObject.Equals(foundObject))
					{
						timedRemoveObjectList.RemoveAt(i);
						break;
					}
				}
			} else if (objectPrefabs.ContainsKey(objectType) && objectPrefabs[objectType].ContainsKey(objectIdentifier)) {
				foundObject = Instantiate(objectPrefabs[objectType][objectIdentifier], Vector3.zero, Quaternion.identity) as GameObject;
				// Drops Unity's "(Clone)" suffix so the object pools under objectIdentifier when
				// stored.
				foundObject.name = objectIdentifier;
			}
		}
		catch (System.Exception)
		{
			Debug.LogError("Error Spawning Object: " + objectIdentifier + "(" + objectType + ")");
		}
		return foundObject;
	}
	
	public void GetObjectAsync(string objectType, string objectIdentifier, System.Action<GameObject> asyncResult)
	{
		++asyncGetCount;
		StartCoroutine(GetObjectAsyncCoroutine(objectType, objectIdentifier, asyncResult));
	}
	
	private IEnumerator GetObjectAsyncCoroutine(string objectType, string objectIdentifier, System.Action<GameObject> asyncResult)
	{
		//Wait a few frames depending on how many times this function is called per update call, the 
		//more calls, the higher the wait, to we are not using all our update calls per fram
		int frameCount = Mathf.FloorToInt(asyncGetCount * 0.25f);
		for (int i = 0; i < frameCount; ++i)
		{
			yield return 0;
		}
		
		
		//As long as the asyncResult delegate method is not equal to null, then we will want to invoke
		//it with the object if it's found
		if (asyncResult != null) {
			GameObject foundObject = GetObject(objectType, objectIdentifier);
			if (foundObject != null)
			{
				// Not invoked when nothing is found, so callers get no failure signal.
				asyncResult(foundObject);
			}
		}
	}
}
