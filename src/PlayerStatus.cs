using UnityEngine;
using System.Collections;

public class PlayerStatus {
	public const int MAX_LIFE = 3;
	private int instructionCount;
	private int score;
	private int[] leftQueue;
	private int[] rightQueue;
	private int virus;
	private int life = MAX_LIFE;
	private bool lastActionIsCorrect = true;

	public PlayerStatus(int numInstruct) {
		ResetStatus(numInstruct);
	}

	/// <summary>
	/// Gets the number of lives the player currently has. This is
	/// a read-only value.
	/// </summary>
	/// <value>The life count.</value>
	public int Life {
		get {
			return life;
		}
	}

	public int MaxInstructions {
		get {
			return this.instructionCount;
		}
	}

	public int Score {
		get {
			return this.score;
		}
	}

	public bool IsGameComplete {
		get {
			// Score only rises on correct input, so the game is won after instructionCount correct
			// answers regardless of lives lost.
			return this.score >= this.instructionCount;
		}
	}

	public int LeftInstruction {
		get {
			return this.leftQueue[0];
		}
	}

	public int RightInstruction {
		get {
			return this.rightQueue[0];
		}
	}
	
	public bool IsLastActionCorrect {
		get {
			return lastActionIsCorrect;
		}
	}

	public int CurrentVirus {
		get {
			return virus;
		}
	}

	/// <summary>
	/// Generate a new virus integer. 0 is defined as no virus.
	/// 
	/// Value: 0 - none
	/// 1: Leg
	/// 2: Arm
	/// 3: Face
	/// </summary>
	/// <returns>The virus.</returns>
	public int GenerateVirus ()
	{
		// Random.Range with ints excludes the upper bound, so this yields 0 to 3 and the clamp
		// never changes it.
		virus = Mathf.Clamp(Random.Range(0, 4), 0, 3);
		return virus;
	}

	public void ResetStatus (int numInstruct)
	{
		this.instructionCount = numInstruct;
		// Resetting does not touch the queues or lastActionIsCorrect; InitializeInstructions
		// rebuilds the queues separately.
		this.life = MAX_LIFE;
		this.score = 0;
	}

	public InstructionPair[] InitializeInstructions ()
	{
		InstructionPair[] pairs = new InstructionPair[3];
		// The queues always hold exactly three entries; LeftInstruction, RightInstruction and
		// AdvanceQueue read fixed indices, so they must not be called before this.
		this.leftQueue = new int[3];
		this.rightQueue = new int[3];

		for (int i = 0; i < 3; i++) {
			// Instructions range from 1 to 4; the int upper bound of Random.Range is exclusive.
			this.leftQueue[i] = Random.Range(1, 5);
			this.rightQueue[i] = Random.Range(1, 5);
			pairs[i] = new InstructionPair(this.leftQueue[i], this.rightQueue[i]);
		}

		return pairs;
	}

	/// <summary>
	/// Advances the queue of instructions, generates a new pair and registers it
	/// to the end of the queue.
	/// </summary>
	public InstructionPair AdvanceQueue ()
	{
		GenerateNewInstruction(this.leftQueue);
		GenerateNewInstruction(this.rightQueue);

		// Index 2 is the newly generated tail, returned so the UI can append it.
		return new InstructionPair(this.leftQueue[2], this.rightQueue[2]);
	}

	/// <summary>
	/// Pushes an element to the end of the given queue.
	/// </summary>
	/// <param name="queue">Queue.</param>
	private void GenerateNewInstruction (int[] queue)
	{
		// Overwrite current top of the stack
		queue[0] = queue[1];
		// Shift left by one and refill the tail, e.g. [2,4,1] becomes [4,1,x].
		queue[1] = queue[2];
		queue[2] = Random.Range(1, 5);
	}

	/// <summary>
	/// Updates the internal state of the game when the player performs
	/// the correct actions.
	/// </summary>
	public void CorrectInput ()
	{
		this.lastActionIsCorrect = true;
		score++;
	}

	/// <summary>
	/// Updates the internal state of the game when the player performs
	/// the wrong action.
	/// </summary>
	public void DeductLife ()
	{
		this.lastActionIsCorrect = false;
		// The clamp keeps life at zero after repeated wrong input instead of going negative.
		this.life = Mathf.Clamp(this.life - 1, 0, MAX_LIFE);
	}
}

/// <summary>
/// Player instruction is a pair of left and right instructions that would make up one combo
/// action. 
/// </summary>
public class InstructionPair {
	private int left;
	private int right;

	public InstructionPair(int left, int right) {
		this.left = left;
		this.right = right;
	}

	public int Left {
		get {
			return this.left;
		}
	}

	public int Right {
		get {
			return this.right;
		}
	}
}
