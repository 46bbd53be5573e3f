using UnityEngine;
using System.Collections.Generic;

public class EndGameScreenManager : MonoBehaviour 
{
	private const int totalNumberOfCircleBars = 32;
	
	private const string resourcePath = "General/Prefabs/General/GUI/End Game Screen Prefabs/EndGameScreen";
	
	private const string menuAmbientAudio = "General/Audio/General/MainMenu/lego_agents_end_screen_music";
	
	public EndGameScreenFooter footer;
	public EndScreenCenterView centerScreen;
	public EndScreenHeader header;
	
	public bool rewardUnlocked;
	
	public string[] episodeAtlasLoaderResourcePath;
	
	private void Awake()
	{
		RegisterButtonCallbacks();
		LoadUniqueValues();
		LoadUniqueSprites();
	}
	
	private void Start()
	{
		ElletecAudioController.StopLayer(Enums.SoundLayers.SFX.ToString());
		
		centerScreen.SetAlpha(0);
		TurnOnScreen();
		
		ElletecAudioController.CreateSound("MenuAmbient",Enums.SoundLayers.BACKGROUND.ToString(),menuAmbientAudio,null,transform,true);
		
		ElletecAudioController.StopLayer(Enums.SoundLayers.MUSICBED.ToString());
	}
	
	private void OnDestroy()
	{
		UnregisterButtonCallbacks();
	}
	
	public static void Init(GameObject parent)
	{
		GameDataManager.Instance.EpisodeCompleted(PersistentData.currentComicEpisodeID); 
		
		Transform spawn = ElletecHelper.InstantiatePrefabFromResources<Transform>(resourcePath,parent);
		
		ReviewRating.Initialize(spawn.gameObject);
		LinkTo2014.Initialize(spawn.gameObject);
	}
	
	public void TurnOnScreen()
	{
		footer.SlideUp();
		centerScreen.FadeInScreen();
		header.SlideDown();
		PageSelectGUIManager.instance.HideMenu(null);
	}
	
	public void TurnOffScreen()
	{
		footer.SlideDown();
		centerScreen.FadeOutScreen();
		header.SlideUp();
	}
	
	private void LoadUniqueValues()
	{
		int s = GameDataManager.Instance.GetMiniGameRating(PersistentData.currentComicEpisodeID);
		switch(s)
		{
			case 1: 
				centerScreen.starOne.alpha = 1;
				break;
			case 2: 
				centerScreen.starOne.alpha = 1;
				centerScreen.starTwo.alpha = 1;
				break;
			case 3: 
				centerScreen.starOne.alpha = 1;
				centerScreen.starTwo.alpha = 1;
				centerScreen.starThree.alpha = 1;
				break;
			default: break;
		}

		float p = GameDataManager.Instance.GetIntelCollectedProgress(PersistentData.currentComicEpisodeID);
		int miniGamePieces = Mathf.RoundToInt((p / 100.0f) * totalNumberOfCircleBars);
		centerScreen.clueProgressCircle.fillAmount = (float)miniGamePieces/totalNumberOfCircleBars;
		centerScreen.AntimatterLockBadge.SetActive(!GameDataManager.Instance.CheckAntiMatterBadge(PersistentData.currentComicEpisodeID));
		centerScreen.AntimatterUnlockBadge.SetActive(GameDataManager.Instance.CheckAntiMatterBadge(PersistentData.currentComicEpisodeID));
		
		if(p >= 100.0f)
		{
			centerScreen.RewardLockedGroup.SetActive(false);
			centerScreen.RewardSprite.alpha = 1;
		}
		else
		{
			centerScreen.buildButton.GetComponent<UIImageButton>().isEnabled = false;
			centerScreen.buildButton.GetComponentInChildren<UILabel>().alpha = .5f;
		}
	}
	
	private void LoadUniqueSprites()
	{
		if(episodeAtlasLoaderResourcePath[PersistentData.currentComicEpisodeID - 1] != string.Empty)
		{
			GameObject spriteAtlasLader = Resources.Load(episodeAtlasLoaderResourcePath[PersistentData.currentComicEpisodeID - 1]) as GameObject;
			UIAtlas atlas = spriteAtlasLader.GetComponent<AtlasLoader>().atlas;

			centerScreen.episodeCover.atlas = atlas;
			centerScreen.episodeMinigame.atlas = atlas;
			centerScreen.episodeReward.atlas = atlas;
			
			centerScreen.episodeCover.spriteName = "lego_end_game_screen_episode_cover";
			centerScreen.episodeMinigame.spriteName = "lego_end_game_screen_episode_minigame";
			centerScreen.episodeReward.spriteName = "lego_end_game_screen_episode_reward";
			centerScreen.episodeReward.MakePixelPerfect();
		}	
	}
	
