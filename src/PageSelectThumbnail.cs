/*
 * Holds one page thumbnail's sprites and its page, episode, unlock and clue state. Setting PageID
 * writes the one-based page number into the label, and IsNotTablet replaces the intel and
 * anti-matter indicators with the no-intel sprite.
 */
using UnityEngine;

public class PageSelectThumbnail : MonoBehaviour {

	public UISprite ThumbnailSprite;
	public UISprite LockedOverlaySprite;

	public UISprite IntelFoundSprite;
	public UISprite IntelNotFoundSprite;
	public UISprite NoIntelSprite;

	public UISprite AntiMatterLocked;
	public UISprite AntiMatterUnlocked;

	public UILabel PageNumberLabel;
	

	private int _PageID;
	private int _EpisodeID;

	private bool _Unlocked;
	private bool _ClueFound;

	protected void Awake()
	{	
		
		// The no-intel sprite starts hidden; only IsNotTablet shows it.
		NoIntelSprite.gameObject.SetActive(false);
	}

    public bool ClueFound
    {
        get { return _ClueFound; }
        set
        {
            _ClueFound = value;
        }
    }
    public bool Unlocked
	{
		get { return _Unlocked; }
		set
		{
			_Unlocked = value;


        }
    }

	public int PageID
	{
		get { return _PageID; }
		set
		{
			_PageID = value;
            // Page IDs are zero-based, so page 0 is labelled "1".
            PageNumberLabel.text = (_PageID + 1).ToString();
		}
	}

	public int EpisodeID
	{
		get { return _EpisodeID; }
		set { _EpisodeID = value; }
	}

	public void IsNotTablet()
	{
		IntelFoundSprite.gameObject.SetActive(false);
		IntelNotFoundSprite.gameObject.SetActive(false);

		AntiMatterLocked.gameObject.SetActive(false);
		AntiMatterUnlocked.gameObject.SetActive(false);

		NoIntelSprite.gameObject.SetActive(true);

        Debug.LogError("not tablet set");
    }
}
