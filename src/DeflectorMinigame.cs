/*
 * Runs a paddle-deflection game: balls fall under reduced 2D gravity from random spawn points, a
 * Rigidbody2D paddle follows the tracked tool, and trigger zones count hits and misses until one
 * count reaches its limit. StartCountDown leads to the base countdown, either directly or after a
 * one-time calibration through ABTDeflectorController. StartGame then unpauses play, FixedUpdate
 * spawns balls at a shrinking interval, and Zone events feed the hit and miss handlers. Those
 * handlers call Completed, which plays an ending voice line that raises the result panel. _paused
 * gates spawning and paddle motion across SetPaused, Update and FixedUpdate, while _jitterPopup,
 * set by the static PauseGame, freezes both update loops outright.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof(ABTManagerDeflector))]
public class DeflectorMinigame : MiniGame
{
	/// <summary>
	/// FixedUpdate spawns nothing while BallContainer already holds this many balls.
	/// </summary>
	private const int ConcurrentBalls = 5;
	/// <summary>
	/// The spawn interval starts at 3 seconds and shrinks by 0.1 seconds per second of unpaused
	/// play while it is above 2, so it reaches about 2 seconds after roughly 10 seconds.
	/// </summary>
	private const float StartTimeInterval = 3.0f;
	private const float EndTimeInterval = 2.0f;
	private const float TimeIntervalDecreaseRate = 0.1f;
	/// <summary>
	/// Lower bounds that GetStarRating applies to the fraction (BallsToWin - misses) / BallsToWin.
	/// </summary>
	private const float ThreeStars = 0.5f;
	private const float TwoStars = 0.25f;
	private const float OneStar = 0.0f;
	
	public ABTToolBase Tool;
	/// <summary>
	/// The hit and miss handlers compare with ==, so each limit ends the round only on the exact
	/// count that reaches it.
	/// </summary>
	public int BallsToWin = 30;
	public int BallsToLose = 30;
	
	public Rigidbody2D Paddle;
	public List<GameObject> BallPrefabs;
	public Transform BallContainer;
	public List<Blocker> Blockers;
	/// <summary>
	/// Spawner objects add and remove their own transforms here at runtime; SpawnBall picks one at
	/// random, so the list needs an entry whenever a spawn fires.
	/// </summary>
	public List<Transform> SpawnPoints;
	public List<Zone> HitZones;
	public List<Zone> MissZones;
	/// <summary>
	/// Balls turn red while inside one of these zones and white again on exit.
	/// </summary>
	public List<Zone> RedZones;
	public UILabel HitLabel;
	public UILabel MissLabel;
	public Animation HitBackground;
	public Animation MissBackground;
	public DeflectorGamePause GamePause;
	
	public SoundID_Path ambientSound;
	public SoundID_Path winSound;
	public SoundID_Path lostSound;
	public SoundID_Path introSound;
	public SoundID_Path BackgroundMusic;
	public SoundID_Path[] SuccessVO;
	public SoundID_Path[] FailureVO;
	public SoundID_Path EndWinVO;
	public SoundID_Path EndLoseVO;
	
	/// <summary>
	/// Holds the result of the most recently completed round; Continue reports it.
	/// </summary>
	private bool _successTracker = true;
	
	/// <summary>
	/// While true, FixedUpdate neither times nor spawns balls, and the paddle tracks the tool only
	/// once no balls remain.
	/// </summary>
	private bool _paused;
	/// <summary>
	/// Set by PauseGame and cleared by ResumeGame; while true, Update and FixedUpdate return at
	/// once.
	/// </summary>
	private bool _jitterPopup;
	private int _hits;
	private int _misses;
	/// <summary>
	/// Seconds since the last spawn, compared against _spawnRate, the current interval.
	/// </summary>
	private float _spawnDelay;
	private float _spawnRate;
	
	[SerializeField]
	private string soundsPath;
	
	/// <summary>
	/// Makes calibration run only on the first StartCountDown; later calls, including the one from
	/// Restart, go straight to the countdown.
	/// </summary>
	private bool _calibrationInit;
	/// <summary>
	/// Holds the countdown callback only between starting calibration and OnCalibrationComplete.
	/// </summary>
	private System.Action<bool> _onComplete;
	
	/// <summary>
	/// Round-robin indexes into SuccessVO and FailureVO.
	/// </summary>
	private int _successVOTracker = 0;
	private int _failureVOTracker = 0;
	
	/// <summary>
	/// Initialize does not reset this, so AdjustRotation runs only the first time the paddle
	/// appears.
	/// </summary>
	private bool firstTimeInit = false;
	
	/// <summary>
	/// Spreads the pause state to every blocker and every Ball under BallContainer so moving
	/// objects freeze together with the spawn timer.
	/// </summary>
	private void SetPaused(bool paused)
	{
		_paused = paused;
		
		foreach (var blocker in Blockers)
		{
			blocker.SetPaused(paused);
		}

		var balls = BallContainer.GetComponentsInChildren<Ball>();
		foreach (var ball in balls)
		{
			ball.SetPaused(paused);
		}
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		// Physics2D.gravity is global, so this weaker downward pull applies to all 2D bodies in
		// the scene, not only the balls.
		Physics2D.gravity = new Vector2(0.0f, -2.0f);
		
		foreach (var zone in HitZones)
			zone.Entered += OnBallEnteredHitZone;

		foreach (var zone in MissZones)
			zone.Entered += OnBallEnteredMissZone;

		foreach (var zone in RedZones)
		{
			zone.Entered += OnBallEnteredRedZone;
			zone.Exited += OnBallExitedRedZone;
		}
		
		// Pause-screen events route into ApplicationPause and ApplicationResume.
		GamePause.ApplicationPaused += ApplicationPause;
		GamePause.ApplicationResumed += ApplicationResume;

        Tool.isPrimaryTool = true;
	}
	
	protected void Start()
	{
		Initialize();
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		GamePause = null;
		// Stops the SFX, BACKGROUND and VO layers so no sound outlives the game object.
		StopCompleteSound();
	}
	
	public override void Resume()
	{
		base.Resume();
	
		// Reuses the pause button's click handler, then PlaySounds restarts the layers that
		// PauseSounds halted.
		GamePause.OnPauseButtonClick(GamePause.pauseButton);
		
		PlaySounds();
	}
	
	/// <summary>
	/// With no ABTDeflectorController, the countdown starts at once; with one, the first call only
	/// starts calibration and defers the countdown to OnCalibrationComplete.
	/// </summary>
	public override void StartCountDown(System.Action<bool> onComplete)
	{
		if (ABTDeflectorController.Instance == null)
		{
			base.StartCountDown(onComplete);
			PlayIntroSound();
			GUIReset();
			GUIFadeIn();
		}
		else if (!_calibrationInit)
		{
			_onComplete = onComplete;
			ABTDeflectorController.Instance.completeCallback = onComplete;
			ABTDeflectorController.Instance.StartCalibration(OnCalibrationComplete);
            _calibrationInit = true;
        }
		else
		{
			base.StartCountDown(onComplete);
			PlayIntroSound();
			GUIReset();
			GUIFadeIn();
		}
	}
	
	public void OnCalibrationComplete()
	{
		// Start
		base.StartCountDown(_onComplete);
		PlayIntroSound();
		GUIReset();
		GUIFadeIn();

		// Cleared once it has been handed to the base countdown.
		_onComplete = null;
	}
	
	private void PlayIntroSound()
	{
		// The intro voice line is optional and is skipped when its ID is empty; background music
		// is created every time.
		if (introSound.soundID.Length > 0)
		{
			ElletecAudioController.CreateSound(	introSound.soundID,
												"VO",
												introSound.GetSoundName(soundsPath));
		}
		ElletecAudioController.CreateSound(	BackgroundMusic.soundID,
												"BACKGROUND",
												BackgroundMusic.GetSoundName(soundsPath),
												null,
												null,
												true,
												1.0f,
												true);
	}
	
	public override void StartResumeCountdown()
	{
		base.StartResumeCountdown();
		GUIFadeIn();
	}
	
	public override void Continue()
	{
		base.Continue();

        // Reports the stored result, which is true if Completed has not yet run.
        if (OnComplete != null)
        {
            OnComplete(_successTracker);
        }
	}
	
	public override void Restart()
	{
		base.Restart();
		PersistentData.Instance.CleanUpMemory();

        // Order matters: sounds stop and Initialize clears counters and balls before the error
        // header and the new countdown start; OnComplete is still the callback stored by
        // StartGame.
        StopCompleteSound();
		Initialize();

        ABTManager.Instance.errorActive = true;
        ABTManager.Instance.ShowErrorHeadder();

        StartCountDown(OnComplete);
	}
	
	public override void Initialize()
	{
		SetPaused(true);
		
		// Hidden so that Update shows it again only once the tool is tracked.
		Paddle.gameObject.SetActive(false);
	
		foreach (var blocker in Blockers)
			blocker.Reset();
	
		_hits = 0;
		_misses = 0;
		// "{0:00}" pads to two digits, so 7 shows as "07" while 123 stays "123".
		HitLabel.text = string.Format("{0:00}", _hits);
		MissLabel.text = string.Format("{0:00}", _misses);
		
		_spawnRate = StartTimeInterval;
		// Starting the delay equal to the interval makes the first ball spawn on the first
		// unpaused FixedUpdate, because 3 plus any deltaTime is at least the slightly reduced
		// interval.
		_spawnDelay = _spawnRate;
		
		// Searches all children of this object, not only BallContainer, for leftover balls.
		Ball[] balls = GetComponentsInChildren<Ball>();
		foreach (var ball in balls)
			GameObject.Destroy(ball.gameObject);
	}
	
	public override void StartGame(System.Action<bool> onComplete)
	{
		base.StartGame(onComplete);
		
		// Kept for Continue and Restart.
		OnComplete = onComplete;
        GamePause.Initialize();
		
		SetPaused(false);
		ABTManager.StartJitterDetection();

        ElletecAudioController.CreateSound(
			ambientSound.soundID,
			"SFX",
			ambientSound.GetSoundName(soundsPath),
			null,
			null,
			true);
	}

	public override void Completed(bool success)
	{
		// Every layer is stopped first so that the ending voice line plays alone.
		StopCompleteSound();
		MiniGame.pauseOnAppBackground = false;	
		
		SetPaused(true);

        GUIFadeOut();
        GUIDisable();

        ABTManager.Instance.errorActive = false;
        ABTManager.Instance.HideErrorHeadder();

        ABTManager.activeTool.HideError();

		// Tracker takes the result of this round.
		_successTracker = success;

		if (success)
		{
			// BringSuccessPanel is passed to CreateSound here, and the panel and win sound are
			// raised only through that call.
			ElletecAudioController.CreateSound(	EndWinVO.soundID,
												"VO",
												EndWinVO.GetSoundName(soundsPath),
												BringSuccessPanel);
		}
		else
		{
			ElletecAudioController.CreateSound(	EndLoseVO.soundID,
											"VO",
											EndLoseVO.GetSoundName(soundsPath),
											BringFailPanel);
		}
	}
	
	private void BringSuccessPanel()
	{
        BringInSuccessPanel();
		ElletecAudioController.CreateSound(	winSound.soundID, 
											"SFX", 
											winSound.GetSoundName(soundsPath));
	}
	
	private void BringFailPanel()
	{	
		BeingInFailPanel();
        ElletecAudioController.CreateSound(	lostSound.soundID, 
											"SFX", 
											lostSound.GetSoundName(soundsPath));
	}
	
	protected void Update()
	{
		if (_jitterPopup)
			return;
		
		// Paddle tracking runs during play, and while paused only once no balls are left.
		if (!_paused || BallContainer.GetComponentsInChildren<Ball>().Length == 0)
		{
			ABTManagerDeflector abt 
				= GetComponent<ABTManagerDeflector>();
			
			// On the first tracked frame, the body is placed at the tool pose before it is
			// activated, so it does not appear at a stale position.
			if (abt.ToolTracking && !Paddle.gameObject.activeSelf)
			{
				Paddle.position = abt.ToolPosition;
				Paddle.rotation = abt.ToolRotation;
				

				if (!firstTimeInit)
				{
					ABTManager.activeTool.AdjustRotation();
					firstTimeInit = true;
				}


				Paddle.gameObject.SetActive(true);
				// Asks the UI sprite to refresh after reactivation.
				Paddle.GetComponent<UISprite>().MarkAsChanged();
			}
			else if (!abt.ToolTracking && Paddle.gameObject.activeSelf)
			{
				Paddle.gameObject.SetActive(false);
			}
		}
	}
	
	protected void FixedUpdate()
	{
		if (_jitterPopup)
			return;
		
		if (!_paused || BallContainer.GetComponentsInChildren<Ball>().Length == 0)
		{
			ABTManagerDeflector abt
				= GetComponent<ABTManagerDeflector>();
			if (abt.ToolTracking && Paddle.gameObject.activeSelf)
			{
				// MovePosition and MoveRotation move the body through the physics step, so balls
				// collide with the paddle as it moves instead of it teleporting.
				Paddle.MovePosition(abt.ToolPosition);
				Paddle.MoveRotation(abt.ToolRotation);
			}
		}
		
		if (_paused)
			return;
		
		_spawnDelay += Time.deltaTime;
		
		if (_spawnRate > EndTimeInterval)
		{
			// Example: from 3.0, after 5 seconds the interval is about 2.5; once it is at or below
			// 2.0 it stops shrinking.
			_spawnRate -= Time.deltaTime * TimeIntervalDecreaseRate;
		}
		
		if (_spawnDelay < _spawnRate)
			return;
		
		Ball[] balls = BallContainer.GetComponentsInChildren<Ball>();
		// At the cap, _spawnDelay keeps growing, so the next ball spawns on the first step after a
		// ball is removed.
		if (balls.Length >= ConcurrentBalls)
			return;
		
		SpawnBall();
		_spawnDelay = 0.0f;
	}
	
	private void SpawnBall()
	{
		GameObject prefab = 
			BallPrefabs[Random.Range(0, BallPrefabs.Count)];
		
		GameObject ball = GameObject.Instantiate(prefab) as GameObject;
		// Parenting under BallContainer lets SetPaused and the spawn cap find the ball; local
		// rotation and scale are then reset, since assigning parent keeps the world transform.
		ball.transform.parent = BallContainer;
		ball.transform.localPosition = 
			SpawnPoints[Random.Range(0, SpawnPoints.Count)].transform.localPosition;
		ball.transform.localRotation = Quaternion.identity;
		ball.transform.localScale = Vector3.one;
	}
	
	private void OnBallEnteredHitZone(Ball ball)
	{
		Destroy(ball.gameObject);
		
		_hits++;
		HitLabel.text = string.Format("{0:00}", _hits);
		HitBackground.Play();
		
		// With BallsToWin 30, voice lines play at hits 3, 6 and so on up to 27, and at 30 the
		// round completes instead.
		if (_hits == BallsToWin)
		{
			Completed(true);
		}
		
		if (_hits % 3 == 0 && _hits != BallsToWin)
		{
			PlaySuccessFailVO(true);
		}
	}
	
	private void OnBallEnteredMissZone(Ball ball)
	{
		Destroy(ball.gameObject);
		
		_misses++;
		MissLabel.text = string.Format("{0:00}", _misses);
		MissBackground.Play();
		
		// Mirrors the hit handler: a miss count equal to BallsToLose fails the round, and every
		// third miss below it plays a failure line.
		if (_misses == BallsToLose)
		{
			Completed(false);
		}
		
		if (_misses % 3 == 0 && _misses != BallsToLose)
		{
			PlaySuccessFailVO(false);
		}
	}
	
	private void OnBallEnteredRedZone(Ball ball)
	{
		UISprite sprite = ball.GetComponent<UISprite>();
		sprite.color = Color.red;
	}
	
	private void OnBallExitedRedZone(Ball ball)
	{
		UISprite sprite = ball.GetComponent<UISprite>();
		sprite.color = Color.white;
	}

	protected override int GetStarRating ()
	{
		// Example with BallsToWin 30: 10 misses give 0.667 for 3 stars, 20 give 0.333 for 2, 25
		// give 0.167 for 1, and 30 give 0 for 1; only more misses than BallsToWin reaches the
		// throw.
		float percentage = (BallsToWin - _misses) / (float)BallsToWin;
		
		if (percentage >= ThreeStars)
		{
			Debug.Log("3");
			return 3;
		}
		else if (percentage < ThreeStars && percentage >= TwoStars)
		{
			Debug.Log("2");
			return 2;
		}
		else if (percentage < TwoStars && percentage >= OneStar)
		{
			Debug.Log("1");
			return 1;
		}
		
		throw new System.InvalidOperationException("When lost this should not be called");
	}
	
	/// <summary>
	/// Lets Zone and Wall resolve sound names without a reference; returns an empty string when the
	/// active MiniGame is not a DeflectorMinigame.
	/// </summary>
	public static string SoundsPath
	{
		get
		{
			if (MiniGame.Instance is DeflectorMinigame)
				return (MiniGame.Instance as DeflectorMinigame).soundsPath;
			return string.Empty;
		}
	}
	
	private void StopCompleteSound()
	{
		ElletecAudioController.StopLayer("SFX");
		ElletecAudioController.StopLayer("BACKGROUND");
		ElletecAudioController.StopLayer("VO");
		
	}

	private void PauseSounds()
	{
		ElletecAudioController.PauseLayer("SFX");
		ElletecAudioController.PauseLayer("BACKGROUND");
		ElletecAudioController.PauseLayer("VO");
	}
	
	private void PlaySounds()
	{
		ElletecAudioController.PlayLayer("SFX", false);
		ElletecAudioController.PlayLayer("BACKGROUND", false);
		ElletecAudioController.PlayLayer("VO", false);
	}
	
	/// <summary>
	/// Static entry points that pause or resume play on the current instance and also set the
	/// _jitterPopup freeze.
	/// </summary>
	public static void PauseGame()
	{
		var dMinigame = MiniGame.Instance as DeflectorMinigame;
		dMinigame.SetPaused(true);
		dMinigame._jitterPopup = true;
	}
	
	public static void ResumeGame()
	{
		var dMinigame = MiniGame.Instance as DeflectorMinigame;
		dMinigame.SetPaused(false);
		dMinigame._jitterPopup = false;
	}
	
	private void ApplicationPause()
	{
		SetPaused(true);
		
		GUIFadeOut();
		GUIDisable();
		
		PauseScreen.Initialize();
		
		PauseSounds();
	}
	
	/// <summary>
	/// Sounds are not restarted here; Resume calls PlaySounds.
	/// </summary>
	private void ApplicationResume()
	{
		SetPaused(false);
		
		GUIEnable();
	}
	
	#region Menu
	private void GUIReset()
	{
		GamePause.Reset();
	}
	
	private void GUIFadeIn()
	{
	}
	
	private void GUIFadeOut()
	{
	}
	
	private void GUIDisable()
	{
		GamePause.DisablePauseButton();
	}
	
	private void GUIEnable()
	{
	}
	#endregion
	
	private void PlaySuccessFailVO(bool success)
	{
		// All these lines share the ID "SuccessFailVO", so a new one is skipped while the previous
		// one is still playing.
		if(ElletecAudioController.IsSoundPlaying("SuccessFailVO"))
			return;
		
		if(success)
		{
			ElletecAudioController.CreateSound(	"SuccessFailVO",
                                                        	"VO",
                                                			SuccessVO[_successVOTracker].GetSoundName(soundsPath));
			
			_successVOTracker++;
			// The index wraps around: with three clips it goes 0, 1, 2, 0, and it advances only
			// when a clip is actually created.
			if (_successVOTracker >= SuccessVO.Length)
				_successVOTracker = 0;
		}
		else
		{
			ElletecAudioController.CreateSound(	"SuccessFailVO",
                                                        	"VO",
                                                			FailureVO[_failureVOTracker].GetSoundName(soundsPath));
			
			_failureVOTracker++;
			if (_failureVOTracker >= FailureVO.Length)
				_failureVOTracker = 0;
		}
	}
}
