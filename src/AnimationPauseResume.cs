/*
 * Ties the Animation component on this object to the mini-game pause events and the game-complete
 * event: pausing disables the component, resuming enables it again, and game completion destroys
 * it and unsubscribes. Handlers are subscribed in Start and removed in OnDestroy, each only when
 * its singleton exists at that moment.
 */
using UnityEngine;

public class AnimationPauseResume : MonoBehaviour
{
	void Start()
	{
		AddListeners();
	}

	void OnDestroy()
	{
		RemoveListeners();
	}

    #region MiniGame Player Listeners
    protected void OnAppPaused()
    {
        animation.enabled = false;
    }

    protected void OnAppResumed()
    {
        animation.enabled = true;
    }
    #endregion

    #region VE Listeners
    protected void OnGameComplete()
    {
        Destroy(animation);
        // Unsubscribes right away so later pause or resume events no longer reach the destroyed
        // component.
        RemoveListeners();
    }
    #endregion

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
