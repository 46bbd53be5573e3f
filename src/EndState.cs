using UnityEngine;
using System;

/// <summary>
/// End state is called when the player either loses or wins the game.
/// 
/// </summary>
public class EndState : AbstractStateMachine.AbstractStates
{
	private GameController controller;
	private AudioSourceObject endingVO;

	override public void StartState (Enum oldState, Enum newState) {
		base.StartState(oldState, newState);
		controller = StateMachine.GetSharedObject<GameController>("Game Controller");
		// Fade all of the UI
		controller.UI.FadeOut();
		controller.Audio.FadeBGM();

		//Show results on Win/loss, play game win/loss sounds
		endingVO = null;
		if( controller.Player.IsGameComplete ) {
			controller.Audio.PlaySFX("SFX_game_win_jingle",AudioController.DefaultSFXOptions,StringConstants.AudioCategorySFX);
			endingVO = controller.Audio.PlaySFX("Vo_e4p7g8",AudioController.DefaultVoiceOverOptions,StringConstants.AudioCategoryVO);
		} else {
			controller.Audio.PlaySFX("SFX_game_lose_jingle",AudioController.DefaultSFXOptions,StringConstants.AudioCategorySFX);
			endingVO = controller.Audio.PlaySFX("Vo_e4p7g9",AudioController.DefaultVoiceOverOptions,StringConstants.AudioCategoryVO);

		}
	}
	
	public override void UpdateState (Enum state) {
		base.UpdateState (state);

		// Wait until vo is done before quitting the game back to the main menu
		if( endingVO == null || ! endingVO.Source.isPlaying ) {
			// Cleared so a later frame does not check a finished source.
			endingVO = null;
			controller.GameOver();
		}
	}
}
