/*
 * Shared lifecycle for a mini-game scene: it keeps a single live instance, loads a countdown
 * prefab from Resources before play, and handles start, complete, restart, resume and continue
 * steps plus the star-rating display. Within this class, pauseOnAppBackground is set true only by
 * StartGame and Resume, and the screen is kept awake while an instance lives. Subclasses supply
 * Initialize and may override GetStarRating, which here returns -1.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public abstract class MiniGame : MonoBehaviour
{
	public static int Number;
	public static bool pauseOnAppBackground =false;
	public int EpisodeID;
	public Action<bool> OnComplete;
	
	protected static MiniGame instance = null;
	public static MiniGame Instance {
		get{
			return instance;
		}
	}
	
	private Transform countDownDevManagerTransform;
	protected bool hasGameStarted;
	protected SleepTimeout defaultTimeOut;
	
	protected virtual void Awake()
	{
		// Number counts every Awake, duplicates included; a second instance destroys its own
		// object and leaves the first in place.
		Number ++;
		if(instance!=null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		pauseOnAppBackground =false;
		Screen.sleepTimeout = 	SleepTimeout.NeverSleep;
	}
	
	protected virtual void OnDestroy()
	{
		// Only the live instance restores the sleep timeout and clears shared state; a rejected
		// duplicate returns here.
		if(instance != this)
		{
			return;
		}
		countDownDevManagerTransform = null;
		
		OnComplete = null;
		instance = null;
		
		PersistentData.Instance.CleanUpMemory ();
		pauseOnAppBackground = false;
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
	
	public abstract void Initialize();
	
	public virtual void StartGame(Action<bool> onComplete)
	{
		hasGameStarted = true;
		pauseOnAppBackground = true;
		GameDataManager.Instance.MiniGameStarted(EpisodeID);
		ElletecFlurryManager.logEvent("Game_Play_Ep" + EpisodeID);
		// A replay event is also logged when CheckMiniGameStarted reports the episode started;
		// this check runs after MiniGameStarted has recorded the current start.
		if(GameDataManager.Instance.CheckMiniGameStarted(EpisodeID))
		{
			Dictionary<string,string> flurryParams = new Dictionary<string, string>();
			flurryParams["Game"] = "Game" + PersistentData.currentComicEpisodeID.ToString();
			ElletecFlurryManager.logEventWithParameters("Game_Replay",flurryParams);
		}
	}
	
	public virtual void StartCountDown(Action<bool> onComplete)
	{
		pauseOnAppBackground =false ;
		// OnComplete is replaced only when both it and the argument are non-null, so a first call
		// leaves it unchanged; the argument is still passed to the timer either way.
		if(OnComplete!=null && onComplete !=null)
		{
			OnComplete = onComplete;
		}
		
		Transform countDown = ElletecHelper.InstantiatePrefabFromResources<Transform>("General/Prefabs/General/MiniGame/MiniGameCountDown");
		countDown.GetComponent<MiniGameTimer>().StartCountDown(MiniGameTimer.MiniGameTimerCallback.STARTGAME, onComplete);
	}
	
	public virtual void Completed(bool success)
	{
		pauseOnAppBackground =false ;
		if(success)
		{
			BringInSuccessPanel();
		}
		else
		{
			BeingInFailPanel();
		}
	}
	
	public virtual void Restart()
	{
		StarRating.ResetStars();
		hasGameStarted = false;
	}
	
	public virtual void Continue()
	{
		pauseOnAppBackground =false;
	}
	
	protected void BringInSuccessPanel()
	{
		hasGameStarted = false;
		StarRating.Init(GetStarRating());
	}
	
	protected void BeingInFailPanel()
	{
		hasGameStarted = false;
		StarRating.Init(-1);
	}
	
	public virtual void StartResumeCountdown()
	{
		pauseOnAppBackground =false ;
		countDownDevManagerTransform = ElletecHelper.InstantiatePrefabFromResources<Transform>("General/Prefabs/General/MiniGame/MiniGameCountDown");
		countDownDevManagerTransform.GetComponent<MiniGameTimer>().StartCountDown(MiniGameTimer.MiniGameTimerCallback.RESUME, null);
	}
	
	public virtual void Resume()
	{
		pauseOnAppBackground =true;
	}
	
	protected virtual int GetStarRating()
	{
		return -1;
	}
}
