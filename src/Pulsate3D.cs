/*
 * Animates an object from zero scale up to finalScale while blending its material color from the
 * starting color to finalColor. The ramp restarts every duration seconds for a set number of
 * cycles, after an initial delay.
 */
using UnityEngine;

public class Pulsate3D : MonoBehaviour
{
    [SerializeField] private Renderer mRenderer;

    [SerializeField] private float duration;
    [SerializeField] private float delay;
    [SerializeField] private Color finalColor;
    [SerializeField] private Vector3 finalScale;
    private int pulsateTrigger;
    private int pulsateCount;

    float pulsateTime;
    float delayTrigger;

    Transform myTransform;

    Color initColor;

    bool pulsate;

    void Awake()
    {
        myTransform = transform;

        initColor = mRenderer.material.color;
        Stop();
    }

    void Update()
    {
        if(!pulsate)
            return;
        // Nothing in this class resets delayTrigger, so the delay applies only before the first
        // pulse in the component's life.
        if(delayTrigger <= delay) 
        {
            delayTrigger += Time.deltaTime;
            return;
        }

        if(pulsateTime > duration) 
        {
            pulsateTime = 0;
            pulsateTrigger++;
            // Pulsate(2) stops after the third ramp ends, because the check needs pulsateTrigger
            // to exceed the count.
            if(pulsateTrigger > pulsateCount)
                Stop();
        }

        // After a Stop in this frame pulsateTime is 0, so the last state drawn is zero scale with
        // the starting color.
        float lerpTime = Mathf.InverseLerp(0, duration, pulsateTime);
        UpdateScale(lerpTime);
        UpdateColor(lerpTime);

        pulsateTime += Time.deltaTime;
    }

    void UpdateScale(float lerpTime)
    {
        myTransform.localScale = Vector3.Lerp(Vector3.zero, finalScale, lerpTime);
    }

    void UpdateColor(float lerpTime)
    {
        mRenderer.material.color = Color.Lerp(initColor, finalColor, lerpTime);
    }

    public void Pulsate(int count)
    {
        pulsateCount = count;
        pulsateTrigger = 0;
        pulsate = true;
    }

    public void Stop()
    {
        pulsate = false;
    }

    public void Reset()
    {
        Stop();
        myTransform.localScale = Vector3.zero;
    }
}
