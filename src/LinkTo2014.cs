using UnityEngine;
using System.Collections;


/// <summary>
/// Complete-game popup that directs users to return to Ultra Agents 2015 and then click
/// a link to download the 2014 version of the app.
/// </summary>
public class LinkTo2014 : MonoBehaviour
{    
    /* -- Unity Interface -- */
    public GameObject closeButton;
    public GameObject reviewButton;
    public Collider touchCollider;

    private void Start()
    {
        UIEventListener.Get(reviewButton).onPress = OnReviewButtonClicked;
        UIEventListener.Get(closeButton).onClick = OnCloseButtonClicked;
    }

    private void OnDestroy()
    {
        UIEventListener.Get(reviewButton).onPress = null;
        UIEventListener.Get(closeButton).onClick = null;
    }

    /// <summary>
    /// Shown at most once per install, and only once every episode is complete. Any stored value
    /// but 1 counts as not yet seen.
    /// </summary>
    public static void Initialize(GameObject parent)
    {
        //if the game is not completed, do not show the popup
        if (!GameDataManager.Instance.CheckCompletedAllEpisodes()) return;

        if (PlayerPrefs.GetInt("Saw2014Popup", -1) != 1)   // 1 means yes
        {
            CreateInstance(parent);
            // The flag is set when the popup is created, not when it closes, so quitting while it
            // is open still counts as seen.
            PlayerPrefs.SetInt("Saw2014Popup", 1);
            PlayerPrefs.Save();
        }
    }

    private void OnCloseButtonClicked(GameObject go)
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// The link opens only after an unbroken two-second hold. Releasing earlier cancels it.
    /// </summary>
    private void OnReviewButtonClicked(GameObject go, bool state)
    {
        if (state)
        {
            // Started by name so that StopCoroutine with the same string can cancel it.
            StartCoroutine("HoldingFor2014");
        }
        else
        {
            StopCoroutine("HoldingFor2014");
        }
    }

    private IEnumerator HoldingFor2014()
    {
        yield return new WaitForSeconds(2.0f);
        Show2014Page();
    }

    private void Show2014Page()
    {
        //Go to Google Play
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.lego.ultraagents.ultraagents");
        Destroy(gameObject);
    }
    	
    /* -- Object Creation -- */
    private static void CreateInstance(GameObject parent)
    {
        const string path = "General/Prefabs/General/LinkTo2014/LinkTo2014";
        ElletecHelper.InstantiatePrefabFromResources<Transform>(path, parent);
    }
}
