/*
 * Runs a dossier questionnaire panel. Init builds a question group and a page dot per question,
 * hooks up the buttons, then shows either the question flow or the finished profile story,
 * depending on how many answers GameDataManager already holds. Start slides the start screen away
 * and moves the question strip one page left. Each Next or submit trims and uppercases the current
 * answer, saves it under currentQuestion, then advances the strip, the dot marker and the voice
 * clip. Done saves the last answer, shows the story and rewinds the strip. Init must run first,
 * because the lists and callbacks it fills are indexed everywhere else.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DossierManager : MonoBehaviour
{
	#region Attributes


	//Panel stuff
	public UIPanel mainPanel;
	public GameObject startScreenGroup;
	public GameObject startButton;
	public GameObject editButton;
	/// <summary>
	/// Parent of all question groups; its x is tweened to -slideAmount*(currentQuestion+1) so the
	/// current group sits at x 0.
	/// </summary>
	public GameObject questionSlider;
	public GameObject pageTrackerDot;
	public GameObject pageTrackerDotsHolder;
	/// <summary>
	/// Marker moved onto dots[currentQuestion] to show which page is current.
	/// </summary>
	public GameObject activePageTracker;
	public GameObject portraitPanel;

    private enum DossierState
    {
        PROFILE_VIEW,
        PROFILE_EDIT
    }

	/// <summary>
	/// Off-screen resting position: Init parks mainPanel here and SlideOut tweens it back here.
	/// </summary>
	private Vector2 mainPanelOutPosition = new Vector2(0f, -650f);

	//Sizing
	private float slideAmount = 734f;

	//Text
	public UILabel dossierHeader;
	public UILabel dossierProfileStory;
	public UILabel introAgentName;

	//cachedQuestion
	private List<DossierQuestionPanel> questionPanels = new List<DossierQuestionPanel>();

	//Profile Group
	public GameObject dossierProfileCreationGroup;
	public GameObject dossierProfileViewGroup;

	//Audio
	public string[] audioClipResourcePath;
	#region QuestionSettings

	//How many questions do we want?
	public int numberOfQuestions;
	//Counter to keep track of what question is loaded
	private int currentQuestion;
	#endregion

	//Page tracking
	List<Transform> dots = new List<Transform>();

	//Audio can be passed into sweet constants
	private const float slideSpeed = 0.75f;
	private const string doneLabelKey = "dos_done";
	/// <summary>
	/// Question text keys are this prefix plus a 1-based number, so question index 0 reads
	/// prefix+"1".
	/// </summary>
	private const string questionKeyPrefix = "dos_quest_";
    /// <summary>
    /// Local y the whole menu jumps to while a tall touch keyboard is visible.
    /// </summary>
    private const int menuDisplacementY = 170;
    /// <summary>
    /// Fraction of screen height the keyboard must exceed before the menu is lifted.
    /// </summary>
    private const float keyboardScreenPercentageMax = .40f;
    /// <summary>
    /// Audio layer for voice clips; SlideOut stops it so a clip does not keep playing after the
    /// panel leaves.
    /// </summary>
    private const string voLayer = "VO";
    #endregion

    // Use this for initialization

	#region Init
	void Start()
	{
		
	}

	/// <summary>
	/// Removes the handlers added in RegisterButtonCallbacks so destroyed buttons and the
	/// localization event do not keep references to this object.
	/// </summary>
	void OnDestroy()
    {
        UnRegisterButtonCallbacks();
    }

	/// <summary>
	/// Runs after other updates each frame so the keyboard position is read once per frame.
	/// </summary>
	void LateUpdate()
	{
        CheckTouchInputKeyboardPosition();
	}
		
	/// <summary>
	/// Stops any voice clip, then moves and fades the main panel out; OnSlideOutComplete
	/// deactivates it only when the position tween ends.
	/// </summary>
	public void SlideOut()
	{
        ElletecAudioController.StopLayer(voLayer);
        ElletecHelper.Tween<TweenPosition>(mainPanel.gameObject, mainPanel.transform.localPosition, mainPanelOutPosition, ProfileScreenManager.animationSpeed, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(OnSlideOutComplete));
        ElletecHelper.Tween<TweenAlpha>(mainPanel.gameObject, 1f, 0f, ProfileScreenManager.animationSpeed, CustomAnimationCurves.Instance.easeInCurve);
    }

	/// <summary>
	/// Objects are activated before tweening because Init leaves mainPanel inactive. The portrait
	/// panel is moved to (0,165), and both alpha tweens call OnSlideInComplete when they finish.
	/// </summary>
	public void SlideIn()
	{
		mainPanel.gameObject.SetActive(true);
        gameObject.SetActive(true);
        ElletecHelper.Tween<TweenPosition>(mainPanel.gameObject, mainPanel.transform.localPosition, Vector2.zero,ProfileScreenManager.animationSpeed, CustomAnimationCurves.Instance.easeInCurve);
        ElletecHelper.Tween<TweenAlpha>(mainPanel.gameObject, 0f, 1f, ProfileScreenManager.animationSpeed, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(OnSlideInComplete));
        ElletecHelper.Tween<TweenPosition>(portraitPanel.gameObject, portraitPanel.transform.localPosition, new Vector2(0f, 165f),ProfileScreenManager.animationSpeed, CustomAnimationCurves.Instance.easeInCurve);
        ElletecHelper.Tween<TweenAlpha>(portraitPanel.gameObject, 0f, 1f, ProfileScreenManager.animationSpeed, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(OnSlideInComplete));
    }

	/// <summary>
	/// Fades every active UIPanel under this object to zero alpha without deactivating anything.
	/// </summary>
	public void FadeOut()
	{
        UIPanel[] allPanels = GetComponentsInChildren<UIPanel>();
		for(int j = 0; j < allPanels.Length; j++)
		{
            ElletecHelper.Tween<TweenAlpha>(allPanels[j].gameObject, 1f, 0f, ProfileScreenManager.animationSpeed, CustomAnimationCurves.Instance.easeInCurve);
        }
	}

	/// <summary>
	/// The start position is captured here so the keyboard check can restore it later.
	/// AddQuestionGroups must run before RegisterButtonCallbacks, which indexes questionPanels.
	/// </summary>
	public void Init()
	{
        menuStartingPosition = transform.localPosition;
		AddQuestionGroups();
		AddPageTrackingDots();
		RegisterButtonCallbacks();
        introAgentName.text = PersistentData.Instance.GetCustomAgentNameInCaps() + ",";

        // With 5 questions and 3 saved answers the question flow is shown; with 5 or more answers
        // the story view is shown.
        if (GameDataManager.Instance.dossierProfileStory.answers.Count < numberOfQuestions)
        {
            BeginDossierCreation();
        }
        else
        {
            BeginProfileView();
        }
        // Parked off-screen and hidden so the next SlideIn animates from the out position.
        mainPanel.gameObject.transform.localPosition = mainPanelOutPosition;
        mainPanel.gameObject.SetActive(false);
	}

	void BeginProfileView()
	{
        // The story text is rebuilt from the saved answers each time the view is shown.
        dossierProfileStory.text = GameDataManager.Instance.GetDossierProfileStory();
        dossierProfileViewGroup.SetActive(true);
        dossierProfileCreationGroup.SetActive(false);
    }

	void BeginDossierCreation()
	{
        dossierProfileViewGroup.SetActive(false);
        dossierProfileCreationGroup.SetActive(true);
    }

	void RegisterButtonCallbacks()
	{
        // Every panel except the last sends Next to OnNextButtonClicked, and every panel sends
        // submit (e.g. Enter) to OnAnswerSubmit. The last panel's button is wired to Done instead.
        UIEventListener.Get(startButton).onClick += OnStartButtonClicked;
        for (int j = 0; j < questionPanels.Count - 1; j++)
        {
            UIEventListener.Get(questionPanels[j].nextButton).onClick += OnNextButtonClicked;
			questionPanels[j].userAnswer.onGlobalSubmit += OnAnswerSubmit;
        }

		questionPanels[questionPanels.Count -1].userAnswer.onGlobalSubmit += OnAnswerSubmit;
        UIEventListener.Get(questionPanels[questionPanels.Count - 1].nextButton).onClick += OnDoneButtonClicked;
        UIEventListener.Get(editButton).onClick += OnEditButtonClicked;
		Localization.instance.onGlobalLocalize += OnLocalize;
	}

	void UnRegisterButtonCallbacks()
	{
        UIEventListener.Get(startButton).onClick -= OnStartButtonClicked;
        for (int j = 0; j < questionPanels.Count - 1; j++)
        {
            UIEventListener.Get(questionPanels[j].nextButton).onClick -= OnNextButtonClicked;
			questionPanels[j].userAnswer.onGlobalSubmit -= OnAnswerSubmit;
        }

		questionPanels[questionPanels.Count -1].userAnswer.onGlobalSubmit -= OnAnswerSubmit;
        UIEventListener.Get(questionPanels[questionPanels.Count - 1].nextButton).onClick -= OnDoneButtonClicked;
        UIEventListener.Get(editButton).onClick -= OnEditButtonClicked;
		// Localization may already be gone during teardown, so it is checked before unsubscribing.
		if (Localization.instance != null)
		{
			Localization.instance.onGlobalLocalize -= OnLocalize;
		}
	}

	/// <summary>
	/// The clip plays at index currentQuestion+1, since index 0 is the intro clip played by
	/// PlayFirstSound.
	/// </summary>
	void OnStartButtonClicked(GameObject button)
	{
        StartCoroutine(PlayCurrentSound());
        BeginAskingQuestions();
	}

	void OnAnswerSubmit()
	{
		// Submit picks Next or Done by position. An index past the last question is ignored, and
		// the last question finishes the dossier.
		if (currentQuestion > numberOfQuestions - 1)
			return;

		if (currentQuestion == numberOfQuestions - 1)
		{
			OnDoneButtonClicked(questionPanels[currentQuestion].nextButton);
		}
		else
			OnNextButtonClicked(questionPanels[currentQuestion].nextButton);	
	}

	void OnNextButtonClicked(GameObject button)
	{
        // Input is normalised in place. For example "  bob " becomes "BOB", and a blank answer
        // leaves the page unchanged.
        questionPanels[currentQuestion].userAnswer.value = questionPanels[currentQuestion].userAnswer.value.Trim().ToUpper();
        if (string.IsNullOrEmpty(questionPanels[currentQuestion].userAnswer.value))
        {
            return;
        }

		// The answer is saved before the increment because GrabAnswerAndSave stores under
		// currentQuestion.
		GrabAnswerAndSave();
		currentQuestion++;
		// The slide uses the new index: moving to question 1 targets x = -734*2 = -1468.
		SlideQuestions();
		activePageTracker.transform.localPosition = dots[currentQuestion].localPosition;
        StartCoroutine(PlayCurrentSound());
    }

	void OnDoneButtonClicked(GameObject button)
	{
        // The last answer is normalised and rejected when blank, the same as for Next.
        questionPanels[currentQuestion].userAnswer.value = questionPanels[currentQuestion].userAnswer.value.Trim().ToUpper();
        if (string.IsNullOrEmpty(questionPanels[currentQuestion].userAnswer.value))
        {
            return;
        }
		
        GrabAnswerAndSave();
        BeginProfileView();
        // The reset runs after the story view is shown, so the hidden question flow is back at its
        // start screen for a later Edit.
        ResetProfileCreationScreen();
    }

	void OnEditButtonClicked(GameObject button)
	{
		// Shows the question flow again; the panels still hold the answers typed before, and the
		// strip was rewound by ResetProfileCreationScreen.
		BeginDossierCreation();
        StartCoroutine(PlayFirstSound());
    }

	private void OnSlideOutComplete()
	{
		// Called when SlideOut's position tween ends, hiding both the panel and this object.
		mainPanel.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

	void ResetProfileCreationScreen()
	{
		// The slider's TweenPosition is disabled first, so a tween still running cannot move the
		// slider off the reset position.
		questionSlider.GetComponent<TweenPosition>().enabled = false;
		startScreenGroup.transform.localPosition = Vector3.zero;
		questionSlider.transform.localPosition = Vector3.zero;
        currentQuestion = 0;
        activePageTracker.transform.localPosition = dots[currentQuestion].localPosition;
        // The dots stay hidden until the start screen has slid away again.
        pageTrackerDotsHolder.SetActive(false);
    }
		
	#endregion

	#region SlideFunctions

	//Called when the start button is pressed, Starts the swipe of the start screen, also calls SlideQuestions
	void BeginAskingQuestions()
    {
        // The start screen moves one slideAmount left, and the dot row is shown only when that
        // tween ends.
        ElletecHelper.Tween<TweenPosition>(startScreenGroup, startScreenGroup.transform.localPosition, new Vector3(startScreenGroup.transform.localPosition.x - slideAmount, 0, 0), slideSpeed, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(OnBeginAskingQuestionsComplete));
        SlideQuestions();
    }


    //Slides the questions over
    void SlideQuestions()
    {
        // Group j sits at slideAmount*(j+1), so with currentQuestion 0 the strip goes to -734 and
        // group 0 lands at 0.
        ElletecHelper.Tween<TweenPosition>(questionSlider, questionSlider.transform.localPosition, new Vector3(-slideAmount * (currentQuestion + 1), 0, 0), slideSpeed, CustomAnimationCurves.Instance.easeInCurve, new EventDelegate(OnSlideQuestionsCompleted));
    }
	#endregion

	#region Setup

	//Adds groups for the questions, and assigns their position according to the question index
	void AddQuestionGroups()
	{
        // Localization keys count from 1 while panel indices count from 0.
        int textIndex = 1;

        for(int j = 0; j < numberOfQuestions; j++)
        {
            // Each group is parented to questionSlider so sliding the strip moves all questions
            // together.
            Transform questionGroup = ElletecHelper.InstantiatePrefabFromResources<Transform>("General/Prefabs/General/GUI/Dossier Menu Prefabs/Question Group", questionSlider);

			//Set the position
			questionGroup.localPosition = new Vector2 (slideAmount * (j+1), 0f);

			//Add the QuestionPanel to the list for easy access
			questionPanels.Add(questionGroup.GetComponent<DossierQuestionPanel>());

			// Prefills each field with the previously saved answer for that index.
			questionPanels[j].userAnswer.value = GameDataManager.Instance.GetSpecificAnswer(j);

			//Manuall set this text
            questionPanels[j].questionText.text = Localization.instance.Get(questionKeyPrefix + textIndex);
            textIndex++;
        }

        // The last panel's button label becomes the done text, and its answer is limited to 15
        // characters.
        questionPanels[numberOfQuestions-1].buttonText.GetComponent<UILocalize>().key = doneLabelKey;
        questionPanels[numberOfQuestions - 1].userAnswer.characterLimit = 15;
    }

    //Adds tracking dots for each page
    void AddPageTrackingDots()
    {
        //The distance between the dots
        float dotDistance = 50f;

		// The existing dot is used as the first dot, and the rest are cloned from it.
		dots.Add(pageTrackerDot.transform);

		/*Set the x position for the first dot based depending on the number of questions (even or odd)
		 *if even, The first dot needs to be set to half of the dotDistance multiplied by the number of questions
		 *if odd, the first dot needs to be set to the dotDistance multiplied by the (number of questions-1)/2*/
		if(numberOfQuestions % 2 == 0) 
		{
			// Example with 4 questions: 25*3 = 75, so the dots sit at -75, -25, 25 and 75.
			float xPos = dotDistance / 2f;
            //Multiply by the number of questions minus one
            xPos *= (numberOfQuestions - 1f);
			//Adjust the x position to the right so all the dots can be drawn from the center
			dots[0].transform.localPosition = new Vector2 (-xPos, dots[0].transform.localPosition.y);
		}
		else
		{
			//Find the center dot
			float xPos = (numberOfQuestions - 1) / 2;
			// Example with 5 questions: (5-1)/2 = 2, times 50 gives 100, so the dots run from -100
			// to 100.
			xPos = dotDistance * xPos;
			//Adjust the x position of the first dot
			dots[0].transform.localPosition = new Vector2 (-xPos, dots[0].transform.localPosition.y);
		}

		//Loop through the remaining dots and adjust their position based on the size position of the first dot
        for (int j = 1; j < numberOfQuestions; j++)
        {
            // Clones share the first dot's parent so they line up in the same space.
            Transform pageDot = ElletecHelper.InstantiatePrefabFromGameObject<Transform>(pageTrackerDot,pageTrackerDot.transform.parent.gameObject);
            dots.Add(pageDot);
			// Each dot is 50 right of the one before it; y is taken from the clone itself, which
			// is dots[j] once added.
			pageDot.transform.localPosition = new Vector2 (dots [j - 1].transform.localPosition.x + dotDistance, dots [j].transform.localPosition.y);
        }

        activePageTracker.transform.localPosition = dots[currentQuestion].localPosition;

        pageTrackerDotsHolder.SetActive(false);
    }

    private void GrabAnswerAndSave()
    {
        // Stores the current field's text under the current question index in GameDataManager.
        GameDataManager.Instance.AddAnswer(currentQuestion, questionPanels[currentQuestion].userAnswer.value);
    }

    private Vector2 menuStartingPosition;
    int keyBoardCalculatedArea = 0;

    /// <summary>
    /// Worked example: with a screen height of 1000 and area.y of 500, 500 &gt; 400, so the menu is
    /// lifted and the header slid up.
    /// </summary>
    private void CheckTouchInputKeyboardPosition()
    {
        if (TouchScreenKeyboard.visible)
        {
            if ((Screen.height - TouchScreenKeyboard.area.y > Screen.height * keyboardScreenPercentageMax))
            {
                transform.localPosition = new Vector2(transform.localPosition.x, menuDisplacementY);
                ProfileScreenManager.instance.SlideHeaderUp();
            }

        }
        else if (transform.localPosition.y != menuStartingPosition.y)
        {
            transform.localPosition = menuStartingPosition;
            ProfileScreenManager.instance.SlideHeaderDown();
        }
    }
    #endregion

    #region CallbackFunctions
    void OnSlideInComplete()
    {
        // The intro clip plays only when no answers have been saved yet.
        if(GameDataManager.Instance.dossierProfileStory.answers.Count == 0)
        {
            StartCoroutine(PlayFirstSound());
        }
    }

    void OnBeginAskingQuestionsComplete()
    {
        pageTrackerDotsHolder.SetActive(true);
    }

    void OnSlideQuestionsCompleted()
    {

    }

    IEnumerator PlayCurrentSound()
    {
        yield return new WaitForSeconds(.25f);
        // Indices reach numberOfQuestions, so audioClipResourcePath needs numberOfQuestions+1
        // entries.
        ElletecAudioController.CreateSound(voLayer, Enums.SoundLayers.VO.ToString(), audioClipResourcePath[currentQuestion + 1]);
    }

    IEnumerator PlayFirstSound()
    {
        yield return new WaitForSeconds(.25f);
        ElletecAudioController.CreateSound(voLayer, Enums.SoundLayers.VO.ToString(), audioClipResourcePath[0]);
    }
        
    /// <summary>
    /// Re-reads the question texts, the done label key and the story when the language changes.
    /// </summary>
    void OnLocalize()
	{
		int textIndex = 1;
		for(int j = 0; j < numberOfQuestions; j++)
		{
            questionPanels[j].questionText.text = Localization.instance.Get(questionKeyPrefix + textIndex);
			textIndex++;
		}

		if(questionPanels[numberOfQuestions - 1] != null)
		{
            questionPanels[numberOfQuestions - 1].buttonText.GetComponent<UILocalize>().key = doneLabelKey;
		}

		if (dossierProfileStory != null)
		{
            dossierProfileStory.text = GameDataManager.Instance.GetDossierProfileStory();
		}
	}
	#endregion


}
