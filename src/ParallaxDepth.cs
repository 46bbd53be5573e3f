/*
 * Pairs a depth identifier string with an integer position.
 */
using UnityEngine;
using System;

[Serializable]
public class ParallaxDepth
{
    public string id;
    public int position;
}
