/*
 * Counts about three seconds of physics time while drawing a 1, 2 or 3 label. It then either
 * starts the mini-game with OnComplete or, when no callback is set, resumes it.
 */
using UnityEngine;
using System;

public class CountDownTimer : MonoBehaviour 
{
    public Action<bool> OnComplete;

    private float time = 0;

	void FixedUpdate () 
    {
        time += Time.deltaTime;

        // The check runs once per physics step, so the hand-off happens on the first step after
        // three seconds have passed.
        if (time > 3)
        {
            if (OnComplete != null)
            {
                MiniGame.Instance.StartGame(OnComplete);
            }
            else
            {
                MiniGame.Instance.Resume();
            }

            // Destroying only this component stops further FixedUpdate calls, so the start or
            // resume runs once.
            Destroy(this);
        }
	}

    void OnGUI()
    {
        if (time < 1)
        {
            GUILayout.Label("1");
        }
        else if (time > 1 && time < 2)
        {
            GUILayout.Label("2");
        }
        else
        {
            GUILayout.Label("3");
        }
    }

    void OnDestroy()
    {
        OnComplete = null;
    }
}
