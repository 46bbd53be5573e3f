/*
 * Builds the current episode's thumbnail strip from one template thumbnail. It clones the template
 * once for each further page under the same parent, names each sprite from the episode ID and a
 * one-based page number, and numbers PageID by position. It then marks the pages whose collected
 * intel belongs to this episode. ActivateThumbnail later unlocks single thumbnails, and its
 * indicators differ on tablets. The constructor reads PageSequenceController.Instance, which must
 * already hold the sequence and atlas.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PageSelectThumbnailPanelManager
{
	public PageSelectThumbnail[] thumbNailArray;

	private int numberOfPages;

	private int EpisodeID;

	private UIAtlas ComponentAtlas;

	public PageSelectThumbnailPanelManager(GameObject _firstThumbnail)
	{
		this.numberOfPages = PageSequenceController.Instance.pageSequence.pageObjects.Count;
		this.EpisodeID = PageSequenceController.Instance.pageSequence.comicEpisodeID;
		this.ComponentAtlas = PageSequenceController.Instance.thumbnailAtlas;
		this.Initialize(_firstThumbnail);
	}

	private void Initialize(GameObject firstThumbnail)
	{
		PageSelectThumbnail component = firstThumbnail.GetComponent<PageSelectThumbnail>();
		component.ThumbnailSprite.atlas = this.ComponentAtlas;
		// Example: episode 3 gives ep3_thumbs1 here, and ep3_thumbs2 and ep3_thumbs3 for clones i
		// = 1 and 2. The atlas is set only on the template, which the clones copy.
		component.ThumbnailSprite.spriteName = "ep" + this.EpisodeID + "_thumbs" + 1;
		for (int i = 1; i < this.numberOfPages; i++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(firstThumbnail) as GameObject;
			gameObject.transform.parent = firstThumbnail.transform.parent;
			gameObject.transform.localScale = firstThumbnail.transform.localScale;
			component = gameObject.GetComponent<PageSelectThumbnail>();
			component.ThumbnailSprite.spriteName = string.Concat(new object[]
			{
				"ep",
				this.EpisodeID,
				"_thumbs",
				i + 1
			});
			// Only clones hide NoIntelSprite; the template keeps its own state.
			component.NoIntelSprite.gameObject.SetActive(false);
		}
		// Thumbnails are gathered from the shared parent, so PageID equals each thumbnail's array
		// index.
		this.thumbNailArray = firstThumbnail.transform.parent.GetComponentsInChildren<PageSelectThumbnail>();
		this.thumbNailArray[0].PageID = 0;
		for (int j = 1; j < this.thumbNailArray.Length; j++)
		{
			this.thumbNailArray[j].PageID = j;
		}
		List<AgentIntel> collectedIntel = AgentIntelManager.GetCollectedIntel();
		if (collectedIntel != null)
		{
			foreach (AgentIntel current in collectedIntel)
			{
				if (current.episodeNumber == this.EpisodeID)
				{
					this.ClueFound(current);
				}
			}
		}
	}

	public void ActivateThumbnail(int pageNumber)
	{
		this.thumbNailArray[pageNumber].LockedOverlaySprite.gameObject.SetActive(false);
		if (this.thumbNailArray[pageNumber].ClueFound)
		{
			this.thumbNailArray[pageNumber].IntelFoundSprite.gameObject.SetActive(true);
			this.thumbNailArray[pageNumber].IntelNotFoundSprite.gameObject.SetActive(false);
			this.thumbNailArray[pageNumber].PageNumberLabel.color = new Color32(255, 240, 0, 191);
			this.thumbNailArray[pageNumber].ClueFound = true;
		}
		this.thumbNailArray[pageNumber].Unlocked = true;
		// On non-tablets, every thumbnail gets IsNotTablet on each call, not just the one being
		// activated.
		if (!PersistentData.IsTablet())
		{
			foreach (PageSelectThumbnail pageSelectThumbnail in this.thumbNailArray)
			{
				pageSelectThumbnail.IsNotTablet();
			}
		}
		else
		{
			if (PageSequenceController.Instance.pageSequence.pageObjects[pageNumber].pageType != PageType.GAMEPLAY)
			{
				this.thumbNailArray[pageNumber].IntelNotFoundSprite.gameObject.SetActive(false);
				this.thumbNailArray[pageNumber].NoIntelSprite.gameObject.SetActive(true);
			}
			// pageNumber is zero-based and compared plus one, so index 4 matches a TwistPage of 5.
			if (pageNumber + 1 == ABTTwistController.Instance.TwistPage)
			{
				if (GameDataManager.Instance.CheckAntiMatterBadge(PersistentData.currentComicEpisodeID))
				{
					this.thumbNailArray[pageNumber].AntiMatterUnlocked.gameObject.SetActive(true);
				}
				else
				{
					this.thumbNailArray[pageNumber].AntiMatterLocked.gameObject.SetActive(true);
				}
			}
		}
	}

	public void ClueFound(AgentIntel intel)
	{
		// intel.episodePage is used directly as the array index, so it must lie within
		// thumbNailArray.
		this.thumbNailArray[intel.episodePage].IntelNotFoundSprite.gameObject.SetActive(false);
		this.thumbNailArray[intel.episodePage].IntelFoundSprite.gameObject.SetActive(true);
		this.thumbNailArray[intel.episodePage].PageNumberLabel.color = new Color32(255, 240, 0, 191);
		this.thumbNailArray[intel.episodePage].ClueFound = true;
	}
}
