/*
 * Shakes a camera by rolling it about its local z axis, side to side in tween segments of random
 * length, and then tweens it back to the rotation recorded at Start. StartCameraRumble resets the
 * elapsed counter and picks a starting side at random. Each Rumble call removes any TweenRotation
 * already on the camera, then starts either another swing or the return to rest. Start publishes
 * the camera in the static playerCamera and subscribes to pause, resume and game-complete events,
 * which disable, re-enable or destroy the camera's TweenRotation components. OnDestroy clears the
 * static field and unsubscribes.
 */
using UnityEngine;

public class CameraRumble : MonoBehaviour
{
	public float rumbleDuration;
	public float maxTimePerCycle;
	public float maxPositiveRotation;
	public float maxNegativeRotation;
	public Camera cameraToRumble;
    /// <summary>
    /// Static, so every instance shares it: the most recent Start sets it and any OnDestroy clears
    /// it.
    /// </summary>
    public static GameObject playerCamera;

	private float rumbleTimeElapsed = 0;
	/// <summary>
	/// Captured once in Start, and every goal rotation is an offset from it, so repeated swings
	/// don't drift away from the rest pose.
	/// </summary>
	private Vector3 initialCameraRotation;

	public void Start()
	{
		initialCameraRotation = cameraToRumble.transform.localEulerAngles;
		playerCamera = cameraToRumble.gameObject;

        AddListeners();
	}

	public void OnDestroy()
	{
		playerCamera = null;
		cameraToRumble = null;

        RemoveListeners();
	}

	public void StartCameraRumble()
	{
		rumbleTimeElapsed = 0;

		// Random.value lies in [0,1], so each side is picked about half the time.
		if (Random.value >= 0.5f)
			RightRumble();
		else
			LeftRumble ();
	}

	void RightRumble()
	{
		// maxNegativeRotation is negated, so a positive setting tilts toward negative z. Each side
		// passes the opposite side as its delegate.
		Rumble(-1 * maxNegativeRotation, new EventDelegate(LeftRumble));
	}
	
	void LeftRumble()
	{
		Rumble(1 * maxPositiveRotation, new EventDelegate(RightRumble));
	}

	void Rumble(float maxValue, EventDelegate eDelegate)
	{
		TweenRotation tw = cameraToRumble.GetComponent<TweenRotation>();

		if (tw != null)
			GameObject.Destroy(tw);

		// Elapsed time is the sum of the planned segment durations, not measured time. For
		// example, with rumbleDuration 1 and segments of 0.4, 0.5 and 0.3, the sum reaches 1.2
		// after the third, so the next call tweens back to rest.
		if (rumbleTimeElapsed > rumbleDuration)
		{
			float durationTime = Random.value * maxTimePerCycle;

			ElletecHelper.Tween<TweenRotation>(cameraToRumble.gameObject, cameraToRumble.transform.localEulerAngles, initialCameraRotation, durationTime, null, new EventDelegate(OnComplete), 0);
		}
		else 
		{
			float durationTime = Random.value * maxTimePerCycle;
			rumbleTimeElapsed += durationTime;
			
			Vector3 goalRotation = Vector3.zero;
			// Only z changes, by a random fraction of maxValue, so each swing has a random depth
			// between zero and the limit.
			goalRotation.z = maxValue * Random.value;

			ElletecHelper.Tween<TweenRotation>(cameraToRumble.gameObject, cameraToRumble.transform.localEulerAngles, goalRotation + initialCameraRotation, durationTime, null, eDelegate, 0);
		}
	}

	void OnComplete()
	{
	}

    protected void OnAppPaused()
    {
        TweenRotation tw = cameraToRumble.GetComponent<TweenRotation>();
        
        if( tw != null )
        {
            tw.enabled = false;
        }
    }

    protected void OnAppResumed()
    {
        TweenRotation tw = cameraToRumble.GetComponent<TweenRotation>();
        
        if( tw != null )
        {
            tw.enabled = true;
        }
    }

    protected void OnGameComplete()
    {
        TweenRotation[] tws = cameraToRumble.GetComponents<TweenRotation>();

        foreach( TweenRotation tw in tws )
        {
            Destroy( tw );
        }
    }

    protected void AddListeners()
    {
        if( VehicleEngineWorld.VEWinstance != null )
        {
            VehicleEngineWorld.VEWinstance.OnGameComplete += OnGameComplete;
        }

        if( MiniGamePause.Instance != null )
        {
            MiniGamePause.Instance.ApplicationPaused += OnAppPaused;
            MiniGamePause.Instance.ApplicationResumed += OnAppResumed;
        }
    }

    protected void RemoveListeners()
    {
        if( VehicleEngineWorld.VEWinstance != null )
        {
            VehicleEngineWorld.VEWinstance.OnGameComplete -= OnGameComplete;
        }

        if( MiniGamePause.Instance != null )
        {
            MiniGamePause.Instance.ApplicationPaused -= OnAppPaused;
            MiniGamePause.Instance.ApplicationResumed -= OnAppResumed;
        }
    }
}
