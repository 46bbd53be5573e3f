/*
 * Counts a duration down while started, either continuously by frame time or by whole units, one
 * for each second of accumulated time. Call InitializeMonoTimer before StartTimer, because
 * duration starts at zero. RegisterOnUpdateHandler keeps only the latest handler, which receives
 * true once the time has run out.
 */
using System;
using UnityEngine;

public class MonoCountdownTimer : MonoBehaviour
{
    private Action<bool> onUpdateTime;
    private float countdownInterval = 1f;

    [SerializeField] private bool smooth;
    
    private float duration;
    private float currentTime;
    private float countdownTrigger;
    private bool startCountdown;

    public float Duration
    {
        get { return duration; }
    }

    public float CurrentTime
    {
        get { return currentTime; }
    }

    private void Update()
    {
        // Once currentTime reaches zero, Update does nothing until Reset or InitializeMonoTimer
        // restores a positive value.
        if (!startCountdown || currentTime <= 0)
            return;

        if (smooth)
        {
            currentTime -= Time.deltaTime;
            
            if (onUpdateTime != null)
            {
                onUpdateTime.Invoke(currentTime <= 0);
            }
        }
        else
        {
            // Example: with 3 left, one second of frames drops it to 2; time past the interval is
            // discarded when the trigger resets.
            countdownTrigger += Time.deltaTime;

            if (countdownTrigger >= countdownInterval)
            {
                countdownTrigger = 0;
                currentTime -= 1;
                
                if (onUpdateTime != null)
                {
                    onUpdateTime.Invoke(currentTime <= 0);
                }
            }
        }
    }

    public void InitializeMonoTimer(float duration)
    {
        this.duration = duration;

        currentTime = this.duration;
    }

    public void RegisterOnUpdateHandler(Action<bool> updateTimeHandler)
    {
        onUpdateTime = updateTimeHandler;
    }

    public void StartTimer()
    {
        startCountdown = true;
    }

    public void PauseTimer()
    {
        startCountdown = false;
    }

    public void Resume()
    {
        startCountdown = true;
    }

    public void Reset()
    {
        startCountdown = false;

        currentTime = duration;
        
        if (onUpdateTime != null)
        {
            onUpdateTime.Invoke(currentTime <= 0);
        }
    }
}
