/*
 * On Start, reparents this object under the GameObject found by parentName, and leaves it where it
 * is if none is found.
 */
using UnityEngine;

public class RuntimeParentScript : MonoBehaviour
{
    public string parentName;

    void Start()
    {
        GameObject parentObj = GameObject.Find(parentName);
        if(parentObj != null)
            transform.parent = parentObj.transform;
    }
}
