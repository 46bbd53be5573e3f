/*
 * Base for a menu made of two panels that always move together, mostly over half a second. It adds
 * a dimming overlay, slide and close sounds, and static open and close events. menuOpen gates
 * CloseMenu, menuActive decides whether a tap turns the menu on or off, and the enabled field
 * gates the expand/close button helpers. SetupMenuOffscreen must run before OpenMenu, CloseMenu or
 * HideMenu, because they read the overlay panel it caches. Several methods disable the button
 * colliders when a slide starts and re-enable them in its completion callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class SlideInMenuBaseClass : MonoBehaviour
{
	protected enum SlideOutDirection
	{
		Left,
		Right
	}

	public GameObject leftPanel;

	public GameObject rightPanel;

	public GameObject expandButton;

	public GameObject closeButton;

	public GameObject closeAreaButton;

	public GameObject dimBackgroundObject;

	/// <summary>
	/// ExpandCloseButtonHit reads this to choose TurnOffMenu or TurnOnMenu, and TurnOffMenu
	/// requires it. ShowMenu, HideMenu and CloseMenu all set it true.
	/// </summary>
	[HideInInspector]
	public bool menuActive;

	/// <summary>
	/// A value of -1 sets every bit, so the tap raycast tests all layers unless this is changed.
	/// </summary>
	public LayerMask targetLayer = -1;

	protected const float slideInSpeed = 0.5f;

	protected const float padding = 225f;

	protected Vector3 menuOnScreenPosition;

	protected Vector3 menuOffScreenPosition;

	protected Vector3 buttonOffscreenPosition;

	protected const string slideOutSoundPath = "General/Audio/PageInteraction/lego_agents_tray_slide";

	protected const string CLOSE_SOUND_PATH = "General/Audio/PageInteraction/lego_agents_close_button";

	/// <summary>
	/// True from OpenMenu until CloseMenu, HideMenu or DeactivateMenu. CloseMenu returns early
	/// while it is false, so closing twice does nothing.
	/// </summary>
	protected bool menuOpen;

	/// <summary>
	/// This field hides Behaviour.enabled, so assigning it does not enable or disable the
	/// component. It only gates ShowExpandCloseButton and DisableExpandCloseButton.
	/// </summary>
	[HideInInspector]
	public bool enabled;

	/// <summary>
	/// Off-screen x coordinate, with y and z at 0, used by TurnOffMenu, the button-hiding methods
	/// and OnHideOpenMenuOffScreen.
	/// </summary>
	protected float startDisplacement = 1400f;

	/// <summary>
	/// Overlay alpha when dimmed: opening tweens the overlay from 0 up to this value, and closing
	/// or hiding tweens it back down to 0.
	/// </summary>
	private float dimAmount = 0.7f;

	private UIPanel overlayContainer;

	protected SlideInMenuBaseClass.SlideOutDirection slideOutDirection;

	/// <summary>
	/// These are static, so a handler hears every subclass instance; only OpenMenu and CloseMenu
	/// raise them.
	/// </summary>
	public static event Action OnMenuOpen;

	public static event Action OnMenuClose;

	protected abstract void Initialize();

	private void OnExpandButtonClicked(GameObject button)
	{
		this.OpenMenu(null);
	}

	protected virtual void OnCloseButtonClicked(GameObject button)
	{
		this.CloseMenu(null);
	}

	public virtual void OpenMenu(EventDelegate onCompleteCallback = null)
	{
		ElletecAudioController.CreateSound("SlideSound", "MENU", "General/Audio/PageInteraction/lego_agents_tray_slide", null, null, false, 1f, true, null);
		// OnOpenMenuComplete is listed before the caller's callback, and both ride on the left
		// panel's tween. The right panel's tween carries none.
		List<EventDelegate> list = new List<EventDelegate>();
		list.Add(new EventDelegate(this.OnOpenMenuComplete));
		if (onCompleteCallback != null)
		{
			list.Add(onCompleteCallback);
		}
		ElletecHelper.Tween<TweenPosition>(this.leftPanel, 0.5f, this.leftPanel.transform.localPosition, Vector3.zero, 0f, list, CustomAnimationCurves.Instance.easeInCurve);
		ElletecHelper.Tween<TweenPosition>(this.rightPanel, this.rightPanel.transform.localPosition, Vector3.zero, 0.5f, CustomAnimationCurves.Instance.easeInCurve, null, 0f);
		this.DisableMenuInteraction();
		this.menuOpen = true;
		if (SlideInMenuBaseClass.OnMenuOpen != null)
		{
			SlideInMenuBaseClass.OnMenuOpen();
		}
		// The overlay is dimmed only when it is below 0.7. The tween starts from 0, so an overlay
		// at 0.3 drops to 0 first.
		if (this.overlayContainer.alpha < this.dimAmount)
		{
			ElletecHelper.Tween<TweenAlpha>(this.dimBackgroundObject, 0f, this.dimAmount, 0.5f, null, null, 0f, true);
		}
	}

	protected virtual void OnOpenMenuComplete()
	{
		this.EnableMenuInteraction();
		this.SetMenuActive();
		this.TurnOnMenuInitValues();
	}

	public virtual void CloseMenu(EventDelegate onCompleteCallback = null)
	{
		if (!this.menuOpen)
		{
			return;
		}
		// Both panels go to menuOnScreenPosition here, whereas OpenMenu moved them to the origin.
		// The left tween re-enables the buttons, and the right tween carries the caller's
		// callback.
		ElletecHelper.Tween<TweenPosition>(this.leftPanel, this.leftPanel.transform.localPosition, this.menuOnScreenPosition, 0.5f, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(this.OnCloseMenuComplete), 0f);
		ElletecHelper.Tween<TweenPosition>(this.rightPanel, this.rightPanel.transform.localPosition, this.menuOnScreenPosition, 0.5f, CustomAnimationCurves.Instance.easeInCurve, onCompleteCallback, 0f);
		if (this.overlayContainer.alpha > 0f)
		{
			ElletecHelper.Tween<TweenAlpha>(this.dimBackgroundObject, this.dimAmount, 0f, 0.5f, null, null, 0f, true);
		}
		this.menuActive = true;
		if (SlideInMenuBaseClass.OnMenuClose != null)
		{
			SlideInMenuBaseClass.OnMenuClose();
		}
		// Besides the button colliders, this object's own collider is switched off.
		base.collider.enabled = false;
		this.DisableMenuInteraction();
		this.TurnOffMenuResetValues();
		this.menuOpen = false;
		ElletecAudioController.CreateSound("SelectTool", "MENU", "General/Audio/PageInteraction/lego_agents_close_button", null, null, false, 1f, true, null);
		ComicPause.Resume();
	}

	protected virtual void OnCloseMenuComplete()
	{
		this.EnableMenuInteraction();
	}

	public virtual void ShowMenu(EventDelegate onCompleteCallback = null)
	{
		// Unlike OpenMenu, this plays no sound, does no dimming, raises no event and leaves
		// menuOpen and the colliders as they were.
		ElletecHelper.Tween<TweenPosition>(this.leftPanel, this.leftPanel.transform.localPosition, this.menuOnScreenPosition, 0.5f, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(this.OnShowMenuComplete), 0f);
		ElletecHelper.Tween<TweenPosition>(this.rightPanel, this.rightPanel.transform.localPosition, this.menuOnScreenPosition, 0.5f, CustomAnimationCurves.Instance.easeInCurve, onCompleteCallback, 0f);
		this.menuActive = true;
	}

	protected virtual void OnShowMenuComplete()
	{
		this.EnableMenuInteraction();
	}

	public virtual void HideMenu(EventDelegate onCompleteCallback = null)
	{
		// Slides off screen and undims without checking menuOpen or raising OnMenuClose, so it
		// also runs on a menu that was never opened.
		ElletecHelper.Tween<TweenPosition>(this.leftPanel, this.leftPanel.transform.localPosition, this.menuOffScreenPosition, 0.5f, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(this.OnHideMenuComplete), 0f);
		ElletecHelper.Tween<TweenPosition>(this.rightPanel, this.rightPanel.transform.localPosition, this.menuOffScreenPosition, 0.5f, CustomAnimationCurves.Instance.easeInCurve, onCompleteCallback, 0f);
		if (this.overlayContainer.alpha > 0f)
		{
			ElletecHelper.Tween<TweenAlpha>(this.dimBackgroundObject, this.dimAmount, 0f, 0.5f, null, null, 0f, true);
		}
		this.TurnOffMenuResetValues();
		this.DisableMenuInteraction();
		this.menuActive = true;
		this.menuOpen = false;
	}

	protected virtual void OnHideMenuComplete()
	{
		this.EnableMenuInteraction();
	}

	public virtual void DeactivateMenu(EventDelegate onCompleteCallback = null)
	{
		// Neither tween re-enables the buttons, so they stay disabled until a later slide with a
		// completion callback. Because menuActive is now false, the next ExpandCloseButtonHit
		// turns the menu on.
		ElletecHelper.Tween<TweenPosition>(this.leftPanel, this.leftPanel.transform.localPosition, this.menuOffScreenPosition, 0.5f, CustomAnimationCurves.Instance.easeInCurve, null, 0f);
		ElletecHelper.Tween<TweenPosition>(this.rightPanel, this.rightPanel.transform.localPosition, this.menuOffScreenPosition, 0.5f, CustomAnimationCurves.Instance.easeInCurve, onCompleteCallback, 0f);
		this.DisableMenuInteraction();
		this.menuActive = false;
		this.menuOpen = false;
	}

	public void SetupMenuOffscreen()
	{
		// Caches the overlay panel and snaps both panels off screen without a tween. Setting
		// enabled to false leaves the button helpers inert until EnableExpandCloseButton or
		// OnHideOpenMenuOffScreen sets it again.
		this.overlayContainer = this.dimBackgroundObject.GetComponent<UIPanel>();
		this.leftPanel.transform.localPosition = this.menuOffScreenPosition;
		this.rightPanel.transform.localPosition = this.menuOffScreenPosition;
		this.enabled = false;
	}

	private void DisableMenuInteraction()
	{
		this.closeButton.collider.enabled = false;
		this.expandButton.collider.enabled = false;
	}

	private void EnableMenuInteraction()
	{
		this.closeButton.collider.enabled = true;
		this.expandButton.collider.enabled = true;
	}

	public virtual void TurnOffMenuResetValues()
	{
		this.closeAreaButton.collider.enabled = false;
	}

	public virtual void TurnOnMenuInitValues()
	{
		this.closeAreaButton.collider.enabled = true;
	}

	protected void SetMenuActive()
	{
		this.menuActive = true;
	}

	protected virtual void RegisterButtonCallbacks()
	{
		UIEventListener.Get(this.expandButton.gameObject).onClick += this.OnExpandButtonClicked;
		UIEventListener.Get(this.closeButton.gameObject).onClick += this.OnCloseButtonClicked;
		UIEventListener.Get(this.closeAreaButton.gameObject).onClick += this.OnCloseButtonClicked;
	}

	protected virtual void UnregisterButtonCallbacks()
	{
		UIEventListener.Get(this.expandButton.gameObject).onClick -= this.OnExpandButtonClicked;
		UIEventListener.Get(this.closeButton.gameObject).onClick -= this.OnCloseButtonClicked;
		UIEventListener.Get(this.closeAreaButton.gameObject).onClick -= this.OnCloseButtonClicked;
	}

	public virtual void TurnOnMenu(EventDelegate e = null)
	{
		ElletecAudioController.CreateSound("SlideSound", "MENU", "General/Audio/PageInteraction/lego_agents_tray_slide", null, null, false, 1f, true, null);
		// No dimming, event or menuOpen change happens here. menuActive becomes true only when the
		// left panel arrives, so a tap during the slide still sees the old value.
		ElletecHelper.Tween<TweenPosition>(this.leftPanel, this.leftPanel.transform.localPosition, Vector3.zero, 0.5f, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(this.SetMenuActive), 0f);
		ElletecHelper.Tween<TweenPosition>(this.rightPanel, this.rightPanel.transform.localPosition, Vector3.zero, 0.5f, CustomAnimationCurves.Instance.easeInCurve, e, 0f);
		// The coroutine is started by its string name, so renaming the method makes this call fail
		// at runtime.
		base.StartCoroutine("DelayedExpandCloseButtonActive");
		this.TurnOnMenuInitValues();
	}

	protected void HandlesUserExpandCloseTap()
	{
		// Only the first touch, in the frame it begins, is considered.
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
		{
			Ray ray = PersistentData.Instance.guiCamera.ScreenPointToRay(Input.touches[0].position);
			RaycastHit raycastHit;
			// By operator precedence, the tag check binds only to the expand button. The expand
			// button counts only when tagged ExpandClose, but the close button counts with any
			// tag.
			if (Physics.Raycast(ray, out raycastHit, float.PositiveInfinity, this.targetLayer.value) && ((raycastHit.collider.tag == "ExpandClose" && raycastHit.collider.gameObject == this.expandButton) || raycastHit.collider.gameObject == this.closeButton))
			{
				this.ExpandCloseButtonHit();
			}
		}
	}

	protected virtual void ExpandCloseButtonHit()
	{
		if (this.menuActive)
		{
			this.TurnOffMenu(null);
		}
		else
		{
			this.TurnOnMenu(null);
		}
	}

	private IEnumerator DelayedExpandCloseButtonActive()
	{
		yield return new WaitForSeconds(0.5f);
		yield break;
	}

	public void HideExpandCloseButton()
	{
		Debug.Log("HideExpandCloseButton");
		// Moves both buttons to x = startDisplacement without touching enabled or any collider.
		ElletecHelper.Tween<TweenPosition>(this.closeButton, this.closeButton.transform.localPosition, new Vector3(this.startDisplacement, 0f, 0f), 0.5f, CustomAnimationCurves.Instance.easeInCurve, null, 0f);
		ElletecHelper.Tween<TweenPosition>(this.expandButton, this.expandButton.transform.localPosition, new Vector3(this.startDisplacement, 0f, 0f), 0.5f, CustomAnimationCurves.Instance.easeInCurve, null, 0f);
	}

	public void ShowExpandCloseButton()
	{
		if (this.enabled)
		{
			ElletecHelper.Tween<TweenPosition>(this.closeButton, this.closeButton.transform.localPosition, Vector3.zero, 0.5f, CustomAnimationCurves.Instance.easeInCurve, null, 0f);
			ElletecHelper.Tween<TweenPosition>(this.expandButton, this.expandButton.transform.localPosition, Vector3.zero, 0.5f, CustomAnimationCurves.Instance.easeInCurve, null, 0f);
		}
	}

	public virtual void DisableExpandCloseButton()
	{
		// Runs once until re-enabled, and it turns off only the expand button's collider.
		if (this.enabled)
		{
			this.expandButton.collider.enabled = false;
			ElletecHelper.Tween<TweenPosition>(this.closeButton, this.closeButton.transform.localPosition, new Vector3(this.startDisplacement, 0f, 0f), 0.5f, CustomAnimationCurves.Instance.easeInCurve, null, 0f);
			ElletecHelper.Tween<TweenPosition>(this.expandButton, this.expandButton.transform.localPosition, new Vector3(this.startDisplacement, 0f, 0f), 0.5f, CustomAnimationCurves.Instance.easeInCurve, null, 0f);
			this.enabled = false;
		}
	}

	public void EnableExpandCloseButton()
	{
		this.expandButton.collider.enabled = true;
		ElletecHelper.Tween<TweenPosition>(this.closeButton, this.closeButton.transform.localPosition, Vector3.zero, 0.5f, CustomAnimationCurves.Instance.easeInCurve, null, 0f);
		ElletecHelper.Tween<TweenPosition>(this.expandButton, this.expandButton.transform.localPosition, Vector3.zero, 0.5f, CustomAnimationCurves.Instance.easeInCurve, null, 0f);
		this.enabled = true;
	}

	public void HideExpandCloseButtonHard()
	{
		Debug.Log("HideExpandCloseButtonHard");
		// Snaps the buttons instead of tweening, so they vanish at once.
		this.closeButton.transform.localPosition = new Vector3(this.startDisplacement, 0f, 0f);
		this.expandButton.transform.localPosition = new Vector3(this.startDisplacement, 0f, 0f);
		this.enabled = false;
	}

	public void HideOpenMenuOffScreen()
	{
		// The panels stop one expand-button width short of or past startDisplacement. With the
		// default 1400 and a button 100 wide, Left gives 1300 and Right gives 1500.
		float targetX = 0f;
		if (this.slideOutDirection == SlideInMenuBaseClass.SlideOutDirection.Left)
		{
			targetX = this.startDisplacement - NGUIMath.CalculateRelativeWidgetBounds(this.expandButton.transform).size.x;
		}
		else if (this.slideOutDirection == SlideInMenuBaseClass.SlideOutDirection.Right)
		{
			targetX = this.startDisplacement + NGUIMath.CalculateRelativeWidgetBounds(this.expandButton.transform).size.x;
		}
		ElletecHelper.Tween<TweenPosition>(this.leftPanel, this.leftPanel.transform.localPosition, new Vector3(targetX, 0f, 0f), 0.5f, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(this.OnHideOpenMenuOffScreen), 0f);
		// The right panel takes 0.4 s and the left 0.5 s, so the completion on the left tween
		// fires after both have arrived.
		ElletecHelper.Tween<TweenPosition>(this.rightPanel, this.rightPanel.transform.localPosition, new Vector3(targetX, 0f, 0f), 0.4f, CustomAnimationCurves.Instance.easeInCurve, null, 0f);
		this.menuActive = false;
	}

	private void OnHideOpenMenuOffScreen()
	{
		// Both panels then snap to exactly startDisplacement. enabled ends true because it is set
		// after HideExpandCloseButtonHard clears it.
		this.menuActive = true;
		this.HideExpandCloseButtonHard();
		this.enabled = true;
		Vector3 localPosition = new Vector3(this.startDisplacement, 0f, 0f);
		this.leftPanel.transform.localPosition = localPosition;
		this.rightPanel.transform.localPosition = localPosition;
	}

	public virtual void TurnOffMenu(EventDelegate onCompleteCallback = null)
	{
		if (this.menuActive)
		{
			// menuActive is cleared at once, so a repeat call during the slide does nothing.
			ElletecHelper.Tween<TweenPosition>(this.leftPanel, this.leftPanel.transform.localPosition, new Vector3(this.startDisplacement, 0f, 0f), 0.5f, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(this.OnTurnOffMenuComplete), 0f);
			ElletecHelper.Tween<TweenPosition>(this.rightPanel, this.rightPanel.transform.localPosition, new Vector3(this.startDisplacement, 0f, 0f), 0.5f, CustomAnimationCurves.Instance.easeInCurve, onCompleteCallback, 0f);
			this.menuActive = false;
			base.collider.enabled = false;
			base.StartCoroutine("DelayedExpandCloseButtonActive");
			this.TurnOffMenuResetValues();
		}
	}

	/// <summary>
	/// Empty virtual hook that runs when TurnOffMenu's left-panel slide ends.
	/// </summary>
	protected virtual void OnTurnOffMenuComplete()
	{
	}
}
