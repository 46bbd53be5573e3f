/*
 * Drives a distance gauge made of a label, an arrow turned between -90 and -450 degrees, and a
 * radial fill. SetInitialDistance and SetFinalDistance must be called before Initialize, which
 * derives range from them. UpdateDistance then maps each live distance into that range and reports
 * whether firing should stop and whether the cut-scene point is reached.
 */
using UnityEngine;

public class GameHUDDistance : MonoBehaviour
{
    private const float initialZRotation = -90;
    private const float targetZRotation = -450;

    public UILabel distanceLabel;
    public Transform arrowParent;
    public UISprite fill;

    private int initialDistance;
    private int finalDistance;
    private int range;

    #region Monobehaviour funcs

    void OnDestroy()
    {
        distanceLabel = null;
        arrowParent = null;
        fill = null;
    }

    #endregion Monobehaviour funcs

    #region Public Funcs

    public void Initialize()
    {
        distanceLabel.text = initialDistance.ToString();
        arrowParent.transform.eulerAngles = Vector3.forward * initialZRotation;
        fill.fillAmount = 1;
        range = initialDistance - finalDistance;
    }

    public void Reset()
    {
        fill.fillAmount = 1;
        arrowParent.localEulerAngles = Vector3.forward * initialZRotation;
        distanceLabel.text = initialDistance.ToString();
    }

    public bool UpdateDistance(float distance, float targetDistanceForCutScene, out bool shdStopFiring,float targetDistanceToStopShooting)
    {
        // Normalises into the range. Example: initial 500, final 100 gives range 400; a distance
        // of 300 gives dist 0.5, the arrow at -90 - 180 = -270, fill 0.5 and the label 250.
        float dist = distance - finalDistance;
        dist /= range;
        float eulerAngle = initialZRotation - (dist * 360);
        // Clamps the arrow to one full turn, from -90 down to -450, so distances outside the range
        // pin it at an end.
        if (eulerAngle < targetZRotation)
        {
            eulerAngle = targetZRotation;
        }

        if ( eulerAngle > initialZRotation )
        {
            eulerAngle = initialZRotation;
        }

        arrowParent.localEulerAngles = Vector3.forward * eulerAngle;
        float fillAmount = dist;
        if (fillAmount < 0)
        {
            fillAmount = 0;
        }
        if (fillAmount > 1)
        {
            fillAmount = 1;
        }
        fill.fillAmount = fillAmount;
        float distValue = dist * initialDistance;
        distanceLabel.text = ((int)distValue).ToString();
        // distValue is the scaled figure shown on the label, not the raw distance, so both
        // thresholds are compared in initial-distance units.
        if (distValue > targetDistanceToStopShooting)
        {
            shdStopFiring = false;
        }
        else
        {
            shdStopFiring = true;
        }
        // Returns true once the scaled distance is at or below the cut-scene threshold.
        if (distValue > targetDistanceForCutScene)
        {
            return false;
        }
        return true;
    }

    public void SetInitialDistance(float distance)
    {
        // The int cast truncates, so 499.9 is stored as 499.
        initialDistance = (int)distance;
    }

    public void SetFinalDistance(float distance)
    {
        finalDistance = (int)distance;
    }

    #endregion Public Funcs
}
