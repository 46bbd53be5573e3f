using UnityEngine;

/// <summary>
/// Manages the active episode reward instructions. It instantiates the prefab and controls
/// left/right scrolling
/// </summary>

public class EpisodeRewardManager : MonoBehaviour 
{
	public EpisodeRewards rewardsInstructions;
	public GameObject panelPrefab;
	public UIImageButton startButton;
	
	private GameObject currentPage;			//save a reference to our current instantiated page
	private GameObject previousPage;		//when we create a new page we want to save a reference for a short time so we can animate it out, then destroy it
	
	private void OnDestroy()
	{
		rewardsInstructions = null;
		panelPrefab = null;
		startButton = null;
	}
	
	/// <summary>
	/// Reset our instruction data
	/// </summary>
	public void Init()
	{
		// The first page is the start screen, loaded directly as a Texture from path/startTexture;
		// numbered pages are loaded differently in CreateNewPage.
		currentPage = ElletecHelper.InstantiatePrefabFromGameObject<Transform>(panelPrefab, this.gameObject).gameObject;
		string stringPath = string.Format("{0}/{1}", rewardsInstructions.path, rewardsInstructions.startTexture);
		currentPage.GetComponent<EpisodeRewardScreen>().instructionTexture.mainTexture = Resources.Load(stringPath, typeof(Texture)) as Texture;
		
		// currentImage 0 means the start screen; BringNextPage moves it to 1, the first numbered
		// page.
		rewardsInstructions.started = false;						//always reset this so we don't autobring to page 1 at the start
		rewardsInstructions.currentImage = 0;						//reset the current instruction to 'start screen'
		RewardsScreenCenter.Instance.sequenceLabel.enabled = false; //disable the label as all episodes don't start on instructions
		// With currentImage 0 the arrows on the rewards screen fade out, so only the start button
		// leads on.
		RewardsScreenCenter.Instance.UpdateSwipeStatus(rewardsInstructions.currentImage);
		
		// The start button is wired here and unwired again in SlideOut and SlidePageOut, so it
		// fires at most once per manager.
		AddListeners();
	}
	
	/// <summary>
	/// Animate ourselves off screen
	/// </summary>
	public void SlideOut()
	{
		// The whole manager fades and slides left by one texture width, then
		// MoveOutAnimationCompelte destroys this object.
		ElletecHelper.FadeUIPanels(this.gameObject, 1, 0, ProfileScreenManager.animationSpeed);
		
		UITexture texture = currentPage.GetComponent<EpisodeRewardScreen>().instructionTexture;
		ElletecHelper.Tween<TweenPosition>(texture.gameObject, texture.transform.localPosition, texture.transform.localPosition + (Vector3.left * texture.width), ProfileScreenManager.animationSpeed, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(MoveOutAnimationCompelte));
		
		// startButton is null once any page has slid in, because PageMoveComplete clears it.
		if(startButton != null)
		{
			UIEventListener.Get(startButton.gameObject).onClick = null;
			ElletecHelper.Tween<TweenPosition>(startButton.gameObject, startButton.transform.localPosition, startButton.transform.localPosition + (Vector3.left * texture.width), ProfileScreenManager.animationSpeed, CustomAnimationCurves.Instance.easeInCurve);
		} 
	}
	
	/// <summary>
	/// Animate our slide in of what episode instructions we need to show
	/// </summary>
	public void SlideIn() 
	{
		ElletecHelper.FadeUIPanels(this.gameObject, 0, 1, ProfileScreenManager.animationSpeed);
		
		UITexture texture = currentPage.GetComponent<EpisodeRewardScreen>().instructionTexture;
	
		// The texture starts one width to the right and tweens back to where it sits, so it enters
		// from the right.
		ElletecHelper.Tween<TweenPosition>(texture.gameObject, Vector3.right * texture.width + texture.transform.localPosition, texture.transform.localPosition, ProfileScreenManager.animationSpeed, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(MoveAnimationComplete));
		// This uses startButton without a null check, so SlideIn is only called while the start
		// screen is still showing.
		ElletecHelper.Tween<TweenPosition>(startButton.gameObject, Vector3.right * texture.width + startButton.transform.localPosition, startButton.transform.localPosition, ProfileScreenManager.animationSpeed, CustomAnimationCurves.Instance.easeInCurve);
	}
	
