/*
 * Each frame, enables the next button with its label fully opaque only while the typed answer has
 * non-whitespace text, and otherwise disables it and fades the label to half.
 */
using UnityEngine;

public class DossierQuestionPanel : MonoBehaviour
{

	public GameObject nextButton;
	public UIInput userAnswer;
	public UILabel buttonText;
	public UILabel questionText;

	void Update()
	{
		if (userAnswer.value.Trim().Length > 0)
		{
			EnableNextButton();
		}
		else
		{
			DisableNextButton();
		}	
	}

	void EnableNextButton()
	{
		nextButton.GetComponent<UIImageButton>().isEnabled = true;
		buttonText.alpha = 1;
	}

	void DisableNextButton()
	{
		nextButton.GetComponent<UIImageButton>().isEnabled = false;
		buttonText.alpha = 0.5f;
	}
}
