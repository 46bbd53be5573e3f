/*
 * Each frame moves the UIPanel clip centre to the target's local x and/or y and keeps the clip
 * size. An axis that is not tracked keeps the value read in Awake.
 */
using UnityEngine;

public class DynamicClippingScript : MonoBehaviour
{
    public UIPanel panel;
    public Transform target;

    public bool trackX;
    public bool trackY;

    private float xPos;
    private float yPos;

    private void Awake()
    {
        xPos = panel.clipRange.x;
        yPos = panel.clipRange.y;
    }

    private void Update()
    {
        if(trackX)
        {
            xPos = target.localPosition.x;
        }

        if(trackY)
        {
            yPos = target.localPosition.y;
        }

        panel.clipRange = new Vector4(xPos, yPos, panel.clipRange.z, panel.clipRange.w);
    }
}