	/// <summary>
	/// If we have the ability to swipe our instructions then determine which way we need to swipe
	/// </summary>
	/// <param name="direction">
	/// A <see cref="FingerGestures.SwipeDirection"/>
	/// </param>
	public void SwipeInstruction(FingerGestures.SwipeDirection direction)
	{
		// While startButton is set, the start screen is still up and swipes are ignored; only the
		// button advances past it.
		if(startButton != null)
			return;
		
		switch(direction)
		{
			case FingerGestures.SwipeDirection.Left:
				BringNextPage();
				break;
			case FingerGestures.SwipeDirection.Right:
				BringPreviousPage();
				break;
		}
	}
	
	#region Complete Animation Methods
	
	/// <summary>
	/// Allow our user to interact with the menu after our new page ahas moved
	/// </summary>
	private void MoveAnimationComplete()
	{
		// Setting this to true re-adds the click listeners on the rewards screen.
		RewardsScreenCenter.InteractionsActive = true;
	}
	
	/// <summary>
	/// We're no longer needed, destroy ourselves
	/// </summary>
	private void MoveOutAnimationCompelte()
	{
		// Destroying this object also destroys its child pages.
		Destroy(this.gameObject);
	}
	
	#endregion
	
	#region Button Events
	
	/// <summary>
	/// We've pressed the start button meaning we want to switch out the instructions for the first couple of instructions
	/// </summary>
	/// <param name="go">
	/// A <see cref="GameObject"/>
	/// </param>
	private void OnStartPressed(GameObject go)
	{
		rewardsInstructions.started = true;
		BringNextPage();
	}
	
	#endregion
	
	#region Instruction Control Methods
	
	/// <summary>
	/// Bring the next specified instruction into our view
	/// </summary>
	private void BringNextPage()
	{
		//by default we'll always be bringing the next instruction (being to the right)
		rewardsInstructions.currentImage++;
		// Pages run from 1 to textureCount. Going past the last one undoes the increment, so
		// nothing moves and nothing is created.
		if(rewardsInstructions.currentImage > rewardsInstructions.textureCount)
		{
			rewardsInstructions.currentImage--;
			return;
		}
		else
		{
			// Page 1 hides the counter. Later pages are counted from page 2, so with textureCount
			// 5 page 3 shows "2/4".
			if(rewardsInstructions.currentImage == 1)
			{
				RewardsScreenCenter.Instance.sequenceLabel.enabled = false;
			}
			else
			{
				RewardsScreenCenter.Instance.sequenceLabel.enabled = true;
				RewardsScreenCenter.Instance.sequenceLabel.text = (rewardsInstructions.currentImage - 1).ToString() + "/" + (rewardsInstructions.textureCount - 1).ToString();
			}
		}
		
		// The order matters: CreateNewPage moves currentPage into previousPage, and both slides
		// read those fields.
		CreateNewPage();
		// Moving forward, the old page leaves to the left and the new one comes in from the right.
		SlidePageOut(Vector3.left);
		SlidePageIn(Vector3.right);
		
		RewardsScreenCenter.Instance.UpdateSwipeStatus(rewardsInstructions.currentImage);
	}
	
	/// <summary>
	/// Bring the next specified instruction into our view
	/// </summary>
	private void BringPreviousPage()
	{
		//by default we'll always be bringing the previous instruction (being to the left)
		rewardsInstructions.currentImage--;
		// Going back from page 1 would reach 0, the start screen. That step is undone, so the
		// start screen can't be returned to by swiping.
		if(rewardsInstructions.currentImage == 0)
		{
			rewardsInstructions.currentImage++;
			return;
		}
		else
		{
			if(rewardsInstructions.currentImage == 1)
			{
				RewardsScreenCenter.Instance.sequenceLabel.enabled = false;
			}
			else
			{
				RewardsScreenCenter.Instance.sequenceLabel.enabled = true;
				RewardsScreenCenter.Instance.sequenceLabel.text = (rewardsInstructions.currentImage - 1).ToString() + "/" + (rewardsInstructions.textureCount - 1).ToString();
			}
		}
		
		CreateNewPage();
		SlidePageOut(Vector3.right);
		SlidePageIn(Vector3.left);
		
		RewardsScreenCenter.Instance.UpdateSwipeStatus(rewardsInstructions.currentImage);
	}
	
