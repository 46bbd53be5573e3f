/*
 * Relays clicks on closeButton to InstructionsScreenManager.instance.CloseButtonClicked. The
 * listener is added in Start and removed in OnDestroy, so a destroyed header is no longer called.
 */
using System;
using UnityEngine;

public class InstructionsScreenHeader : MonoBehaviour
{
	public GameObject closeButton;

	private void Start()
	{
		this.RegisterCallbacks();
	}

	private void OnDestroy()
	{
		this.UnRegisterCallbacks();
	}

	private void RegisterCallbacks()
	{
		UIEventListener.Get(this.closeButton).onClick += this.OnCloseButtonClicked;
	}

	private void UnRegisterCallbacks()
	{
		UIEventListener.Get(this.closeButton).onClick -= this.OnCloseButtonClicked;
	}

	private void OnCloseButtonClicked(GameObject button)
	{
		InstructionsScreenManager.instance.CloseButtonClicked();
	}
}
