using UnityEngine;

/// <summary>
/// Column of arrow sprites. The last entry is the current-prompt frame, and slot 0 is the spare
/// that receives the incoming arrow. Slot 2 is fixed in code, so instructions and tweens need at
/// least three entries.
/// </summary>
public class InstructionPanel : MonoBehaviour
{
	private const int SPARE_INDEX = 0;

	[SerializeField] private UISprite[] instructions;
	[SerializeField] private UISprite instructionPanel;
	[SerializeField] private TweenPosition[] tweens;
	[SerializeField] private UITweener scaler;
	[SerializeField] private float yOffset;

	private Vector3 previousRotation;
	private float moveDelay;

	public void Initialize(InstructionPair[] pairs, bool isLeft)
	{
		// Restores the frame that MoveToNextInstruction hides.
		instructions[instructions.Length - 1].transform.parent.transform.localScale = Vector3.one;
		instructions[instructions.Length - 1].transform.parent.gameObject.SetActive(true);

		foreach (TweenPosition tween in tweens)
		{
			tween.enabled = false;
			Vector3 tempPos = tween.gameObject.transform.localPosition;
			// Puts each slider back at its start y so a restart does not begin mid-slide.
			tempPos.y = tween.from.y;
			tween.gameObject.transform.localPosition = tempPos;
		}

		scaler.enabled = false;

		// With fewer than instructions.Length - 1 pairs, the arrows and sprite names keep their
		// previous state.
		if (pairs.Length == 0 || pairs.Length < instructions.Length - 1)
		{
			return;
		}

		for (int i = 1; i < instructions.Length; ++i)
		{
			// Slot i takes the i-th pair from the end. With 4 sprites and 5 pairs, slots 1, 2 and
			// 3 get pairs 4, 3 and 2.
			int arrayIndex = pairs.Length - i;
			ChangeInstruction(i, (isLeft) ? pairs[arrayIndex].Left : pairs[arrayIndex].Right);
		}

		instructions[instructions.Length - 1].spriteName = "Instruction";
		instructionPanel.spriteName = "InstructionBackground";
	}

	private void ChangeInstruction(int index, int instruction)
	{
		if (index < 0 || index >= instructions.Length)
		{
			return;
		}

		// Order of instructions: Up, Down, Left, Right
		switch (instruction)
		{
			// Codes 1 to 4 become z rotations of 0, 180, 90 and 270. Any other code leaves the
			// rotation unchanged.
			case 1:
				instructions[index].transform.rotation = Quaternion.Euler(0.0F, 0.0F, 0.0F);
				break;
			case 2:
				instructions[index].transform.rotation = Quaternion.Euler(0.0F, 0.0F, 180.0F);
				break;
			case 3:
				instructions[index].transform.rotation = Quaternion.Euler(0.0F, 0.0F, 90.0F);
				break;
			case 4:
				instructions[index].transform.rotation = Quaternion.Euler(0.0F, 0.0F, 270.0F);
				break;
		}
	}

	private int AngleToInstruction(float angle)
	{
		// Flooring means an angle like 179.99 reads as 179 and falls through to the default of up.
		int val = Mathf.FloorToInt(angle);
		// Default direction is up
		if (val == 0)
		{
			return 1;
		}
		// Down
		else if (val == 180)
		{
			return 2;
		}
		// Left
		else if (val == 90)
		{
			return 3;
		}
		// Right
		else if (val == 270)
		{
			return 4;
		}

		return 1;
	}

	public void AdvanceInstruction(int newInstruction, float moveDelay)
	{
		// The new prompt is parked in the spare slot until UpdateInstructions shifts it in.
		ChangeInstruction(SPARE_INDEX, newInstruction);

		// Ensures that arrow is not the same as the one being transitioned
		int startArrow = 1;
		// Random.Range(1, 5) yields 1 to 4. It redraws until the value differs from slot 2's
		// current arrow.
		while (startArrow == AngleToInstruction(instructions[2].transform.rotation.eulerAngles.z))
		{
			startArrow = Random.Range(1, 5);
		}

		// Saves slot 2's real direction so MoveToNextInstruction can rotate back to it.
		previousRotation = instructions[2].transform.rotation.eulerAngles;
		ChangeInstruction(2, startArrow);

		this.moveDelay = moveDelay;
		scaler.Reset();
		scaler.PlayForward();
	}

	public void MoveToNextInstruction()
	{
		// Sets the instruction panel to default sprite (Used for instruction feedback)
		instructionPanel.spriteName = "InstructionBackground";
		// The frame stays hidden until UpdateInstructions shows it again.
		instructions[instructions.Length - 1].transform.parent.gameObject.SetActive(false);

		// Move and rotate all the values up the line upon start of next time period
		UITweener tween = tweens[2];
		tween.Reset();
		tween.delay = moveDelay;

		// Rotates slot 2 from the decoy back to the saved direction, with the same duration and
		// delay as the slide.
		TweenRotation ir = instructions[2].gameObject.AddComponent<TweenRotation>();
		ir.from = instructions[2].transform.rotation.eulerAngles;
		ir.to = previousRotation;
		ir.duration = tween.duration;
		ir.delay = moveDelay;

		ir.method = UITweener.Method.EaseOut;
		ir.steeperCurves = true;
		ir.style = UITweener.Style.Once;
		ir.ignoreTimeScale = false;

		ir.PlayForward();
		tween.PlayForward();
	}

	// Event is called after tweens are completed for instructions
	// to position all the instructions in front of user.
	public void InstructionMovementComplete()
	{
		UpdateInstructions();
	}

	private void UpdateInstructions()
	{
		// Runs from the top down so each slot copies its lower neighbour's rotation before that
		// neighbour is overwritten.
		for (int k = instructions.Length - 1; k >= 0; --k)
		{
			UISprite instruction = instructions[k];

			// Do not apply rotation to already marked instruction
			if (k > 0)
			{
				instruction.transform.rotation = instructions[k - 1].transform.localRotation;
			}

			if (k == instructions.Length - 2)
			{
				// Position arrow back to default if instructions are about to be swapped
				instruction.transform.parent.transform.localPosition = new Vector3(0.0F, 240.0F, 0.0F);
				// Removes the rotation tween that MoveToNextInstruction added.
				DestroyImmediate(instruction.gameObject.GetComponent<TweenRotation>());
			}
			else if (k < instructions.Length - 1)
			{
				// Move the instruction icons down
				instruction.transform.parent.transform.localPosition =
					new Vector3(0.0F, instruction.transform.parent.transform.localPosition.y + yOffset, 0.0F);
			}
			else
			{
				// Resize the instruction frame to default value
				instruction.transform.parent.transform.localScale = Vector3.one;
			}
		}

		instructions[instructions.Length - 1].spriteName = "Instruction";
		instructions[instructions.Length - 1].transform.parent.gameObject.SetActive(true);
	}

	public void ChangeInstructionFeedback(bool isCorrect)
	{
		// Changes the color background of the instructions based off of user correctness
		instructionPanel.spriteName = (isCorrect) ? "GreenInstructionBackground" : "RedInstructionBackground";
		instructions[instructions.Length - 1].spriteName = (isCorrect) ? "Instruction_Correct" : "Instruction_Wrong";
	}
}