	/// <summary>
	/// Instantiate a new page for our instructions to live on
	/// </summary>
	private void CreateNewPage()
	{
		previousPage = currentPage;
		currentPage = ElletecHelper.InstantiatePrefabFromGameObject<Transform>(panelPrefab, this.gameObject).gameObject;
		// The file is named path/prefix plus the page number plus ".jpg", e.g.
		// path/Instruction3.jpg. It is loaded as a TextAsset, so each page must be stored as raw
		// bytes under Resources.
		string stringPath = string.Format("{0}/{1}{2}.jpg", rewardsInstructions.path, rewardsInstructions.texturePrefix, rewardsInstructions.currentImage);
		TextAsset asset = Resources.Load<TextAsset>(stringPath);
		Texture2D tex;
		// The 4x4 size is only a placeholder; LoadImage resizes the texture to the decoded image.
		tex = new Texture2D(4, 4, TextureFormat.RGB24, false);
		tex.LoadImage(asset.bytes);
		currentPage.GetComponent<EpisodeRewardScreen>().instructionTexture.mainTexture = tex;
	}
	
	/// <summary>
	/// Used either when we're moving forward or back
	/// </summary>
	/// <param name="direction"> direction we want to travel in, should ever be left or right</param>
	public void SlidePageOut(Vector3 direction)
	{
		// Setting this to false removes the screen's click listeners until PageMoveComplete turns
		// them back on.
		RewardsScreenCenter.InteractionsActive = false;
		UITexture texture = previousPage.GetComponent<EpisodeRewardScreen>().instructionTexture;
		// Only this tween has a completion callback. The incoming page's tween has none, so both
		// must use the same speed.
		ElletecHelper.Tween<TweenPosition>(texture.gameObject, texture.transform.localPosition, texture.transform.localPosition + (direction * texture.width), ProfileScreenManager.animationSpeed, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(PageMoveComplete));
		
		if(startButton != null)
		{
			UIEventListener.Get(startButton.gameObject).onClick = null;
			ElletecHelper.Tween<TweenPosition>(startButton.gameObject, startButton.transform.localPosition, startButton.transform.localPosition + (direction * texture.width), ProfileScreenManager.animationSpeed, CustomAnimationCurves.Instance.easeInCurve);
		} 
	}
	
	/// <summary>
	/// Slide in our new page to our view
	/// </summary>
	/// <param name="direction"> direction we want to travel in, should ever be left or right</param>
	public void SlidePageIn(Vector3 direction)
	{
		RewardsScreenCenter.InteractionsActive = false;
		UITexture texture = currentPage.GetComponent<EpisodeRewardScreen>().instructionTexture;
		// The new page starts one width away along direction and tweens to its layout position.
		ElletecHelper.Tween<TweenPosition>(texture.gameObject, direction * texture.width + texture.transform.localPosition, texture.transform.localPosition, ProfileScreenManager.animationSpeed, CustomAnimationCurves.Instance.easeInCurve);
	}
	
	/// <summary>
	/// The current page has finished moving out, destroy it via first withdrawing our reference
	///  and then enabling interactions again
	/// </summary>
	private void PageMoveComplete()
	{
		if(previousPage != null)
		{
			// Once previousPage is destroyed, the EpisodeRewardScreen on it runs PersistentData's
			// memory clean-up.
			Destroy(previousPage);
		}
		
		// After the first page change the start button has slid away, so it is dropped. From then
		// on, swipes are handled.
		startButton = null;
		RewardsScreenCenter.InteractionsActive = true;
	}
	
	#endregion
	
	#region Event Methods
	
	/// <summary>
	/// Add start instructions button event
	/// </summary>
	
	private void AddListeners()
	{
		// startButton must be assigned on the prefab, because Init calls this straight away.
		UIEventListener.Get(startButton.gameObject).onClick = OnStartPressed;	
	}
	
	#endregion
}
