/*
 * Runs a lane-based vehicle mini-game. Initialize loads the environment and character prefabs from
 * Resources, wires their limits and callbacks, and hides the HUD panels; StartCountDown fades the
 * panels in and plays an intro voice; StartGame starts the character and stores the completion
 * callback. Enemy ammo hits and obstacle hits are counted in static fields, three ammo hits end
 * the game as a failure, and both counts set the star rating. Completed fires OnGameComplete once,
 * plays end sounds, fades the HUD out and, after the end voice, shows the success or fail panel;
 * Continue passes whether any round succeeded to OnComplete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class VehicleEngineWorld : MiniGame 
{
	public string environmentPrefabPath;
	public string characterPrefabPath;
	public static VehicleEngineWorld VEWinstance;
	public HealthHUD healthHUD;
	public GameHUDDistance gameDistance;
	public MiniGamePause miniGamePause;
	public UIPanel GUIParenPanel;
	public Action OnGameComplete;
	
	public SoundID_Path successSound;
	public SoundID_Path failSound;
	public SoundID_Path[] winVO;
	public SoundID_Path[] failVO;
	public SoundID_Path[] idleSounds;
	public SoundID_Path EnemyHitFinalSFX;
	public SoundID_Path introSound;
	
	[SerializeField]
	protected GameObject environment;
	[SerializeField]
	protected GameObject character;
	public UIPanel topMatrixGrid;
	
	protected bool successTracker = false;
	
	public GameObject EnvironmentInstance
	{
		get
		{
			return environment;
		}
	}
	
	public GameObject CharacterInstance
	{
		get
		{
			return character;
		}
	}
	
	private void Start()
	{
		// Scenes whose name contains Test start the game on their own, with Completed as the
		// countdown callback.
		if(Application.loadedLevelName.Contains("Test"))
		{
			Initialize();
			StartCountDown(Completed);
		}
	}
	
	protected override void OnDestroy()
	{
		// A duplicate destroyed in Awake leaves the live game's statics alone, as in MiniGame.
		if(instance != this)
		{
			return;
		}
		base.OnDestroy();
		environmentPrefabPath = null;
		characterPrefabPath = null;
		// Once VEWinstance is null, CharacterAmmo's AddListeners and RemoveListeners skip this
		// world's event.
		VEWinstance = null;
		healthHUD = null;
		gameDistance = null;
		miniGamePause = null;
		OnGameComplete = null;
		
		environment = null;
		character = null;
		
		instance = null;
		OnComplete = null;
		StopCompleteSound();
		// panels is only filled by Initialize, so it may still be null here.
		if(panels != null)
		{
			for(int i=0;i<panels.Length;i++)
			{
				panels[i] = null;
			}
		}
		panels = null;
		successSound = null;
		failSound = null;
		winVO = null;
		failVO =null;
		idleSounds = null;
		introSound = null;
		topMatrixGrid = null;
		GUIParenPanel = null;
	}
	
	protected override void Awake()
	{
		base.Awake();
		// Only the surviving instance becomes VEWinstance; base.Awake has already destroyed a
		// duplicate's object.
		if(instance == this)
		{
			VEWinstance = this;
		}
	}
	
	public void PlayIdleSound()
	{
		if(idleSounds.Length>0 && MiniGameVOManager.Instance != null)
		{
			int idleSoundIndex = UnityEngine.Random.Range(0,idleSounds.Length);
			MiniGameVOManager.Instance.PlayVO(idleSounds[idleSoundIndex].GetSoundName());
		}
	}
	
	public override void Resume()
	{
		base.Resume();
		// Resuming reuses the pause button's click handler, passing it the pause button itself.
		miniGamePause.OnPauseButtonClick(miniGamePause.pauseButton);
	}
	
	public override void StartCountDown(Action<bool> onComplete)
	{
		base.StartCountDown(onComplete);
		// Initialize disabled these panels; here they are re-enabled and faded from alpha 0 to 1
		// over 0.75 s.
		foreach(UIPanel panel in panels)
		{
			panel .enabled = true;
		}
		
		foreach(UIPanel panel in panels)
		{
			panel.gameObject.Tween<TweenAlpha>(0,1,0.75f,CustomAnimationCurves.Instance.easeOutCurve);
		}
		
		miniGamePause.Reset();
		ElletecAudioController.StopLayer("VO");
		if(introSound.soundID.Length>0)
		{
			Debug.Log(introSound.GetSoundName());
			ElletecAudioController.CreateSound(introSound.soundID,"VO",introSound.GetSoundName());
		}
	}
	
	public override void StartResumeCountdown()
	{
		base.StartResumeCountdown();
		ElletecAudioController.PlayLayer("BACKGROUND",false);
		foreach(UIPanel panel in panels)
		{
			panel.gameObject.Tween<TweenAlpha>(0,1,0.75f,CustomAnimationCurves.Instance.easeOutCurve);
		}
		miniGamePause.DisablePauseButton();
	}
	
	public override void Continue ()
	{
		base.Continue ();
		ElletecAudioController.StopLayer("VO");
		if(OnComplete != null)
		{
			OnComplete(successTracker);
		}
	}
	
	public override void Restart()
	{
		base.Restart();
		ReInitialize();
		// Restart rebuilds the world and reuses the stored OnComplete as the countdown callback.
		StartCountDown(OnComplete);
	}
	
	private void ReInitialize()
	{
		// Destroy takes effect only at frame end, so the fields are nulled at once to make
		// Initialize load fresh prefabs.
		Destroy(environment);
		Destroy(character);
		environment = null;
		character = null;
		healthHUD.Reset();
		Overheat.Reset();
		gameDistance.Reset();
		PersistentData.Instance.CleanUpMemory();
		Initialize();
	}
	
	public override void Initialize()
	{
		if(panels==null)
		{
			// The child panel list is read once from GUIParenPanel and cached; copying it through
			// a List yields an array with the same elements.
			panels = GUIParenPanel.GetComponentsInChildren<UIPanel>();
			List<UIPanel> tempPanels = new List<UIPanel>(panels);
			panels = tempPanels.ToArray();
		}
		
		foreach(UIPanel panel in panels)
		{
			panel .enabled = false;
		}
		
		if(environment==null)
		{
			environment = ElletecHelper.InstantiatePrefabFromResources<Transform>(environmentPrefabPath,gameObject).gameObject;
		}
		if(character==null)
		{
			character = ElletecHelper.InstantiatePrefabFromResources<Transform>(characterPrefabPath,gameObject).gameObject;
		}
		
		// The distance HUD's start and end values come from the character prefab's Character
		// component.
		gameDistance.SetInitialDistance(character.GetComponent<Character>().GetInitialDistance());
		gameDistance.SetFinalDistance(character.GetComponent<Character>().GetFinalDistance());
		gameDistance.Initialize();
		
		// Hit counts are static, so every initialisation, including a restart, must zero them.
		obstaclesHitCount = 0;
		enemyAmmoHitCount = 0;
		
		ElletecAudioController.PlayLayer("SFX",false);
		ElletecAudioController.PlayLayer("BACKGROUND",false);
		ElletecAudioController.PlayLayer("VO",false);
		StopCompleteSound();
		// Limits and callbacks need both prefab instances, so they run after instantiation;
		// SetCallBacks adds handlers to the new instances.
		SetLimits();
		SetCallBacks();
	}
	
	public override void StartGame(Action<bool> onComplete)
	{
		base.StartGame(onComplete);
		character.GetComponent<Character>().Initialize();
		miniGamePause.Initialize();
		// OnComplete is stored here, after base.StartGame, because the base class does not keep
		// it.
		OnComplete = onComplete;
	}
	
	public void SpawnObstacle(Transform targetTransform, VECharacterController.Lanes lane)
	{
		environment.GetComponent<ObstacleSpawner>().SpawnObstacle(targetTransform,lane);
	}
	
	protected static int obstaclesHitCount;
	public void ObstacleHit()
	{
		obstaclesHitCount++;
	}
	
	protected static int enemyAmmoHitCount;
	public void EnemyAmmoHit()
	{
		enemyAmmoHitCount ++;
		// The health shown is 3 minus the hit count: 2 after one hit, 1 after two, and 0 after the
		// third, which fails the game.
		healthHUD.DecreaseHealth(3 - enemyAmmoHitCount);
		
		if(enemyAmmoHitCount == 3)
		{
			Completed(false);
		}
	}
	
	public override void Completed (bool success)
	{
		pauseOnAppBackground = false;
		// OnGameComplete is cleared after it fires, so later calls skip the whole end sequence.
		if(OnGameComplete!=null)
		{
			if(EnemyHitFinalSFX.soundID.Length>0)
			{
				ElletecAudioController.CreateSound(EnemyHitFinalSFX.soundID,"MENU_SFX",EnemyHitFinalSFX.GetSoundName());
			}
			ElletecAudioController.StopLayer("SFX");
			ElletecAudioController.StopLayer("BACKGROUND");
			OnGameComplete();
			OnGameComplete = null;
			
			currentSuccess = success;
			
			// successTracker stays true once any round of this instance has succeeded, even after
			// a failed restart; Continue reports it.
			successTracker = successTracker ||success;
			
			PlayCompleteSound(success);
			CompleteSequnce(success);
		}
	}
	
	public bool UpdateDistance(float distance,float targetDistanceForCutScene,out bool shdStopFiring,float targetDistanceToStopShooting)
	{
		return gameDistance.UpdateDistance(distance,targetDistanceForCutScene,out shdStopFiring,targetDistanceToStopShooting);
	}
	
	public void PauseGame()
	{
		int iterate = 0;
		foreach(UIPanel panel in panels)
		{
			// Only the first panel's fade gets a callback, so the pause screen opens once, after
			// 0.15 s.
			panel.gameObject.Tween<TweenAlpha>(1,0,0.15f,null,iterate++==0?new EventDelegate(GUIPauseFadeComplete):null );
		}
	}
	
	private void GUIPauseFadeComplete () {
		PauseScreen.Initialize();
	}
	
	public void StopController()
	{
		character.GetComponent<Character>().StopMoving();
	}
	
	public void PlaceWall()
	{
		Character character = this.character.GetComponent<Character>();
		
		EnemyTargetLocker targetLocker = character.secondaryCharacter.character.GetComponentInChildren<EnemyTargetLocker>();
		
		// The Hit clip's length divided by its play speed, times the secondary character's speed.
		// For example, a 2 s clip at speed 1 with a character speed of 5 gives 10.
		float normalizedTime = targetLocker.animation.GetClip("Hit").length / targetLocker.animation["Hit"].speed * character.secondaryCharacter.speed;
		
		Vector3 distanceVector = targetLocker.GetPositionAfterHitAnimation(normalizedTime);
		
		// The environment piece at the predicted point is found, and a marker object is placed at
		// its far z edge; AddWall then puts the wall prefab there.
		GameObject targetEnvironmentObject = environment.GetComponent<EnvironmentCity>().GetTargetEnvironmentObject(distanceVector);
		
		GameObject wallLocation = new GameObject("asdasdasdasdasd");
		
		wallLocation.transform.position = GetTargetPositionFromObject(targetEnvironmentObject); 
		
		AddWall(wallLocation);
	}
	
	public void AddWall(GameObject obj)
	{
		Transform t = ElletecHelper.InstantiatePrefabFromGameObject<Transform>(wallObject,environment);
		
		t.position = obj.transform.position;
		
		// Translate with no space argument works in local space, so the wall rises 8 units along
		// its own up axis.
		t.Translate(new Vector3(0,8,0));
	}
	
	private Vector3 GetTargetPositionFromObject(GameObject targetEnvironmentObject)
	{
		GameObject t = new GameObject("this is it");
		
		t.transform.parent = targetEnvironmentObject.transform.parent;
		
		// Only z is kept, and x and y are zero. The z value is the bounds centre plus half the
		// depth, so a centre of 40 with a depth of 20 gives z 50.
		t.transform.position = Vector3.forward*(targetEnvironmentObject.renderer.bounds.center.z+targetEnvironmentObject.renderer.bounds.size.z/2);
		
		return t.transform.position;
	}
	
	public GameObject wallObject;
	UIPanel[] panels;
	bool currentSuccess;

	private void StopCompleteSound()
	{
		ElletecAudioController.StopLayer("SFX");
		ElletecAudioController.StopLayer("BACKGROUND");
		ElletecAudioController.StopLayer("VO");
	}
	
	private void PlayCompleteSound(bool success) 
	{
		if(success)
		{
			if(successSound.soundID.Length>0)
			{
				ElletecAudioController.CreateSound(successSound.soundID,"SFX",successSound.GetSoundName(),null,transform,false,1,false);
			}
			if(winVO.Length>0)
			{
				// The end panels appear only after this VO finishes; with no win or fail VO,
				// GameEndVOComplete is called at once.
				ElletecAudioController.CreateSound(winVO[0].soundID,"VO",winVO[0].GetSoundName(),GameEndVOComplete);
			}
			else
			{
				GameEndVOComplete();
			}
		}
		else
		{
			if(failSound.soundID.Length>0)
			{
				ElletecAudioController.CreateSound(failSound.soundID,"SFX",failSound.GetSoundName(),null,transform,false,1,false);
			}
			if(failVO.Length>0)
			{
				ElletecAudioController.CreateSound(failVO[0].soundID,"VO",failVO[0].GetSoundName(),GameEndVOComplete);
			}
			else
			{
				GameEndVOComplete();
			}
		}
	}
	
	private void CompleteSequnce(bool success)
	{
		int iterate = 0;
		foreach(UIPanel panel in panels)
		{
			// Only the first panel's fade calls GUIFadeComplete, which disables all the panels
			// once the 0.5 s fade ends.
			panel.gameObject.Tween<TweenAlpha>(1,0,0.5f,CustomAnimationCurves.Instance.easeOutCurve,iterate++==0?new EventDelegate(GUIFadeComplete):null );
		}
	}
	
	private void GUIFadeComplete()
	{
		foreach(UIPanel panel in panels)
		{
			panel.enabled = false;
		}
	}
	
	private void GameEndVOComplete()
	{
		if(currentSuccess)
		{
			// On success, the panel waits a further 9 s after the end voice; on failure, the fail
			// panel shows at once.
			StartCoroutine(Coroutine_BringInSuccessPanel());
		}
		else
		{
			BeingInFailPanel();
		}
	}
	
	private IEnumerator Coroutine_BringInSuccessPanel()
	{
		yield return new WaitForSeconds(9f);
		
		BringInSuccessPanel();
	}
	
	
	protected void SetLimits()
	{
		float limit= environment.GetComponent<Environment>().GetEnvironmentLimit();
		character.GetComponent<Character>().SetEnvironmentLimit(limit);
		float sideLimit = environment.GetComponent<Environment>().GetSideObjectsLimit();
		character.GetComponent<Character>().SetSideObjectsLimit(sideLimit);
	}
	
	protected void SetCallBacks()
	{
		environment.GetComponent<Environment>().EnvironmentCallBack+=EnvironmentCallBack;
		character.GetComponent<Character>().CharacterCallBack += CharacterCallBack;
	}
	
	protected void EnvironmentCallBack(Enums.EnvironmentCalls enumCallBack)
	{
		switch(enumCallBack)
		{
		case Enums.EnvironmentCalls.REACHED_ENVIRONMENT_EDGE:
			break;
			//no action plan for environment edge being crossed yet
		}
	}
	
	protected void CharacterCallBack(Enums.CharacterCalls enumCallBack)
	{
		switch(enumCallBack)
		{
		// Character events are forwarded to the environment's matching handler.
		case Enums.CharacterCalls.REACHED_ENVIRONMENT_EDGE:
			environment.GetComponent<Environment>().ReachedEnvironmentEdge();
			break;
		case Enums.CharacterCalls.REACHED_CAMERA_LIMIT:
			environment.GetComponent<Environment>().ReachedCameraLimit();
			break;
		}
	}
	
	
	//****************************star rating**********
	
	protected override int GetStarRating()
	{
		int ammoHitStars = GetEnemyAmmoHitStars();
		int obstaclesHitStars = GetObstaclesHitStars();
		
		// The rating is the lower of the two scores: for example, 0 ammo hits give 3, 5 obstacle
		// hits give 2, so the result is 2 stars.
		return (ammoHitStars<obstaclesHitStars? ammoHitStars : obstaclesHitStars);
	}
	
	private static int GetEnemyAmmoHitStars()
	{
		// Clamped to at least 1, so together with the obstacle bands a success rates 1 to 3 stars.
		int stars = 3 - enemyAmmoHitCount;
		if(stars <  1)
			stars = 1;
		return stars;
	}
	
	private static int GetObstaclesHitStars()
	{
		// Bands are 0 to 3 hits for 3 stars, 4 to 6 for 2, and 7 or more for 1.
		if(obstaclesHitCount <= 3)
		{
			return 3;
		}
		else if(obstaclesHitCount <= 6)
		{
			return 2;
		}
		else
		{
			return 1;
		}
	}
}
