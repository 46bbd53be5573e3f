/*
 * Every frame copies copyTarget's local scale onto this object.
 */
using UnityEngine;

public class ScaleCopyScript : MonoBehaviour
{
    public Transform copyTarget;

    private void Update()
    {
        transform.localScale = copyTarget.localScale;
    }
}
