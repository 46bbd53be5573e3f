/*
 * Serializable pair of 2D positions for a tool's off and on states.
 */
using System;
using UnityEngine;

[Serializable]
public class AgentToolPositions
{
    public Vector2 toolOffPosition;
    public Vector2 toolOnPosition;
	
}
