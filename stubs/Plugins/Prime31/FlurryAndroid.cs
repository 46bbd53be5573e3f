// Stand-in for the Prime31 analytics plug-in's FlurryAndroid (an analytics service); logs what it is asked; not the plug-in's code.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Writes each call only to the Unity log and ignores onStartSession's key and flags; unlike the
/// plug-in, it sends nothing to the Flurry analytics service.
/// </summary>
public static class FlurryAndroid
{
    public static void onStartSession(string apiKey, bool initializeInAppPurchaseWrapper, bool requestAds)
    {
        Debug.Log("Analytics: start session");
    }

    public static void setAge(int age)
    {
        Debug.Log("Analytics: age " + age);
    }

    public static void setUserID(string userId)
    {
        Debug.Log("Analytics: user " + userId);
    }

    public static void logEvent(string eventName, bool isTimed)
    {
        Debug.Log("Analytics: event " + eventName + (isTimed ? " (timed)" : ""));
    }

    public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
    {
        StringBuilder text = new StringBuilder("Analytics: event " + eventName);
        if (parameters != null)
        {
            foreach (KeyValuePair<string, string> pair in parameters)
            {
                text.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
            }
        }
        if (isTimed)
        {
            text.Append(" (timed)");
        }
        Debug.Log(text.ToString());
    }

    public static void endTimedEvent(string eventName)
    {
        Debug.Log("Analytics: end event " + eventName);
    }
}
