// Stand-in for NGUI's EventDelegate (a callback or a method named on a MonoBehaviour, run in lists); not NGUI's code.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Holds either a Callback or a MonoBehaviour with a method name, and Set overwrites both forms at
/// once. Execute checks isValid, then for the named form finds a parameterless void method on the
/// target or a base type by reflection and caches it as the callback. Equals compares against
/// another EventDelegate or a bare Callback, which is how the static Add and Remove find an
/// existing entry in a list. Execute(list) runs a copy of the list and skips null entries.
/// </summary>
public class EventDelegate
{
    public delegate void Callback();

    private MonoBehaviour mTarget;
    private string mMethodName;
    private Callback mCallback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        Set(call);
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        Set(target, methodName);
    }

    // A delegate is valid while it has something to call and its MonoBehaviour (if any) still exists.
    public bool isValid
    {
        get
        {
            if (mCallback != null)
            {
                // A callback on an object that has been destroyed is not run.
                UnityEngine.Object owner = mCallback.Target as UnityEngine.Object;
                return owner is null || owner != null;
            }
            return mTarget != null && !string.IsNullOrEmpty(mMethodName);
        }
    }

    public void Set(Callback call)
    {
        mCallback = call;
        mTarget = call != null ? call.Target as MonoBehaviour : null;
        mMethodName = call != null ? call.Method.Name : null;
    }

    public void Set(MonoBehaviour target, string methodName)
    {
        mCallback = null;
        mTarget = target;
        mMethodName = methodName;
    }

    // Runs the callback; the named-method form looks the method up on the target (private ones too).
    public bool Execute()
    {
        if (!isValid)
        {
            return false;
        }
        if (mCallback == null)
        {
            MethodInfo method = FindMethod(mTarget.GetType(), mMethodName);
            if (method == null)
            {
                Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName + "()");
                return false;
            }
            mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, method);
        }
        mCallback();
        return true;
    }

    private static MethodInfo FindMethod(Type type, string name)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(flags))
            {
                if (m.Name == name && m.GetParameters().Length == 0 && m.ReturnType == typeof(void))
                {
                    return m;
                }
            }
        }
        return null;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        Callback call = obj as Callback;
        if (call != null)
        {
            if (mCallback != null)
            {
                return mCallback.Equals(call);
            }
            return ReferenceEquals(mTarget, call.Target) && mMethodName == call.Method.Name;
        }
        EventDelegate other = obj as EventDelegate;
        if (other != null)
        {
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            return ReferenceEquals(mTarget, other.mTarget) && mMethodName == other.mMethodName
                && (mCallback == null || other.mCallback == null || mCallback.Equals(other.mCallback));
        }
        return false;
    }

    public override int GetHashCode()
    {
        return mMethodName == null ? 0 : mMethodName.GetHashCode();
    }

    public override string ToString()
    {
        return (mTarget != null ? mTarget.GetType().Name + "." : "") + mMethodName;
    }

    // Runs every delegate of the list (a copy, so handlers may change the list).
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        EventDelegate[] copy = list.ToArray();
        foreach (EventDelegate del in copy)
        {
            if (del == null)
            {
                continue;
            }
            del.Execute();
        }
    }

    // Adds the callback unless the list already holds it (then returns the one there).
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        foreach (EventDelegate existing in list)
        {
            if (existing != null && existing.Equals(callback))
            {
                return existing;
            }
        }
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return false;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].Equals(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}
