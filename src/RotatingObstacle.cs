/*
 * An Obstacle that spins by rotationVelocity degrees per second and destroys itself once the
 * player camera is more than 10 units past it in z. Pause and resume toggle isPlaying. Game
 * completion clears isInitialized for good, after which Update returns at once. The velocity can
 * be randomised once at Start, or scaled each frame by a fresh random factor per axis.
 */
using UnityEngine;
using System;

public class RotatingObstacle : Obstacle
{
    public bool rotateObject = false;
    public bool randomizeVelocityAtStart;
    public bool randomizeVelocityAlways = false;
    public Vector3 rotationVelocity;

    private bool isPlaying = true;
    /// <summary>
    /// Starts true and is only ever cleared, by OnGameComplete.
    /// </summary>
    private bool isInitialized = true;

    void Start () 
    {
        if (randomizeVelocityAtStart)
        {
            // With int arguments, Random.Range returns 0 to 359, so each axis gets a whole-degree
            // rate below 360 per second.
            rotationVelocity = new Vector3(UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360));
        }
        AddListeners();
    }

    void OnDestroy()
    {
        RemoveListeners();
    }

    protected override void Update()
    {
        if (!isPlaying || !isInitialized)
        {
            return;
        }
        if (CameraRumble.playerCamera != null)
        {
            // Example: camera at z 25 and obstacle at z 14 differ by 11, more than 10, so the
            // obstacle is removed. This runs even when rotateObject is off.
            if ((CameraRumble.playerCamera.transform.position.z - transform.position.z) > 10)
            {
                Destroy(this.gameObject);
                return;
            }
        }
        if (rotateObject)
        {
            if (randomizeVelocityAlways)
            {
                // Each axis gets its own random factor in [0,1] every frame, so the spin jitters
                // between zero and the full rate.
                transform.Rotate((UnityEngine.Random.value * rotationVelocity.x) * Time.deltaTime, (UnityEngine.Random.value * rotationVelocity.y) * Time.deltaTime, (UnityEngine.Random.value * rotationVelocity.z) * Time.deltaTime);
            }
            else
            {
                // Scaling by Time.deltaTime makes rotationVelocity a rate per second rather than
                // per frame.
                transform.Rotate((rotationVelocity) * Time.deltaTime);
            }
        }
    }

    #region Override Funcs

    protected void OnAppPaused()
    {
        isPlaying = false;
    }

    protected void OnAppResumed()
    {
        isPlaying = true;
    }

    protected void OnGameComplete()
    {
        isInitialized = false;
        RemoveListeners();
    }

    #endregion Override Funcs

    #region Listener Funcs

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

    #endregion Listener Funcs
}
