/*
 * Moves the object by the device's accumulated rotation, so the page shifts as the device tilts.
 */
using UnityEngine;

public class GyroParallax : MonoBehaviour
{
    bool isInitialized;//boolean to check support of gryro

    float distanceCoveredX;//value to rotate page in X-Axis
    float distanceCoveredY;//value to rotate page in Y-Axis
    public float parallaxClamp = 30f;//gryro parallax clamp
    public float parallaxSpeed = .8f;//speed multiplier

    private Vector2 rotationRate = Vector2.zero;
    private Vector2 rotationRateClamped = Vector2.zero;

    public void Awake()
    {
        // The gyro is switched on even where it isn't supported; isInitialized alone decides
        // whether updates run.
        Input.gyro.enabled = true;
        if (SystemInfo.supportsGyroscope)
        {
            isInitialized = true;
        }
    }

    void FixedUpdate()
    {
        UpdatePagePositionWithGyro();
    }

    void UpdatePagePositionWithGyro()
    {
        if (isInitialized)
        {
            // Rotation rate in radians per second times the step gives the angle turned; in
            // FixedUpdate Time.deltaTime is the fixed step. Turning about the y axis moves x, and
            // about x moves y.
            distanceCoveredX -= Input.gyro.rotationRateUnbiased.y * Time.deltaTime;
            distanceCoveredY += Input.gyro.rotationRateUnbiased.x * Time.deltaTime;
            rotationRate.Set(distanceCoveredX * Mathf.Rad2Deg, distanceCoveredY * Mathf.Rad2Deg);
            rotationRate = rotationRate * parallaxSpeed;
            // Worked example: 0.2 rad accumulated is about 11.46 degrees, times 0.8 gives 9.17,
            // which is within the ±30 clamp.
            rotationRateClamped.Set(Mathf.Clamp(rotationRate.x, -parallaxClamp, parallaxClamp), Mathf.Clamp(rotationRate.y, -parallaxClamp, parallaxClamp));
			
            // The offset is multiplied by the object's own scale, so larger pages shift further.
            transform.localPosition = new Vector3(rotationRateClamped.x * transform.localScale.x, rotationRateClamped.y * transform.localScale.y, transform.localPosition.z);
        }
    }
}
