/*
 * Holds the player's saved progress in one lazily created singleton that is written to and read
 * from an XML file: agent name, mini-game ratings, dossier answers, intel percentages, badges, and
 * tutorial and episode flags. The first read of Instance creates a blank object, and Load then
 * either replaces it with the stored copy or writes the blank one out. Most setters change a field
 * and call Save at once. Episode-indexed arrays hold eight entries read at episodeID-1, so valid
 * IDs run from 1 to 8.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

public class GameDataManager {

	public class MiniGameCompleteInfo{
		public int rating;
		public int episodeID;

		/// <summary>
		/// The parameterless constructor lets XML deserialization create list entries before it
		/// sets their fields.
		/// </summary>
		public MiniGameCompleteInfo(){}

		public MiniGameCompleteInfo(int _rating, int _episodeID){
			rating = _rating;
			episodeID = _episodeID;
		}
	}

	/// <summary>
	/// Builds the dossier story by filling numbered placeholders in a localized template:
	/// PLACEHOLDER1 gets the agent name, and answers[i] fills PLACEHOLDER(i+2).
	/// </summary>
	public class DossierProfileStory{	//The files need to be set in the following way, the NGUI font card needs to be greater or equal to the max amount of text as 'attributes'
		private const string replaceKey = "PLACEHOLDER";
		private const string storyKey = "dos_story_1";
		/// <summary>
		/// This is NGUI colour markup: each inserted value is wrapped as [FFF000]value[-], so it
		/// shows in that colour and the label's own colour resumes after it.
		/// </summary>
		private const string colorHex = "[FFF000]";
		public List<string> answers = new List<string>();
	
		public DossierProfileStory(){
		}

		public string PutStoryTogether(){
			string story = Localization.Localize(storyKey);
			// With answers {"RED","CATS"}, PLACEHOLDER1 becomes the agent name, PLACEHOLDER2
			// becomes RED and PLACEHOLDER3 becomes CATS; any placeholder without a matching answer
			// stays in the text.
			int currReplaceID = 1;

			story = story.Replace(replaceKey+currReplaceID,colorHex+PersistentData.Instance.GetCustomAgentNameInCaps()+"[-]");

			for(int i =0; i < answers.Count; i++){
					currReplaceID++;
					story = story.Replace(replaceKey+currReplaceID,colorHex+answers[i]+"[-]");
			}
			return story;
		}

		private void checkNextCharacter(){
		}
	}

	/// <summary>
	/// Episode and mini-game flags start false and are set once that content is reached. Tutorial
	/// flags start true and are cleared when the tutorial is done, so true means it is still to be
	/// shown.
	/// </summary>
	public class FirstTimeTracker{
		public bool episodeOneStarted;
		public bool episodeTwoStarted;
		public bool episodeThreeStarted;
		public bool episodeFourStarted;
		public bool episodeFiveStarted;
		public bool episodeSixStarted;
		public bool episodeOneCompleted;
		public bool episodeTwoCompleted;
		public bool episodeThreeCompleted;
		public bool episodeFourCompleted;
		public bool episodeFiveCompleted;
		public bool episodeSixCompleted;
		public bool miniGameOneStarted;
		public bool miniGameTwoStarted;
		public bool miniGameThreeStarted;
		public bool miniGameFourStarted;
		public bool miniGameFiveStarted;
		public bool firstPageSelect = true;
		public bool firstPanelGroupEnd = true;
		public bool firstToolSelect = true;
		public bool firstDegreePage = true;
		public bool firstSimplePhysics = true;
		public bool[] rewardsUnlocked = new bool[8];
	}

	public string agentName;
	public List<MiniGameCompleteInfo> miniGames = new List<MiniGameCompleteInfo>();
	public bool[] AntiMatterBadges = new bool[8];
	public DossierProfileStory dossierProfileStory = new DossierProfileStory();
	public FirstTimeTracker firstTimeTracker = new FirstTimeTracker();
	public int[] collectedIntelProgress = new int[8];	//Percentage value of completion of intel clues for each episode

	#region SINGLETON REGION --------------------

	//actual local copy
	private static GameDataManager instance;

	public int lastEpisodePlayed = 1;	//Per profile this

	//constructor
	private GameDataManager()
	{
	}

	//instance variable used to access the data
	public static GameDataManager Instance
	{
		// The blank object is stored before Load runs, because Load either replaces it with the
		// file's copy or serializes this same blank object as the first save.
		get {
			if (instance == null) {
				// no instance has been set yet.
				// try loading one from the storage
				instance = new GameDataManager();
				Load();
			}
			return instance;
		}
	}

	#endregion SINGLETON REGION --------------------

	#region SERIALIZATION METHODS REGION --------------------

	internal static string XML_SAVE_NAME = "GameDataManager.xml";
	
	private static string XML_SAVE_PATH
	{
		// In the editor the file goes to a relative PersistentData folder; elsewhere it goes to
		// Unity's persistentDataPath.
		get { return Application.isEditor? "PersistentData": Application.persistentDataPath; }
	} 

	/// <summary>
	/// Replaces the static singleton with defaults and saves them; any reference taken from
	/// Instance before this call still points at the old object.
	/// </summary>
	public void ResetData(){
		instance = new GameDataManager();
		Save();
		Debug.Log("Data Reset");
	}

	public void SetCurrentEpisode(int epID){

		lastEpisodePlayed = epID;
		Save();
	}

	public void SetAgentName(string _name)
	{
		agentName = _name;
		Save();
	}

	public string GetAgentName(){
		return agentName;
	}

	/// <summary>
	/// Returns the first entry for the episode, or null when that episode has no recorded result.
	/// </summary>
	public MiniGameCompleteInfo GetMiniGameInfo(int episodeID){
		for(int i = 0; i < miniGames.Count; i++){
			if(miniGames[i].episodeID == episodeID){
				return miniGames[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns 0 when no entry exists, so an unplayed episode and a zero rating read the same.
	/// </summary>
	public int GetMiniGameRating(int _episodeID){
		for(int i = 0; i < miniGames.Count; i++){
			if(miniGames[i].episodeID == _episodeID){
				return miniGames[i].rating;
			}
		}
		return 0;
	}

	/// <summary>
	/// Keeps the best rating per episode. With 2 stored, SetMiniGameInfo(1, ep) leaves 2 while
	/// SetMiniGameInfo(3, ep) stores 3; an episode with no entry gets one appended.
	/// </summary>
	public void SetMiniGameInfo(int _rating, int _episodeID){
		bool isNewEntry = true;
		for(int i = 0; i < miniGames.Count; i++){
			if(miniGames[i].episodeID == _episodeID){
				if(miniGames[i].rating < _rating){
					miniGames[i].rating = _rating;
				}
				isNewEntry = false;
			}
		}
		if(isNewEntry){
			miniGames.Add(new MiniGameCompleteInfo(_rating, _episodeID));
		}
		Save();

		// The analytics event logs the rating just passed in, not the stored best, and takes the
		// episode from PersistentData.currentComicEpisodeID rather than from _episodeID.
		Dictionary<string, string> logParams = new Dictionary<string, string>();
		logParams["Rating"] = _rating.ToString();
		ElletecFlurryManager.logEventWithParameters("Game_Ep"+PersistentData.currentComicEpisodeID.ToString()+"_Result", logParams, false);		
	}

	//Saves to xml
	public void Save()
	{
		// Writes the static instance rather than this object, so Save called on any reference
		// stores the current singleton.
		ElletecXMLSerializer.SerializeToXML<GameDataManager>(XML_SAVE_PATH, XML_SAVE_NAME, instance, true);
	}

	//Loads from xml
	private static void Load()
	{        
		// With no readable file, the blank instance created by the Instance getter is written out
		// so later loads find a file; otherwise the file's copy becomes the singleton.
		if(ElletecXMLSerializer.DeserializeFromXML<GameDataManager>(XML_SAVE_PATH, XML_SAVE_NAME) == null)
		{
			ElletecXMLSerializer.SerializeToXML<GameDataManager>(XML_SAVE_PATH, XML_SAVE_NAME, instance, true);
		}
		else
		{
			instance = ElletecXMLSerializer.DeserializeFromXML<GameDataManager>(XML_SAVE_PATH, XML_SAVE_NAME);
		}
	}

	/// <summary>
	/// Only the file is deleted; the in-memory singleton keeps its values, and the next Save writes
	/// them back.
	/// </summary>
	public static void ClearGameData()
	{
		// clears serialised xml
		ElletecXMLSerializer.DestroySerializedXML(XML_SAVE_PATH, XML_SAVE_NAME );
	}

	#endregion SERIALIZATION METHODS REGION --------------------

	public string GetDossierProfileStory(){
		return dossierProfileStory.PutStoryTogether();
	}

	/// <summary>
	/// Stores the answer in upper case. An index inside the list overwrites that slot and any other
	/// index appends, so with two answers AddAnswer(5, "x") lands at position 2, not 5.
	/// </summary>
	public void AddAnswer(int _index, string _answer){
		_answer = _answer.ToUpper();
		for(int i =0; i< dossierProfileStory.answers.Count; i++){
			if(i == _index){
				dossierProfileStory.answers[i] = _answer;
				Save();
				return;
			}
		}
		dossierProfileStory.answers.Add(_answer);
		Save();
	}

	public string GetSpecificAnswer(int i){
		// An index past the end returns an empty string instead of throwing.
		if(i >= dossierProfileStory.answers.Count){
			return string.Empty;
		}
		return dossierProfileStory.answers[i];
	}

	public int GetIntelCollectedProgress(int _episodeID){
		return collectedIntelProgress[_episodeID-1];
	}

	/// <summary>
	/// The stored value is the clues collected for this episode over the given total, truncated to
	/// an int: 3 of 5 gives 60 and 2 of 3 gives 66. A null intel list stores 0.
	/// </summary>
	public void SetIntelCollectedProgress(int _episodeID, float _totalPossibleClues){
		float value = 0f;
		int collectedClues = 0;
		List<AgentIntel> intel = AgentIntelManager.GetCollectedIntel();
		if(intel != null){
			for(int i = 0; i < intel.Count; i++){	//Can collect one for 0P, 25P, 50P, 75P, 100P
				if(intel[i].episodeNumber == _episodeID){
					collectedClues += 1;
				}
			}
			value = (float)collectedClues/(float)_totalPossibleClues;
		}
		collectedIntelProgress[_episodeID-1] = (int)(value*100f);
		Save();
	}

	/// <summary>
	/// After setting the badge this tells the page-select GUI that the current page is unlocked, so
	/// PageSelectGUIManager.instance and PageSequenceController.Instance must exist when it runs.
	/// </summary>
	public void UnlockAntiMatterBadge(int episodeID){
		Debug.Log("Unlock Antimatter Badge: "+ episodeID);
		AntiMatterBadges[episodeID-1] = true;
		PageSelectGUIManager.instance.PageUnlocked(PageSequenceController.Instance.currentPageID);
		Save();
	}

	public bool CheckAntiMatterBadge(int episodeID){
		return AntiMatterBadges[episodeID-1];
	}

	//Tutorial Check
	public bool CheckFirstTimePageSelect(){
		return firstTimeTracker.firstPageSelect;
	}

	public bool CheckFirstTimePanelGroupEnd(){
		return firstTimeTracker.firstPanelGroupEnd;
	}

	public bool CheckFirstTimeToolSelect(){
		return firstTimeTracker.firstToolSelect;
	}

	public bool CheckFirstTimeDegreePage(){
		return firstTimeTracker.firstDegreePage;
	}

	public bool CheckFirstTimeSimplePhysics(){
		return firstTimeTracker.firstSimplePhysics;
	}
	
	public void FirstTimePageSelectDone(){
		firstTimeTracker.firstPageSelect = false;
		Save();
	}

	public void FirstTimePanelGroupEndDone(){
		firstTimeTracker.firstPanelGroupEnd = false;
		Save();
	}

	public void FirstTimeToolSelectDone(){
		firstTimeTracker.firstToolSelect = false;
		Save();
	}

	public void FirstTimeDegreePageDone(){
		firstTimeTracker.firstDegreePage = false;
		Save();
	}

	public void FirstTimeSimplePhysicsDone(){
		firstTimeTracker.firstSimplePhysics = false;
		Save();
	}

	/// <summary>
	/// Episodes outside 1 to 6 read as not started; EpisodeStarted ignores them but still saves.
	/// </summary>
	public bool CheckEpisodeStarted(int epID){
		switch(epID){
			case 1:
				return firstTimeTracker.episodeOneStarted;
			case 2:
				return firstTimeTracker.episodeTwoStarted;
			case 3:
				return firstTimeTracker.episodeThreeStarted;
			case 4:
				return firstTimeTracker.episodeFourStarted;
			case 5:
				return firstTimeTracker.episodeFiveStarted;
			case 6:
				return firstTimeTracker.episodeSixStarted;
			default:
				return false;
		}
	}

	public void EpisodeStarted(int epID){
		switch(epID){
			case 1:
				firstTimeTracker.episodeOneStarted = true;
				break;
			case 2:
				firstTimeTracker.episodeTwoStarted = true;
				break;
			case 3:
				firstTimeTracker.episodeThreeStarted = true;
				break;
			case 4:
				firstTimeTracker.episodeFourStarted = true;
				break;
			case 5:
				firstTimeTracker.episodeFiveStarted = true;
				break;
			case 6:
				firstTimeTracker.episodeSixStarted = true;
				break;
		}
		Save();
	}
	
	/// <summary>
	/// Only episodes one to five count here; the sixth completion flag is not part of this result.
	/// </summary>
	public bool CheckCompletedAllEpisodes(){
		return (firstTimeTracker.episodeOneCompleted && firstTimeTracker.episodeTwoCompleted && firstTimeTracker.episodeThreeCompleted && firstTimeTracker.episodeFourCompleted && firstTimeTracker.episodeFiveCompleted);
	}

	public bool CheckEpisodeCompleted(int epID){
		switch(epID){
			case 1:
				return firstTimeTracker.episodeOneCompleted;
			case 2:
				return firstTimeTracker.episodeTwoCompleted;
			case 3:
				return firstTimeTracker.episodeThreeCompleted;
			case 4:
				return firstTimeTracker.episodeFourCompleted;
			case 5:
				return firstTimeTracker.episodeFiveCompleted;
			case 6:
				return firstTimeTracker.episodeSixCompleted;
			default:
				return false;
		}
	}

	public void EpisodeCompleted(int epID){
		switch(epID){
			case 1:
				firstTimeTracker.episodeOneCompleted = true;
				break;
			case 2:
				firstTimeTracker.episodeTwoCompleted = true;
				break;
			case 3:
				firstTimeTracker.episodeThreeCompleted = true;
				break;
			case 4:
				firstTimeTracker.episodeFourCompleted = true;
				break;
			case 5:
				firstTimeTracker.episodeFiveCompleted = true;
				break;
			case 6:
				firstTimeTracker.episodeSixCompleted = true;
				break;
		}
		Save();
	}

	/// <summary>
	/// Mini-game flags exist only for IDs 1 to 5; any other ID changes nothing but still triggers a
	/// save.
	/// </summary>
	public void MiniGameStarted(int epID){
		switch(epID){
		case 1:
			firstTimeTracker.miniGameOneStarted = true;
			break;
		case 2:
			firstTimeTracker.miniGameTwoStarted = true;
			break;
		case 3:
			firstTimeTracker.miniGameThreeStarted = true;
			break;
		case 4:
			firstTimeTracker.miniGameFourStarted = true;
			break;
		case 5:
			firstTimeTracker.miniGameFiveStarted = true;
			break;
		}
		Save();
	}

	public bool CheckMiniGameStarted(int epID){
		switch(epID){
			case 1:
				return firstTimeTracker.miniGameOneStarted;
			case 2:
				return firstTimeTracker.miniGameTwoStarted;
			case 3:
				return firstTimeTracker.miniGameThreeStarted;
			case 4:
				return firstTimeTracker.miniGameFourStarted;
			case 5:
				return firstTimeTracker.miniGameFiveStarted;
			default:
				return false;
		}
	}

	/// <summary>
	/// Sets the flag and logs the analytics event only on the first unlock for an episode, and
	/// repeats do nothing. This method does not call Save, so the flag reaches the file with the
	/// next Save made elsewhere.
	/// </summary>
	public void RewardUnlocked(int epID){
		if(!firstTimeTracker.rewardsUnlocked[epID-1]){
			firstTimeTracker.rewardsUnlocked[epID-1] = true;
			Dictionary<string, string> logParams = new Dictionary<string, string>();
			logParams["Episode"] = epID.ToString();
			ElletecFlurryManager.logEventWithParameters("Minibuild_unlock", logParams, false);
		}

	}

}
