/*
 * One parallax layer: its object, cached start position, and depth.
 */
using UnityEngine;
using System;

[Serializable]
public class ParallaxObject
{
    public GameObject obj;
    public Vector3 initialPosition;
    public int depthID;
    public int depth;
}
