/*
 * Plays the result of the player's last action and then hands control to the next state. On entry
 * it reads the shared GameController's player status and picks one of three branches: a correct
 * action, a wrong action that leaves no lives, or a wrong action with lives left. Each branch
 * plays a camera animation on layer 1 and a character trigger on layer 0, and most branches add
 * matching voice-over and sound effects. Two callbacks then drive the rest: OnAnimationComplete
 * fires the celebrate or reload trigger, and OnResultAnimated changes the state to End or
 * Generate.
 */
using UnityEngine;
using System;

/// <summary>
/// Animate state plays the proper animations and skips the UI
/// to the game over page if the player won or lost.
/// </summary>
public class AnimateState : AbstractStateMachine.AbstractStates
{
	private GameController controller;
	/// <summary>
	/// Trigger hashes are computed once per instance. Each branch indexes an array with rand-1, so
	/// a roll of 1 to 5 maps to indices 0 to 4.
	/// </summary>
	private int[] TriggerCorrect = new int[] { Animator.StringToHash("TriggerCorrect1"),
		Animator.StringToHash("TriggerCorrect2"),
		Animator.StringToHash("TriggerCorrect3"),
		Animator.StringToHash("TriggerCorrect4"),
		Animator.StringToHash("TriggerCorrect5")	};

	/// <summary>
	/// The wrong-action branch rolls 1 to 3, so this array must keep at least three entries.
	/// </summary>
	private int[] TriggerWrong = new int[] {  Animator.StringToHash("TriggerWrong1"),
		Animator.StringToHash("TriggerWrong2"),
		Animator.StringToHash("TriggerWrong3")	};
	
	/// <summary>
	/// These triggers are set on layer 0 by the callbacks further down and by the reset in
	/// OnResultAnimated.
	/// </summary>
	private int TriggerCelebrate = Animator.StringToHash("TriggerCelebrate");
	private int TriggerJuggleDroop = Animator.StringToHash("TriggerJuggleDroop");
	private int TriggerReload = Animator.StringToHash("TriggerReload");
	private int TriggerIdle = Animator.StringToHash("TriggerIdle");

	public override void StartState(Enum oldState, Enum newState)
	{
		base.StartState(oldState, newState);

		// The controller is fetched before the Unpause check, so the callbacks still have a
		// reference when the state is resumed.
		controller = StateMachine.GetSharedObject<GameController>("Game Controller");
		
		// Arriving from Unpause means this round was already animated. Returning here stops the
		// animation and sounds from playing a second time.
		if( oldState.Equals(DDRStateMachine.GameStates.Unpause) ) {
			return;
		}

		// Correctness is checked first, so the life check below only decides between the two
		// wrong-action branches.
		if( controller.Player.IsLastActionCorrect ) {
			controller.GameAnimations.Play(1, "CamMoveLeft"); // Camera animation
			// Range's integer maximum is exclusive, so this rolls 1 to 5. For example, a roll of 3
			// sets TriggerCorrect[2] and plays case 3 of the punch sounds.
			int rand = UnityEngine.Random.Range(1,6);
			controller.GameAnimations.SetTrigger(0, TriggerCorrect[rand-1]);
			setSoundOn_Player_Punch(rand);
		} else if ( controller.Player.Life <= 0 ) {
			controller.GameAnimations.Play(1, "CamMoveRight"); // Camera animation
			controller.GameAnimations.SetTrigger(0, TriggerJuggleDroop);
			controller.Audio.PlaySFX("SFX_Lose_DizzyFall",AudioController.DefaultSFXOptions,StringConstants.AudioCategorySFX);
			controller.Audio.PlaySFX("Vo_e2p4d10",AudioController.DefaultVoiceOverOptions,StringConstants.AudioCategoryVO);
		}
		else {
			controller.GameAnimations.Play(1, "CamMoveRight"); // Camera animation
			// This rolls 1 to 3, which matches the three entries of TriggerWrong and the three
			// cases of the enemy sound switch.
			int rand = UnityEngine.Random.Range(1,4);
			controller.GameAnimations.SetTrigger(0, TriggerWrong[rand-1]);
			setSoundOn_Enemy_Player_Punch(rand);
		}
	}

