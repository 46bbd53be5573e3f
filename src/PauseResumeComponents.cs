/*
 * Looks up components by type name in Start, then disables every Behaviour among them while
 * MiniGamePause reports the app paused and re-enables them on resume. Listeners attach to
 * MiniGamePause and VehicleEngineWorld only if those instances exist at Start. They are removed on
 * destroy or when the game completes, after which pause and resume no longer toggle anything.
 */
using UnityEngine;

public class PauseResumeComponents : MonoBehaviour
{
	public string[] componentsToDisable;
	Component [] components;

	void Start()
	{
		components = new Component[componentsToDisable.Length];

		for (int i = 0; i < componentsToDisable.Length; i++ )
		{
			// GetComponent by name gives null for a type not found, and the is-Behaviour checks
			// later skip such a slot.
			components[i] = GetComponent(componentsToDisable[i]);
		}

		AddListeners();
	}

	void OnDestroy()
	{
		RemoveListeners();

		components = null;
	}

	protected void OnAppPaused()
	{
		for (int i = 0; i < componentsToDisable.Length; i++ )
		{
			Debug.Log ("can be diasbling");
			// Components that are not Behaviours, such as Transform, have no enabled flag and are
			// left untouched.
			if (components[i] is Behaviour)
			{
				Debug.Log ("Disabling");
				(components[i] as Behaviour).enabled = false;
			}
		}
	}

	protected void OnAppResumed()
	{
		for (int i = 0; i < componentsToDisable.Length; i++ )
		{
			if (components[i] is Behaviour)
			{
				(components[i] as Behaviour).enabled = true;
			}
		}
	}

	protected void OnGameComplete()
	{
		RemoveListeners();
	}

	protected void AddListeners()
	{
		if (VehicleEngineWorld.VEWinstance != null)
		{
			VehicleEngineWorld.VEWinstance.OnGameComplete += OnGameComplete;
		}
		
		if (MiniGamePause.Instance != null)
		{
			MiniGamePause.Instance.ApplicationPaused += OnAppPaused;
			MiniGamePause.Instance.ApplicationResumed += OnAppResumed;
		}
	}
	
	protected void RemoveListeners() 
	{
		if (VehicleEngineWorld.VEWinstance != null)
		{
			VehicleEngineWorld.VEWinstance.OnGameComplete -= OnGameComplete;
		}
		
		if (MiniGamePause.Instance != null)
		{
			MiniGamePause.Instance.ApplicationPaused -= OnAppPaused;
			MiniGamePause.Instance.ApplicationResumed -= OnAppResumed;
		}
	}
}