	private float GetClueProgressFillAmount(float clueFoundPercent)
	{
		float clueFoundDivided = 1f/totalNumberOfCircleBars;
		float maxTotalClue = 0;
		while(maxTotalClue < clueFoundPercent)
		{
			maxTotalClue += clueFoundDivided;
		}
		return maxTotalClue;
	}
	
	private void RegisterButtonCallbacks()
	{
		UIEventListener.Get(footer.mainMenuButton).onClick += OnMainMenuButtonClick;
		UIEventListener.Get(footer.playAgainButton).onClick += OnPlayAgainButtonClick;
		UIEventListener.Get(footer.nextButton).onClick += OnNextButtonClick;
		
		UIEventListener.Get(centerScreen.buildButton).onClick += OnBuildButtonClick;
		UIEventListener.Get(centerScreen.playGameButton).onClick += OnPlayGameButtonClick;
	}
	
	private void OnMainMenuButtonClick(GameObject button)
	{
		Preloader.ShowSectionPreloading("Main Menu");
		DisableButton(button);
	}
	
	private void OnPlayAgainButtonClick(GameObject button)
	{
		Dictionary<string,string> episodeParams = new Dictionary<string,string>();
		episodeParams["Episode"]  = "Ep" + PersistentData.currentComicEpisodeID;	
		ElletecFlurryManager.logEventWithParameters("Ep_Replay", episodeParams);
		
		DisableButton(button);
		PageSequenceController.Instance.SelectedPage(0);
		PageSelectGUIManager.instance.ShowMenu(null);
		Destroy(gameObject);
	}
	
	private void OnNextButtonClick(GameObject button)
	{
		Dictionary<string,string> episodeParams = new Dictionary<string,string>();
		episodeParams["FromEpisode"]  = PersistentData.currentComicEpisodeID.ToString();	
		int nextEpisode = PersistentData.currentComicEpisodeID + 1;
		
		if(nextEpisode > 5)
			nextEpisode = 1;
		
		#if UNITY_EDITOR
		bool bundleInstalled = true;
		#else
		bool bundleInstalled = AssetBundleManager.IsEpisodeInstalled(nextEpisode);
		#endif
		
		if(bundleInstalled == false)
		{		
			GameDataManager.Instance.lastEpisodePlayed = nextEpisode;
			Preloader.ShowSectionPreloading("Main Menu");
			return;
		}
		else
		{
			GameDataManager.Instance.EpisodeStarted(nextEpisode); 
			Preloader.ShowSectionPreloading("Comic Episode " + nextEpisode.ToString());
		}
			
		DisableButton(button);
	}
	
	private void OnBuildButtonClick(GameObject button)
	{
		DisableButton(button);
		centerScreen.SwipeOutCenterScreen();
		centerScreen.BringInRewardsScreen();
	}
	
	private void OnPlayGameButtonClick(GameObject button)
	{
		DisableButton(button);
		int minigameId = 0;
		for(int i = 0; i < PageSequenceController.Instance.pageSequence.pageObjects.Count; i ++)
		{
			if(PageSequenceController.Instance.pageSequence.pageObjects[i].pageType == PageType.MINI_GAME)
			{
				minigameId = i;
			}
		}
		PageSequenceController.Instance.SelectedPage(minigameId);
		
		Destroy(gameObject);	
	}
	
	private void DisableButton(GameObject button)
	{
		button.GetComponent<UIImageButton>().isEnabled = false;	
	}
	
	private void UnregisterButtonCallbacks()
	{
		UIEventListener.Get(footer.mainMenuButton).onClick -= OnMainMenuButtonClick;
		UIEventListener.Get(footer.playAgainButton).onClick -= OnPlayAgainButtonClick;
		UIEventListener.Get(footer.nextButton).onClick -= OnNextButtonClick;
		
		UIEventListener.Get(centerScreen.buildButton).onClick -= OnBuildButtonClick;
		UIEventListener.Get(centerScreen.playGameButton).onClick -= OnPlayGameButtonClick;
	}
}
