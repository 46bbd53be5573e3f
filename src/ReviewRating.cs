using UnityEngine;
using System.Collections;


/// <summary>
/// Complete-game popup that provides a link to review the current app in the
/// Android marketplace.
/// </summary>
public class ReviewRating : MonoBehaviour
{
	
	// not fully initialized in the prefab - depends on localization string resources
	public string closeKey;
	public UILabel closeLabel;
	public string messageKey;  //ID to localize key
	public UILabel messageLabel;
	public string titleKey;   //Id to localize key
	public UILabel titleLabel;
	
	public GameObject closeButton;
	public GameObject reviewButton;
	public Collider touchCollider;


	public string popUpTitleKey;
	public string popUpMessageKey;


	/// <summary>
	/// Only the message and title are localized here. closeLabel keeps its prefab text.
	/// </summary>
	void Start()
	{
		messageLabel.text = Localization.Localize(messageKey);
		titleLabel.text = Localization.Localize(titleKey);

		UIEventListener.Get(reviewButton).onPress = OnReviewButtonClicked;
		UIEventListener.Get(closeButton).onClick = OnCloseButtonClicked;
	}

	void OnDestroy()
	{
		UIEventListener.Get(reviewButton).onPress = null;
		UIEventListener.Get(closeButton).onClick = null;
	}
	
    /// <summary>
    /// Shown at most once per install. The flag is set on creation, so closing without reviewing
    /// still counts as done.
    /// </summary>
    public static void Initialize(GameObject parent)
    {
        if (PlayerPrefs.GetInt("ReviewDone", -1) != 1)   // 1 means yes
        {
            CreateInstance(parent);
            PlayerPrefs.SetInt("ReviewDone", 1);
            PlayerPrefs.Save();
        }
    }

    private void OnCloseButtonClicked(GameObject go)
    {
			Destroy(gameObject);
    }

    /// <summary>
    /// An unbroken two-second hold opens the native review dialog. Releasing earlier cancels it.
    /// </summary>
    private void OnReviewButtonClicked(GameObject go, bool state)
    {
		if (state)
		{
			StartCoroutine("HoldingForReview");
		}
		else
		{
			StopCoroutine("HoldingForReview");
		}
    }
	
	private IEnumerator HoldingForReview()
	{
		yield return new WaitForSeconds(2.0f);
		ShowReviewPopup();
	}
	
	private void ShowReviewPopup()
	{
		EtceteraAndroid.askForReviewNow(Localization.Localize(popUpTitleKey),Localization.Localize(popUpMessageKey), false);
		Destroy(gameObject);
	}
	/// <summary>
	/// Handles only finger-down events, and returns early unless a ray from the GUI camera hits
	/// touchCollider itself.
	/// </summary>
	private void FingerCapture(FingerEvent eventData)
	{
		if ( !(eventData is FingerDownEvent) )
		{
			return;
		}
		
		// Repeat the raycast to determine which object we hit.
		// Only the one we really hit should be processed.

		RaycastHit hit;
		if ( !Physics.Raycast(GameDataHelper.Instance.guiCamera.ScreenPointToRay(eventData.Finger.Position), out hit, Mathf.Infinity ))
		{
			return;
		}
	
		if (hit.collider.gameObject != touchCollider.gameObject)
		{
			return;
		}

	}
    /* -- Object Creation -- */
    private static void CreateInstance(GameObject parent)
    {
        const string path = "General/Prefabs/General/ReviewRating/ReviewRating";
        ElletecHelper.InstantiatePrefabFromResources<Transform>(path, parent);
    }
}
