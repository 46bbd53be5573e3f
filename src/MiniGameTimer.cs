/*
 * Runs the countdown shown before a mini-game starts or resumes. StartCountDown stores the mode
 * and callback, initializes the panel manager and subscribes to its completion. On completion the
 * timer either resumes the MiniGame or starts it with the stored callback, then destroys its own
 * GameObject, so each timer object is used once.
 */
using UnityEngine;
using System;


public class MiniGameTimer : MonoBehaviour 
{
	public DevFramePanelManager panelManager;

    private Action<bool> OnComplete;
    
    private MiniGameTimerCallback callback;
    
    public enum MiniGameTimerCallback
    {
        STARTGAME,
        RESUME
    }
	
	private void OnDestroy()
    {
        this.panelManager = null;
        this.OnComplete = null;
    }

	public void StartCountDown (MiniGameTimerCallback callback, Action<bool> onComplete = null)
	{
        this.callback = callback;
        this.OnComplete = onComplete;
        this.panelManager.Initialize();
        // The subscription happens after Initialize. The timer object is destroyed in the handler,
        // so the subscription is not removed here.
        this.panelManager.onCompleteCallback += HandleonCompleteCallback;
	}

    private void HandleonCompleteCallback(GameObject obj)
    {
        switch (this.callback)
        {
            case MiniGameTimerCallback.RESUME:
                MiniGame.Instance.Resume();
                break;
            case MiniGameTimerCallback.STARTGAME:
                // onComplete defaults to null, in which case StartGame receives null.
                MiniGame.Instance.StartGame(this.OnComplete);
                break;
        }
        
        Destroy(this.gameObject);
    }
}
