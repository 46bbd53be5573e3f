using System;
using UnityEngine;

/// <summary>
/// Forwards header close taps to InstructionsScreenManager; it unsubscribes on destroy so no
/// handler outlives the object.
/// </summary>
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
		UIEventListener expr_08 = UIEventListener.Get(this.closeButton);
		expr_08.onClick = (UIEventListener.VoidDelegate)Delegate.Combine(expr_08.onClick, new UIEventListener.VoidDelegate(this.OnCloseButtonClicked));
	}

	private void UnRegisterCallbacks()
	{
		UIEventListener expr_08 = UIEventListener.Get(this.closeButton.gameObject);
		expr_08.onClick = (UIEventListener.VoidDelegate)Delegate.Remove(expr_08.onClick, new UIEventListener.VoidDelegate(this.OnCloseButtonClicked));
	}

	private void OnCloseButtonClicked(GameObject button)
	{
		InstructionsScreenManager.instance.CloseButtonClicked();
	}
}
