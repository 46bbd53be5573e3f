/*
 * Loads a list of prefabs from Resources and instantiates them under this object, one per physics
 * step, while the object is moved 50000 units to the right. Loaders can nest: a loader counts how
 * many of its prefabs carry their own StepPrefabLoader, and each such child reports back through
 * ChildObjectLoadComplete when it finishes. Once all counted children have reported, or right
 * after instantiation when none were counted, LoadComplete moves the object back and reports to a
 * parent loader. OnDestroyCallback lets each instance tell its loader when it is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class OnDestroyCallback : MonoBehaviour
{
    public System.Action<GameObject> onDestroyCallBack;
    void OnDestroy()
    {
        if (onDestroyCallBack != null)
        {
            // The delegate is cleared after firing, so the destroyed object keeps no reference to
            // its listener.
            onDestroyCallBack(gameObject);
        }

        onDestroyCallBack = null;
    }
}

public class StepPrefabLoader : BaseMono
{
    [System.Serializable]
    private class PrefabInfo
    {
        public string prefabName;
        [HideInInspector]
        public GameObject prefabInstance;
    }
    public string resourcePath;
    [SerializeField]
    private List<PrefabInfo> prefabInfo;
    private bool isDestroyed;
    private int callBacks = 0;
    private int completedCallBacks = 0;

    private Vector3 InitialPosition = Vector3.zero;
    void Start()
    {
        InitialPosition = transform.localPosition;
        // The object stays 50000 units to the right in local space until LoadComplete restores the
        // saved position.
        transform.localPosition = Vector3.right * 50000;
        StartCoroutine("LoadPrefabs");
    }

    void OnDestroy()
    {
        // Set first so that DestroyCallback calls from children destroyed along with this object
        // skip the list, which is about to be set to null.
        isDestroyed = true;
        for (int i = 0; i < prefabInfo.Count; i++)
        {
            if (prefabInfo[i] != null)
            {
                prefabInfo[i].prefabInstance = null;
                prefabInfo[i] = null;
            }
        }

        prefabInfo = null;
    }

    private void ChildObjectLoadComplete()
    {
        completedCallBacks++;

        // For example, three prefabs of which two are loaders give callBacks of 2, so completion
        // comes on the second child's report.
        if (completedCallBacks == callBacks)
        {
            Debug.Log(completedCallBacks + "  " + callBacks);
            LoadComplete();
        }
    }

    IEnumerator LoadPrefabs()
    {
        // Every prefab is counted before any is instantiated, so callBacks is final before a child
        // loader can report.
        for (int i = 0; i < prefabInfo.Count; i++)
        {
            string path = Path.Combine(resourcePath, prefabInfo[i].prefabName);
            prefabInfo[i].prefabInstance = Resources.Load(path, typeof(GameObject)) as GameObject;
            if (prefabInfo[i].prefabInstance.GetComponent<StepPrefabLoader>() != null)
            {
                callBacks++;
            }
        }
        
        for (int i = 0; i < prefabInfo.Count; i++)
        {
            GameObject prefab = prefabInfo[i].prefabInstance;
            prefabInfo[i].prefabInstance = BaseMono.CreateGameObjectFromPrefab(prefab, transform);
            
            OnDestroyCallback callback = prefabInfo[i].prefabInstance.AddComponent<OnDestroyCallback>();
            callback.onDestroyCallBack += DestroyCallback;
            yield return new WaitForFixedUpdate();
        }

        if (callBacks == 0)
        {
            Debug.Log("Call back complete");
            LoadComplete();
        }
    }

    /// <summary>
    /// Removes the destroyed game object from the lists in case you need to de spawn the object other wize you will get 
    /// googs in the lists null object referances
    /// </summary>
    /// <param name="destoryedGO"></param>
    private void DestroyCallback(GameObject destoryedGO)
    {
        if (!isDestroyed)
        {
            for (int i = 0; i < prefabInfo.Count; i++)
            {
                if (prefabInfo[i] != null)
                {
                    // Matches entries by comparing the stored prefab name with the destroyed
                    // object's name.
                    if (prefabInfo[i].prefabName.Equals(destoryedGO.name))
                    {
                        prefabInfo[i].prefabInstance = null;
                        prefabInfo[i].prefabName = null;
                        prefabInfo.RemoveAt(i);
                    }
                }
            }
        }
    }

    private void LoadComplete()
    {
        Debug.Log("Completed " + name);

        transform.localPosition = InitialPosition;
        if (transform.parent != null && transform.parent.GetComponent<StepPrefabLoader>() != null)
        {
            transform.parent.GetComponent<StepPrefabLoader>().ChildObjectLoadComplete();
        }
    }
}
