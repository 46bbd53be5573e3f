/*
 * Starts a Flurry analytics session that lasts for the app's lifetime, and offers static wrappers
 * that forward user details and events to the Android Flurry plugin. Awake keeps the first
 * instance across scene loads, spawns the listener prefab under it and starts the session.
 * OnDestroy removes the listener and clears the instance slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class ElletecFlurryManager : MonoBehaviour 
{
	#region Private Variables
	// Instance of this singleton, this game object cannot be destroy.
	static private ElletecFlurryManager instance;
	
	private Transform eventListener;
	
	// Android Event Listener path for Flurry
	private const string androidEventListenerPath = "Prime31/Flurry/FlurryAndroidEventListener";
	// iOS Event Listener path for Flurry
	private const string iOSEventListenerPath = "Prime31/Flurry/FlurryEventListener";
	
	private const string FlurryAPI = "YOUR_FLURRY_API_KEY";
	#endregion
	#region Private Function
	
	void Awake () 
	{
		// A later copy removes only this component; its game object stays, and the first instance
		// keeps running the session.
		if (instance != null)
		{
			// No need for second instances of this singleton
			Destroy(this);
			return;
		}
		DontDestroyOnLoad(gameObject);
		instance = this;
		
		eventListener = ElletecHelper.InstantiatePrefabFromResources<Transform>(androidEventListenerPath,gameObject);
		
		FlurryAndroid.onStartSession(FlurryAPI , false , false);
	}
	
	void OnDestroy()
	{
		if (eventListener != null)
		{
			Destroy(eventListener.gameObject);
		}
		eventListener = null;
		
		// Only the registered instance clears the slot, so destroying a rejected duplicate does
		// not let another copy start a second session.
		if (instance == this)
		{
			instance = null;
		}
	}
	
	void Start () 
	{
	
	}
	
	#endregion
	#region Static Public Function

	
	static public void SetAge(int age)
	{
		FlurryAndroid.setAge(age);
	}
	
	
	static public void setUserID(string userId)
	{
		FlurryAndroid.setUserID(userId);
	}
	
	static public void setGender(string gender)
	{
	}
	
	static public void logEvent(string eventName,bool isTimed = false)
	{
		FlurryAndroid.logEvent(eventName,isTimed);
	}
	
	static public void logEventWithParameters(string eventName,Dictionary<string,string> parameters ,bool isTimed = false)
	{
		FlurryAndroid.logEvent(eventName,parameters,isTimed);
	}
	
	static public void endTimedEvent(string eventName,Dictionary<string,string> parameters = null)
	{
		FlurryAndroid.endTimedEvent(eventName);
	}
	#endregion
}
