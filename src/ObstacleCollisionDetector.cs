/*
 * Detects when the ContinuousCollisionAnchor's transform passes through this obstacle between
 * physics steps, with physics contact between the two colliders switched off. Each FixedUpdate
 * compares the anchor's previous and current positions with this object's position. When x and y
 * line up within epsilion and z crossed this object's z, it calls CollisionSuccess and destroys
 * the obstacle. Pause, resume and completion events reach it through listeners added in Start and
 * removed on completion or destroy.
 */
using UnityEngine;

public class ObstacleCollisionDetector : MonoBehaviour 
{
    public bool useDefaultEpsilion;
    public float epsilion = 0;
    private Vector3 previousFramePosition = default(Vector3);
    private Vector3 currentFramePosition = default(Vector3);

    private void Start()
    {
        // Physics contact with the anchor's collider is turned off, so hits come only from the
        // crossing test in FixedUpdate.
        Physics.IgnoreCollision(collider,ContinuousCollisionAnchor.Instance.colliderToCheck.collider);
        if(ContinuousCollisionAnchor.Instance!=null)
        {
            previousFramePosition = ContinuousCollisionAnchor.Instance.transform.position;
        }
        else
        {
            previousFramePosition = Vector3.zero;
        }
        if (useDefaultEpsilion) 
        {
            // float.Epsilon is the smallest positive float, so this tolerance means near-exact
            // equality.
            epsilion = float.Epsilon;
        }
        AddListeners();
    }

    private void OnDestroy()
    {
        RemoveListeners();
    }

    private void FixedUpdate()
    {
        bool isXEqual = false;
        bool isYEqual = false;
        currentFramePosition = ContinuousCollisionAnchor.Instance.transform.position;

        // The anchor must not have moved sideways during the step and must line up with the
        // obstacle on both x and y.
        isXEqual = IsEqual(previousFramePosition.x,currentFramePosition.x,epsilion);
        isXEqual &= IsEqual(previousFramePosition.x,transform.position.x,epsilion);

        isYEqual = IsEqual(previousFramePosition.y,currentFramePosition.y,epsilion);
        isYEqual &= IsEqual(previousFramePosition.y,transform.position.y,epsilion);

        if (isXEqual && isYEqual) 
        {
            // Example: with the obstacle at z 10, an anchor moving from z 9.5 to 10.4 in one step
            // is a hit. One staying below 10, or moving from above, is not.
            if (currentFramePosition.z > transform.position.z) 
            {
               if (previousFramePosition.z < transform.position.z)
                {
                    ContinuousCollisionAnchor.Instance.CollisionSuccess(this.collider);
                    Destroy(this.gameObject);
                }
            }
        }

        // Stored after the test, so the next step checks the segment travelled during that step.
        previousFramePosition = currentFramePosition;
    }

    private bool IsEqual(float x0, float x1, float epsilion)
    {
        // Inclusive check that x0 lies within [x1 - epsilion, x1 + epsilion].
        if (x0 >= (x1 - epsilion) && x0 <= (x1 + epsilion))
        {
            return true;
        }

        return false;
    }

    #region Override Funcs

    protected void OnAppPaused()
    {

    }

    protected void OnAppResumed()
    {
        if (ContinuousCollisionAnchor.Instance != null)
        {
            Physics.IgnoreCollision(collider, ContinuousCollisionAnchor.Instance.colliderToCheck.collider);
        }
    }

    /// <summary>
    /// After completion no pause or resume events reach this obstacle, though FixedUpdate keeps
    /// testing.
    /// </summary>
    protected void OnGameComplete()
    {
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
