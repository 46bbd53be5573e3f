/*
 * Groups animation nodes under one animationNumber and passes calls on to each node.
 * StartAnimations forwards the manager and skip flag only while showAnimation is set, and
 * ProcessManagerFinish relays to every node.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class AnimHolder
{
	public int animationNumber;
	public bool showAnimation;

	public List<AnimationNode> objects = new List<AnimationNode>();
	public bool isOpenInEditor = true;

	public AnimHolder (int num)
	{
		animationNumber = num;
	}

	public void StartAnimations(DevFramePanelManager manager, bool wasSkipped = false)
	{
		if(showAnimation)
		{
			foreach(AnimationNode node in objects)
			{
				node.StartAnimation(manager, wasSkipped);
			}
		}
		else
		{
			return;
		}
	}

	/// <summary>
	/// Leaves objects null, so this must be the last call made on the holder.
	/// </summary>
	public void Clear()
	{
		foreach(AnimationNode node in objects)
		{
			node.Clear();
		}
		objects.Clear();
		objects = null;
	}

	public void ProcessManagerFinish()
	{
		foreach(AnimationNode node in objects)
		{
			node.ProcessManagerFinish();
		}
	}

	~AnimHolder ()
	{
		objects = null;
	}
}
