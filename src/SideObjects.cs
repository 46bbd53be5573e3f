/*
 * Lines both sides of a track with chunks of random prefabs laid end to end along z. Each side
 * keeps a list of chunks, an end position that advances by lengthToCover per chunk, and an
 * overflow: how far the last chunk ran past its slot. Start builds three chunks a side. Each
 * LimitReached appends one chunk per side and drops the oldest, handing its still-visible objects
 * to the next chunk and destroying the rest. SideObjectsInstance places and owns one chunk's
 * objects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SideObjects : MonoBehaviour
{
    public float startPosition = 0.0f;
    public string[] RandomSideObjectsPath;
 	public float rightOffSet;
	public float leftOffSet;
	public float lengthToCover;
	
	/// <summary>
	/// Loaded in Start from RandomSideObjectsPath. A path that fails to load leaves a null entry.
	/// </summary>
	protected GameObject[] RandomSideObjectsPrefabs;
    protected float rightEndValue;
	protected float leftEndValue;
	/// <summary>
	/// The next chunk starts this much later and reduces its own fill by the same amount.
	/// </summary>
	protected float rightOverflow;
	protected float leftOverflow;

	public LinkedList<SideObjectsInstance> rightSideObjects = new LinkedList<SideObjectsInstance>();
	public LinkedList<SideObjectsInstance> leftSideObjects = new LinkedList<SideObjectsInstance>();

	protected virtual void Start ()
    {
		// Recreated here, replacing the lists made by the field initializers.
		rightSideObjects = new LinkedList<SideObjectsInstance>();
		leftSideObjects = new LinkedList<SideObjectsInstance>();

        rightOverflow = 0.0f;
        leftOverflow = 0.0f;

		int index = 0;
		RandomSideObjectsPrefabs = new GameObject[RandomSideObjectsPath.Length];
		foreach(string path in RandomSideObjectsPath)
        {
			RandomSideObjectsPrefabs[index++] = Resources.Load(path) as GameObject;
        }

		rightEndValue = startPosition;
		// Three chunks per side exist before any LimitReached call.
		for( int i = 0 ; i < 3 ; ++i)
        {
			CreateRightInstance();
        }

		leftEndValue = startPosition;
		for( int i = 0 ; i < 3 ; ++i)
        {
			CreateLeftInstance();
        }
	}

    protected virtual void OnDestroy()
    {
        RandomSideObjectsPath = null;
        RandomSideObjectsPrefabs = null;

        while(rightSideObjects.Count > 0)
        {
            // Clear destroys the chunk's GameObjects before its node is removed.
            rightSideObjects.First.Value.Clear();
            rightSideObjects.RemoveFirst();
        }
        while (leftSideObjects.Count > 0)
        {
            leftSideObjects.First.Value.Clear();
            leftSideObjects.RemoveFirst();
        }
        rightSideObjects.Clear();
        leftSideObjects.Clear();
        rightSideObjects = null;
        leftSideObjects = null;
    }

    protected virtual void CreateRightInstance(bool removeFirst = false)
    {
        var instance = new SideObjectsInstance();

        // Example: end 0, overflow 0, lengthToCover 100. A chunk whose pieces total 120 returns
        // 120, so rightOverflow becomes 20 and rightEndValue 100. The next chunk starts at z 120
        // and stops once its pieces plus 20 pass 100.
        float size = instance.Create(RandomSideObjectsPrefabs, this.gameObject, new Vector3(0, 0, rightEndValue + rightOverflow), rightOffSet, lengthToCover, rightOverflow);
		rightOverflow = size - lengthToCover;
		rightEndValue += lengthToCover;
		rightSideObjects.AddLast(instance);
		if (removeFirst)
		{
			// The new chunk is already appended, so the list still has a head after RemoveFirst.
			var toReposition = rightSideObjects.First.Value;
			rightSideObjects.RemoveFirst();
			
			// Pieces still on screen move to the next chunk instead of vanishing, and are
			// destroyed later with that chunk.
			var visibleObjects = toReposition.GetVisibleObjects();
			rightSideObjects.First.Value.AddVisibleObjects(visibleObjects);
			toReposition.Clear();
		}
	}

    protected virtual void CreateLeftInstance(bool removeFirst = false)
    {
        var instance = new SideObjectsInstance();

        // The left side passes yEuler 180, turning every piece the other way.
        float size = instance.Create(RandomSideObjectsPrefabs, this.gameObject, new Vector3(0, 0, leftEndValue + leftOverflow), leftOffSet, lengthToCover, leftOverflow, 180);
		leftOverflow = size - lengthToCover;
		leftEndValue += lengthToCover;
		leftSideObjects.AddLast(instance);
		
		if (removeFirst)
		{
			var toReposition = leftSideObjects.First.Value;
			leftSideObjects.RemoveFirst();

			var visibleObjects = toReposition.GetVisibleObjects();
			leftSideObjects.First.Value.AddVisibleObjects(visibleObjects);
			toReposition.Clear();
		}
    }

    public void LimitReached()
    {
		// Advances both sides by one chunk. The two sides are independent, so their order does not
		// matter.
		CreateLeftInstance(true);
		CreateRightInstance(true);
    }
}

/// <summary>
/// Holds the GameObjects of one chunk. Create fills it, GetVisibleObjects hands out visible pieces,
/// and Clear destroys the rest.
/// </summary>
[System.Serializable]
public class SideObjectsInstance
{
	public List<GameObject> objects;

	/// <summary>
	/// Static, so Unity's global generator is reseeded from the clock only on the first Create of
	/// any instance.
	/// </summary>
	private static bool seeded;

	public SideObjectsInstance()
	{
		objects = new List<GameObject>();
	}

	public void Clear()
	{
		for (int i = 0; i < objects.Count; i++) 
		{
			GameObject.Destroy(objects[i]);
		}

		objects.Clear();
	}

	public float Create(GameObject[] prefabs, GameObject parentGameObject,Vector3 initialPosition , float offset, float lengthToCover = 1000, float overflow = 0, float yEuler=0)
	{
		float currentPos = 0;

		//Random and create objects till max length here
        if (!seeded) { UnityEngine.Random.seed = unchecked((int)DateTime.Now.Ticks); seeded = true; }
		// Always places at least one piece, even if the overflow already exceeds lengthToCover,
		// and stops once the pieces plus the overflow pass lengthToCover.
		do 
		{
            int index = UnityEngine.Random.Range(0, prefabs.Length);
			GameObject prefab = prefabs[index];
			
			var element = ElletecHelper.InstantiatePrefabFromGameObject<Transform>(prefab, parentGameObject);
			float y = element.position.y;

			Vector3 pos = initialPosition;
			pos.z += currentPos;
			// Adding half the piece's z size makes a piece centred on its pivot begin where the
			// previous piece ended. Each prefab needs a Renderer on its root.
			pos.z += (element.renderer.bounds.size.z * 0.5f);
			pos.x += offset;
            // Keeps the prefab's instantiated height rather than initialPosition's y.
            pos.y = y;
			element.position = pos;

			var euler = element.localEulerAngles;
			euler.y = yEuler;
			element.localEulerAngles = euler;

			// Renderer.bounds is a world-space box, so rotation and scale change the spacing.
			currentPos += element.renderer.bounds.size.z;
			
			objects.Add(element.gameObject);
		} 
		while(currentPos + overflow <= lengthToCover);

		//set new overflow
		return currentPos + overflow;
	}

	public float Create(GameObject[] prefabs, GameObject parentGameObject,Vector3 initialPosition , float[] offset, float lengthToCover = 1000, float overflow = 0, float yEuler=0)
	{
		float currentPos = 0;
		
		//Random and create objects till max length here
        if (!seeded) { UnityEngine.Random.seed = unchecked((int)DateTime.Now.Ticks); seeded = true; }
		do 
		{
            int index = UnityEngine.Random.Range(0, prefabs.Length);
			GameObject prefab = prefabs[index];
			
			var element = ElletecHelper.InstantiatePrefabFromGameObject<Transform>(prefab, parentGameObject);
			float y = element.position.y;

			Vector3 pos = initialPosition;
			pos.z += currentPos;
			pos.z += (element.renderer.bounds.size.z * 0.5f);
			// Offsets are indexed by prefab index, so this array needs at least as many entries as
			// prefabs.
			pos.x += offset[index];
            pos.y = y;
			element.position = pos;

			var euler = element.localEulerAngles;
			euler.y = yEuler;
			element.localEulerAngles = euler;
			
			currentPos += element.renderer.bounds.size.z; 

			objects.Add(element.gameObject);
		} 
		while(currentPos + overflow <= lengthToCover);
		
		//set new overflow
		return currentPos + overflow;
	}

	public List<GameObject> GetVisibleObjects()
	{
		List<GameObject> visibleObjects = new List<GameObject>();
		
		for (int i = 0; i < objects.Count; ++i) 
		{
			// Renderer.isVisible is true while any camera renders the object, including the scene
			// view in the editor.
			if(objects[i].renderer.isVisible)
			{
				visibleObjects.Add (objects[i]);
				
				// Remove from objects list
				objects.RemoveAt(i);
				// Stepping back after RemoveAt stops the element that shifted into slot i from
				// being skipped.
				--i;
			}
		}
		
		return visibleObjects;
	}
	
	public void AddVisibleObjects(List<GameObject> visibleObjects)
	{
		foreach(GameObject visibleObject in visibleObjects)
		{
			objects.Add (visibleObject);
		}	
	}
}
