/*
 * Labels the end screen's replay and next-episode titles from the current episode number.
 */
using UnityEngine;

public class EndGameScreenFooter : FooterBaseClass 
{
	private const string episodeKey = "es_b_next_episode";
	public GameObject mainMenuButton, playAgainButton, nextButton;
	public UILabel replayMissionTitle, nextEpisodeTitle;
	private void Start()
	{
		int replayEp = PageSequenceController.Instance.pageSequence.comicEpisodeID;
		replayMissionTitle.text = Localization.Localize(episodeKey) + " " + replayEp;
		
		// Episode 5 gives next 6, which wraps to 1; episode 7 is reset to 0, so next is 1, while
		// the replay title still shows 7.
		if(replayEp > 5)
			replayEp = 0;
		int nextEp = replayEp + 1;
		if(nextEp > 5)
			nextEp = 1;
		nextEpisodeTitle.text = Localization.Localize(episodeKey) + " " + nextEp.ToString();
	}
}
