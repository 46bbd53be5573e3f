/*
 * Each frame copies the target's local x and y onto this object, keeping its own z.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour
{
    public GameObject target;

    void Update()
    {
        gameObject.transform.localPosition = new Vector3(target.transform.localPosition.x, target.transform.localPosition.y, gameObject.transform.localPosition.z);
    }
}