	/// <summary>
	/// The same roll that chose the trigger picks a voice-over and sound-effect pair here. An id
	/// outside 1 to 5 plays nothing.
	/// </summary>
	void setSoundOn_Player_Punch(int id) {
		switch(id) {
			case 1:
				controller.Audio.PlaySFX("Vo_e2p4d2",AudioController.DefaultVoiceOverOptions,StringConstants.AudioCategoryVO);
				controller.Audio.PlaySFX("SFX_Right1_Punch",AudioController.DefaultSFXOptions,StringConstants.AudioCategorySFX);
			break;
			
			case 2:
				controller.Audio.PlaySFX("Vo_e2p4d3",AudioController.DefaultVoiceOverOptions,StringConstants.AudioCategoryVO);
				controller.Audio.PlaySFX("SFX_Right2_Kick",AudioController.DefaultSFXOptions,StringConstants.AudioCategorySFX);
			break;
			
			case 3:
				controller.Audio.PlaySFX("Vo_e2p4d4",AudioController.DefaultVoiceOverOptions,StringConstants.AudioCategoryVO);
				controller.Audio.PlaySFX("SFX_Right3_Dodge",AudioController.DefaultSFXOptions,StringConstants.AudioCategorySFX);
			break;
			
			case 4:
				controller.Audio.PlaySFX("Vo_e2p4d5",AudioController.DefaultVoiceOverOptions,StringConstants.AudioCategoryVO);
				controller.Audio.PlaySFX("SFX_Right4_Kick2",AudioController.DefaultSFXOptions,StringConstants.AudioCategorySFX);
			break;
			
			case 5:
				controller.Audio.PlaySFX("Vo_e2p4d6",AudioController.DefaultVoiceOverOptions,StringConstants.AudioCategoryVO);
				controller.Audio.PlaySFX("SFX_Right5_Kick3",AudioController.DefaultSFXOptions,StringConstants.AudioCategorySFX);
			break;
		}
	}
	
	/// <summary>
	/// Takes the roll from the wrong-action branch. An id outside 1 to 3 plays nothing.
	/// </summary>
	void setSoundOn_Enemy_Player_Punch(int id) {
		switch(id) {
			case 1:
				controller.Audio.PlaySFX("Vo_e2p4d7",AudioController.DefaultVoiceOverOptions,StringConstants.AudioCategoryVO);
				controller.Audio.PlaySFX("SFX_Wrong1_Attack",AudioController.DefaultSFXOptions,StringConstants.AudioCategorySFX);
			break;
			
			case 2:
				controller.Audio.PlaySFX("Vo_e2p4d8",AudioController.DefaultVoiceOverOptions,StringConstants.AudioCategoryVO);
				controller.Audio.PlaySFX("SFX_Wrong2_Attack",AudioController.DefaultSFXOptions,StringConstants.AudioCategorySFX);
			break;
			
			case 3:
				controller.Audio.PlaySFX("Vo_e2p4d8",AudioController.DefaultVoiceOverOptions,StringConstants.AudioCategoryVO);
				controller.Audio.PlaySFX("SFX_Wrong2_Attack",AudioController.DefaultSFXOptions,StringConstants.AudioCategorySFX);
			break;
		}
	}

	/// <summary>
	/// Method is automatically called from the press animation. Loads the
	/// necessary next state.
	/// </summary>
	private void OnAnimationComplete () {
		// A win adds the win sounds and the celebrate trigger. Any other outcome, including a
		// wrong action, only sets the reload trigger.
		if( controller.Player.IsGameComplete ) {
			// Play the win music
			controller.Audio.PlaySFX("Vo_e2p4d9",AudioController.DefaultVoiceOverOptions,StringConstants.AudioCategoryVO);
			controller.Audio.PlaySFX("SFX_Win1_Punch",AudioController.DefaultSFXOptions,StringConstants.AudioCategorySFX);
			controller.GameAnimations.SetTrigger(0, TriggerCelebrate);
		}
		else {
			controller.GameAnimations.SetTrigger(0, TriggerReload);
		}
	}

	/// <summary>
	/// Uses the same life test as StartState, so a lost game ends here as well as a won one.
	/// </summary>
	private void OnResultAnimated () {
		// The game is over. Proceed to the Game over screen
		if ( controller.Player.IsGameComplete || controller.Player.Life <= 0 ) {
			StateMachine.ChangeState(DDRStateMachine.GameStates.End);
		}
		// Proceed to the next loop
		else {
			// Idle is set before switching to Generate, so the next round starts from the idle
			// pose.
			controller.GameAnimations.SetTrigger(0, TriggerIdle);
			StateMachine.ChangeState(DDRStateMachine.GameStates.Generate);
		}
	}
}
