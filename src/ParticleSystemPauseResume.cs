/*
 * Links this object's particle system to game events. Pausing freezes it together with its
 * children, resuming plays it again, and completion stops it when stopOnComplete is set, then
 * unsubscribes. Subscriptions are made in Start and dropped on destroy.
 */
using UnityEngine;

public class ParticleSystemPauseResume : MonoBehaviour 
{
    public bool stopOnComplete = true;

    void Start ()
    {
        AddListeners();
    }

    void OnDestroy()
    {
        RemoveListeners();
    }

    #region Override Funcs

    protected void OnAppPaused()
    {
        particleSystem.Pause(true);
    }

    protected void OnAppResumed()
    {
        particleSystem.Play(true);
    }

    protected void OnGameComplete()
    {
        if (stopOnComplete)
        {
            particleSystem.Stop();
        }
        RemoveListeners();
    }

    #endregion Override Funcs

    #region Listener Funcs

    protected void AddListeners()
    {
        // Hooks only singletons that already exist at Start, so one created later is never
        // subscribed.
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
        // Removing a handler that is not attached has no effect on a C# event, so running this on
        // completion and again on destroy does nothing extra.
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

    #endregion Listener Funcs
}
