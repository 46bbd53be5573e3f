/*
 * Groups animated objects under one animation number so they can be started together against a
 * panel manager and cleared as a set.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class AnimationHolder
{
    public List<AnimatedObject> objects = new List<AnimatedObject>();
    public int animationNumber;
    public bool isOpenInEditor = true;

    public AnimationHolder(int num)
    {
        animationNumber = num;
    }

    public void StartAnimations(AnimatedPanelManger manager)
    {
        foreach (AnimatedObject obj in objects)
        {
            obj.StartAnimation(manager);
        }
    }

    /// <summary>
    /// Each object clears itself before the list is emptied, so none is dropped without its own
    /// cleanup.
    /// </summary>
    public void Clear()
    {
        foreach (AnimatedObject ao in objects)
        {
            ao.Clear();
        }

        objects.Clear();
    }

}
