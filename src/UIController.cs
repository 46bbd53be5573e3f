/*
 * Gathers the in-game HUD. It forwards life to the health bar, drives left and right instruction
 * panels, scales and colors a timer bar, toggles the pause button and fades through a fade
 * component. It also draws one centered text line with immediate-mode GUI on every OnGUI call, and
 * the label methods only set the text field that OnGUI renders. StartSpyclopBeginAnimation waits
 * one second, then fires the restart and begin triggers on the agent animator.
 */
using UnityEngine;
using System.Collections;

public class UIController : MonoBehaviour
{
	[SerializeField] private HealthBar hp;
	[SerializeField] private InstructionPanel instructionsLeft;
	[SerializeField] private InstructionPanel instructionsRight;
	[SerializeField] private UISprite timer;
	[SerializeField] private GameObject pauseButton;
	[SerializeField] private UILabel label;
	[SerializeField] private CustomNGUIFade fade;
	private string text;

    public Animator AgentAnimator;

	public void Initialize()
	{
		// The timer starts collapsed at zero scale until ResetTimer restores full size.
		timer.transform.localScale = Vector3.zero;
		// Deactivating and then reactivating the object resets the Animator to its default state.
		AgentAnimator.gameObject.SetActive(false);
		ResetLabel();
        AgentAnimator.gameObject.SetActive(true);
	}

	public void UpdateHealth(int life)
	{
		hp.UpdateLife(life);
	}

	public void InitialInstructions(InstructionPair[] pairs)
	{
		instructionsLeft.Initialize(pairs, true);
		instructionsRight.Initialize(pairs, false);
	}

	public void UpdateInstruction(InstructionPair pair)
	{
		// Integer Random.Range excludes the maximum, so delay is 0 or 1, and exactly one side
		// moves 0.3 s after the other.
		int delay = Random.Range(0, 2);
		instructionsLeft.AdvanceInstruction(pair.Left, (delay == 1) ? 0.3F : 0.0F);
		instructionsRight.AdvanceInstruction(pair.Right, (delay == 1) ? 0.0F : 0.3F);
	}

	public void ChangeInstructionFeedback(int target, bool isCorrect)
	{
		// 1 = Player Left; 2 = Player Right
		if (target == 1)
		{
			instructionsLeft.ChangeInstructionFeedback(isCorrect);
		}
		else
		{
			instructionsRight.ChangeInstructionFeedback(isCorrect);
		}
	}

	public void ResetTimer()
	{
		if (timer == null || (timer != null && !timer.gameObject.activeSelf))
		{
			return;
		}

		timer.transform.localScale = Vector3.one;
	}

	public void UpdateTimer(float ratio)
	{
		if (timer == null || (timer != null && !timer.gameObject.activeSelf))
		{
			return;
		}

		// Clamping at 0.01 keeps a sliver visible; e.g. 0.5 gives half width in yellow, and 0.2
		// gives red.
		ratio = Mathf.Clamp(ratio, 0.01F, 1.0F);
		timer.transform.localScale = new Vector3(ratio, 1.0F, 1.0F);

		if (ratio > (0.67F))
		{
			timer.color = Color.green;
		}
		else if (ratio > (0.33F))
		{
			timer.color = Color.yellow;
		}
		else
		{
			timer.color = Color.red;
		}
	}

	public void ResetLabel()
	{
		text = string.Empty;
	}

	public void DisplayText(string text)
	{
		this.text = text;
	}

	public void GameOverLabel()
	{
		GameOverLabel(0);
	}

	public void GameOverLabel(int score)
	{
		ResetLabel();
	}

	public void CountDownLabel(int count)
	{
		ResetLabel();
		if (count > 0)
		{
			// A count of zero or less leaves the label blank.
			text = count.ToString();
		}
	}

	private void OnGUI()
	{
		GUIStyle customGuiStyle = new GUIStyle();
		customGuiStyle.alignment = TextAnchor.MiddleCenter;
		customGuiStyle.fontSize = 48;
		customGuiStyle.normal.textColor = Color.white;

		GUI.Label(new Rect((Screen.width * 0.5F) - 75.0F, (Screen.height * 0.5F) - 75.0F, 150.0F, 150.0F),
			text, customGuiStyle);
	}

	public void TogglePauseVisibility(bool isVisible)
	{
		if (pauseButton != null)
		{
			pauseButton.SetActive(isVisible);
		}
	}

	public void FadeOut()
	{
		fade.FadeOut();
	}

	public void FadeIn()
	{
		fade.FadeIn();
	}

    public void StartSpyclopBeginAnimation()
    {
        StartCoroutine("AnimationBegin");
    }

    IEnumerator AnimationBegin()
    {
        yield return new WaitForSeconds(1);
        AgentAnimator.SetTrigger("TriggerRestart");
        AgentAnimator.SetTrigger("TriggerBegin");
    }   
}
