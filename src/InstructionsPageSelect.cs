/*
 * Runs the page-select instructions. The page-select menu is hidden, and the panel is rescaled by
 * the ratio of two anchor x positions. The panel then slides to the origin while the background
 * fades to 0.6 alpha, and the pin panel fades in once the slide ends. Taps close it only after
 * that. Closing fades and slides everything away, cleans up memory, shows the menu again, starts
 * any page given to SetResumePage and destroys the object.
 */
using System;
using UnityEngine;

public class InstructionsPageSelect : MonoBehaviour
{
	public UISprite background;

	public Transform panel;

	public UIPanel pinPanel;

	public Transform scaleAnchor;

	public Transform scaleOrignalPostion;

	private int updatedPanelWidth;

	private int updatedPanelHeight;

	private float displacementRatio;

	private bool instructionsActive;

	private ComicPage callbackPage;

	private const float tweenSpeed = 2f;

	private void Start()
	{
		this.Init();
	}

	private void Init()
	{
		// Example: scaleAnchor at x 300 and scaleOrignalPostion at x 400 give a ratio of 0.75. The
		// panel's scale shrinks by that factor, it starts at x -600 and closing slides it toward x
		// -1200.
		this.displacementRatio = this.scaleAnchor.localPosition.x / this.scaleOrignalPostion.localPosition.x;
		this.panel.localScale = Vector2.Scale(this.panel.localScale, new Vector2(this.displacementRatio, this.displacementRatio));
		this.panel.transform.localPosition = new Vector2(this.scaleAnchor.localPosition.x * -2f, this.panel.transform.localPosition.y);
		this.background.alpha = 0f;
		this.pinPanel.alpha = 0f;
		ElletecHelper.Tween<TweenPosition>(this.panel.gameObject, this.panel.localPosition, Vector3.zero, 2f, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(this.FadeInPinPanel), 0f);
		ElletecHelper.Tween<TweenAlpha>(this.background.gameObject, 0f, 0.6f, 2f, null, null, 0f, true);
		PageSelectGUIManager.instance.HideMenu(null);
	}

	private void FadeInPinPanel()
	{
		ElletecHelper.Tween<TweenAlpha>(this.pinPanel.gameObject, 0f, 1f, 2f, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(this.SetInstructionsActive), 0f, true);
	}

	private void FadeOutPinPanel()
	{
		ElletecHelper.Tween<TweenAlpha>(this.pinPanel.gameObject, 1f, 0f, 0.5f, CustomAnimationCurves.Instance.easeInCurve, null, 0f, true);
	}

	private void RunCloseProtocol()
	{
		// Clearing instructionsActive and disabling the TapRecognizer keep a second tap from
		// starting another close. Only the one-second background fade calls InstructionsEnd, so
		// destruction does not wait for the two-second slide.
		this.instructionsActive = false;
		this.FadeOutPinPanel();
		ElletecHelper.Tween<TweenPosition>(this.panel.gameObject, this.panel.localPosition, new Vector2(this.scaleAnchor.localPosition.x * -4f, this.panel.transform.localPosition.y), 2f, CustomAnimationCurves.Instance.easeInCurve, null, 0f);
		ElletecHelper.Tween<TweenAlpha>(this.background.gameObject, 0.6f, 0f, 1f, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(this.InstructionsEnd), 0f, true);
		base.GetComponent<TapRecognizer>().enabled = false;
	}

	private void SetInstructionsActive()
	{
		this.instructionsActive = true;
	}

	private void InstructionsEnd()
	{
		PersistentData.Instance.CleanUpMemory();
		if (this.callbackPage != null)
		{
			GameDataManager.Instance.FirstTimePageSelectDone();
			this.callbackPage.StartPage(delegate
			{
				PageSequenceController.Instance.NextPage(false);
			});
		}
		Debug.Log("InstructionsEnd()");
		PageSelectGUIManager.instance.ShowMenu(null);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void SetResumePage(ComicPage p)
	{
		this.callbackPage = p;
	}

	private void OnTap(TapGesture gesture)
	{
		if (this.instructionsActive)
		{
			this.RunCloseProtocol();
		}
	}
}
