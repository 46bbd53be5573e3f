/*
 * A SideObjects variant where each side has its own prefab set and a per-prefab x offset. Start
 * splits RandomSideObjectsPath in half, the first half for left prefabs and the second for right,
 * then builds three chunks per side. The create overrides use the array overload of Create with
 * leftOffsets or rightOffsets, and do not turn the left side by 180 degrees.
 */
using UnityEngine;

public class SideObjectsLeftRight : SideObjects
{
    public float[] leftOffsets;
    public float[] rightOffsets;

    protected GameObject[] LeftRandomSideObjectsPrefabs;
    protected GameObject[] RightRandomSideObjectsPrefabs;

    protected override void Start()
    {
        // Base Start is not run, so RandomSideObjectsPrefabs stays null and the chunk lists are
        // the ones from the field initializers.
        rightOverflow = 0.0f;
        leftOverflow = 0.0f;

        int index = 0;
        // Example: seven paths give mid 3, with left paths 0 to 2 and right paths 3 to 5. Path 6
        // is never loaded.
        int mid =  RandomSideObjectsPath.Length/2;

        LeftRandomSideObjectsPrefabs = new GameObject[mid];
        for (; index < mid; index++)
        {
            LeftRandomSideObjectsPrefabs[index] = Resources.Load(RandomSideObjectsPath[index]) as GameObject;
        }

        RightRandomSideObjectsPrefabs = new GameObject[mid];
        index = 0;
        for (; index < mid; index++)
        {
            RightRandomSideObjectsPrefabs[index] = Resources.Load(RandomSideObjectsPath[index + mid]) as GameObject;
        }

        rightEndValue = startPosition;
        for (int i = 0; i < 3; ++i)
        {
            CreateRightInstance();
        }

        leftEndValue = startPosition;
        for (int i = 0; i < 3; ++i)
        {
            CreateLeftInstance();
        }
    }

    protected override void OnDestroy()
    {
        LeftRandomSideObjectsPrefabs = null;
        RightRandomSideObjectsPrefabs = null;
    }

    protected override void CreateRightInstance(bool removeFirst = false)
    {
        var instance = new SideObjectsInstance();

        // rightOffsets needs at least mid entries, since the prefab index ranges over the half
        // array.
        float size = instance.Create(RightRandomSideObjectsPrefabs, this.gameObject, new Vector3(0, 0, rightEndValue + rightOverflow), rightOffsets, lengthToCover, rightOverflow);
        rightOverflow = size - lengthToCover;
        rightEndValue += lengthToCover;
        rightSideObjects.AddLast(instance);
        if (removeFirst)
        {
            var toReposition = rightSideObjects.First.Value;
            rightSideObjects.RemoveFirst();

            var visibleObjects = toReposition.GetVisibleObjects();
            rightSideObjects.First.Value.AddVisibleObjects(visibleObjects);
            toReposition.Clear();
        }
    }

    protected override void CreateLeftInstance(bool removeFirst = false)
    {
        var instance = new SideObjectsInstance();

        // yEuler keeps its default 0, so left pieces face the same way as right ones.
        float size = instance.Create(LeftRandomSideObjectsPrefabs, this.gameObject, new Vector3(0, 0, leftEndValue + leftOverflow), leftOffsets, lengthToCover, leftOverflow);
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
}
