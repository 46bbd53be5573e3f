/*
 * Popup whose continue button hides it without destroying it. The click handler is attached in
 * Awake and removed in OnDestroy.
 */
using UnityEngine;

public class PopupTabletOnly : MonoBehaviour
{
	public GameObject ContinueButton;

	protected void Awake()
	{
		UIEventListener.Get(ContinueButton).onClick+=OnContinuePress;

	}
	protected void OnDestroy()
	{
		UIEventListener.Get(ContinueButton).onClick -= OnContinuePress;

	}
	private void OnContinuePress(GameObject button)
	{
		gameObject.SetActive(false);
	}

}
