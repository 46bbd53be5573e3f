/*
 * Plays a looping, staged show on one episode's digital panel: three content groups take turns
 * sliding up from a shared off-screen start, with fades and typed text between them. BeginPanel
 * resets the groups and starts the chain; every later step is started by a timed coroutine or by
 * the finish callback of the previous tween, so the order lives in those callbacks. Group 2 types
 * a localised heading, then episode-specific tool text; group 3 types episode-specific vehicle
 * text, in two sets for the fifth panel, and hands back to group 1. EndPanel slides the groups
 * down and the panel destroys itself.
 */
using UnityEngine;
using System.Collections;

public class EpisodeSelectDigitalPanel : MonoBehaviour {

	/// <summary>
	/// Stagger in EndPanel: group 1 at 0 s, group 2 at 0.1 s, group 3 at 0.2 s.
	/// </summary>
	const float stagerTime = 0.1f;

	public Transform group1;
	public Transform group2;
    public Transform group3;
	/// <summary>
	/// Slide-ups tween to Vector2.zero and slide-downs back here; vehicle 2's target, this plus
	/// (20, 100), is the origin.
	/// </summary>
	private Vector2 startPosition = new Vector2(-20, -100);

	/// <summary>
	/// Overwritten with the localised text whenever group 2 is shown.
	/// </summary>
	public string AppBrick = "APPBRICKS";
	/// <summary>
	/// Each slide lasts half of this; BeginPanel and EndPanel overwrite it with their argument.
	/// </summary>
	float slideSpeed = 0.75f;
	public GameObject AppBrickTools;
	public GameObject AppBrickText;
	public GameObject Vehicle1;
	public GameObject Vehicle2;
	/// <summary>
	/// Dwell before group 1 yields to group 2 and before the tools give way to group 3.
	/// </summary>
	float timetoWait = 6f;
	public GameObject GlowSprite;
	/// <summary>
	/// Duration of every fade except the 1 s fade-in on first appearance.
	/// </summary>
	float fadeSpeed = 0.6f;
	string AppBrickLocalizationKey = "ep_appbricks";

	/// <summary>
	/// Localises every UILocalize in the children, inactive ones included, then waits half the
	/// given time before group 1 slides up; with 0.6 s from the episode view that is a 0.3 s wait
	/// and a 0.3 s slide.
	/// </summary>
	public void BeginPanel(float totalTime)
	{
		UILocalize[] __localizeComponents = GetComponentsInChildren<UILocalize>(true);
		foreach (UILocalize t in __localizeComponents) {
			t.Localize ();
		}
		slideSpeed = totalTime;
        
		group1.transform.localPosition = startPosition;
		group2.transform.localPosition = startPosition;
        group3.transform.localPosition = startPosition;

        StartCoroutine (SlideUpGroup1 (totalTime / 2f));

    }

    /// <summary>
    /// The group 1 and group 2 slide-downs end in DestroySelf, which removes the panel together
    /// with its running coroutines.
    /// </summary>
    public void EndPanel(float totalTime)
    {
        slideSpeed = totalTime;

        StartCoroutine(SlideDownGroup1(0f));
        StartCoroutine(SlideDownGroup2(stagerTime));
        StartCoroutine(SlideDownGroup3(stagerTime*2));    }

    IEnumerator SlideDownGroup1(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        ElletecHelper.Tween<TweenPosition>
            (group1.gameObject, group1.transform.localPosition,
                startPosition, 
                slideSpeed / 2f, 
                CustomAnimationCurves.Instance.easeInCurve, 
                new EventDelegate(DestroySelf),
                0f);
    }

    /// <summary>
    /// Fades the parent out; the callback chain then slides group 1 down, fades back in and shows
    /// group 2.
    /// </summary>
    IEnumerator SlideGrp1DownGroup2Up(float waitTime)
    {
        
        yield return new WaitForSeconds(waitTime);
        Debug.Log("SlideGrp1DownGroup2Up");
        ElletecHelper.Tween<TweenAlpha>
            (group1.transform.parent.gameObject,
                1f, 0f, fadeSpeed, CustomAnimationCurves.Instance.easeInCurve,
                new EventDelegate(FadeOutGroup1), 0f, true);
       
    }

    /// <summary>
    /// Runs after the fade-out, so group 1 moves down while invisible.
    /// </summary>
    void FadeOutGroup1()
    {
        ElletecHelper.Tween<TweenPosition>
            (group1.gameObject, group1.transform.localPosition,
                startPosition,
                slideSpeed / 2f,
                CustomAnimationCurves.Instance.easeInCurve,
                new EventDelegate(Fadeoutgroup2),
                0f);
    }

    /// <summary>
    /// Group 2 is shown at once, so its slide-up overlaps the fade-in.
    /// </summary>
    void Fadeoutgroup2()
    {
        ElletecHelper.Tween<TweenAlpha>
            (group1.transform.parent.gameObject,
                0f, 1f, fadeSpeed, CustomAnimationCurves.Instance.easeInCurve,
                null, 0f, true);
        ShowGroup2Pannel(); 
    }

    /// <summary>
    /// Clears the label before typing the localised heading, and puts the glow half its sprite
    /// width left of the text's x. After 3 s the group switches to the tool text.
    /// </summary>
    void ShowGroup2Pannel()
    {

        ElletecHelper.Tween<TweenPosition>
           (group2.gameObject, group2.transform.localPosition,
               Vector2.zero,
               slideSpeed / 2f,
               CustomAnimationCurves.Instance.easeInCurve,
               null,
               0f);
        AppBrickTools.gameObject.SetActive(false);
        AppBrickText.gameObject.SetActive(true);
        AppBrickText.GetComponent <UILabel>().text = string.Empty;
        AppBrick = Localization.Localize(AppBrickLocalizationKey);
        AppBrickText.GetComponent<AutoTypeManager>().WriteText(AppBrick);
        GlowSprite.GetComponent<Glow>().StartGlow();
        GlowSprite.transform.localPosition=new Vector2(AppBrickText.transform.localPosition.x-GlowSprite.GetComponent<UISprite>().width/2,GlowSprite.transform.localPosition.y);

        StartCoroutine(SwitchGroup2PannelToParent(3f));
        
    }

    /// <summary>
    /// Starts the next cycle the same way SlideUpGroup1 does on the first pass, but with a
    /// fadeSpeed fade-in.
    /// </summary>
    void ShowGroup1Pannel()
    {

		ElletecHelper.Tween<TweenAlpha>
		(group1.transform.parent.gameObject,
				0f, 1f, fadeSpeed, CustomAnimationCurves.Instance.easeInCurve,
				null, 0f, true);
        
		ElletecHelper.Tween<TweenPosition>
           (group1.gameObject, group1.transform.localPosition,
				Vector2.zero,
               slideSpeed / 2f,
               CustomAnimationCurves.Instance.easeInCurve,
               null,
               0f);

        StartCoroutine(SlideGrp1DownGroup2Up(timetoWait));
    }

    /// <summary>
    /// The parameter hides the field of the same name, so the 3 s from ShowGroup2Pannel applies
    /// here, not 6 s.
    /// </summary>
    IEnumerator SwitchGroup2PannelToParent(float timetoWait)
    {
        yield return new WaitForSeconds(timetoWait);
        ElletecHelper.Tween<TweenAlpha>
        (group2.transform.parent.gameObject,
                1f, 0f, fadeSpeed, CustomAnimationCurves.Instance.easeInCurve,
                new EventDelegate(FadeGroup2AppText), 0f, true);
        
    }

    /// <summary>
    /// Swaps heading for tools while faded out: hides the text, returns the glow to a fixed spot
    /// and clears the label; the tools appear when the fade-in ends.
    /// </summary>
    void FadeGroup2AppText()
    {
        AppBrickText.gameObject.SetActive(false);
        ElletecHelper.Tween<TweenAlpha>
        (group2.transform.parent.gameObject,
                0f, 1f, fadeSpeed, CustomAnimationCurves.Instance.easeInCurve,
                new EventDelegate(ShowAppbrickTools), 0f, true);
        GlowSprite.transform.localPosition=new Vector2(-348,0);
        AppBrickText.GetComponent<UILabel>().text = string.Empty;
    }

    /// <summary>
    /// Picks the typing component by the parent's exact name, DigitalPanel_EP_1 to
    /// DigitalPanel_EP_5. A name matching none types nothing, but group 3 is still scheduled after
    /// timetoWait.
    /// </summary>
    void ShowAppbrickTools()
    {
        AppBrickTools.gameObject.SetActive(true);
        if (group2.transform.parent.name.Equals("DigitalPanel_EP_1"))
        {
            AutoTypeDigitalPanelEp1 __appBricks1 = AppBrickTools.GetComponent<AutoTypeDigitalPanelEp1>();
            __appBricks1.DisableAppBricks();
            __appBricks1.WriteTextforAppBricks();
        }

        if (group2.transform.parent.name.Equals("DigitalPanel_EP_2"))
        {
            AutoTypeDigitalPanelEp2 __appBricks1 = AppBrickTools.GetComponent<AutoTypeDigitalPanelEp2>();
            __appBricks1.DisableAppBricks();
            __appBricks1.WriteTextforAppBricks();

            AppBrickText.GetComponent<UILabel>().text = string.Empty;
        }

        if (group2.transform.parent.name.Equals("DigitalPanel_EP_3"))
        {
            AutoTypeDigitalPanelEp3 __appBricks1 = AppBrickTools.GetComponent<AutoTypeDigitalPanelEp3>();
            __appBricks1.DisableAppBricks();
            __appBricks1.WriteTextforAppBricks();

            AppBrickText.GetComponent<UILabel>().text = string.Empty;
        }

        if (group2.transform.parent.name.Equals("DigitalPanel_EP_4"))
        {
            AutoTypeDigitalPanelEp4 __appBricks1 = AppBrickTools.GetComponent<AutoTypeDigitalPanelEp4>();
            __appBricks1.DisableAppBricks();
            __appBricks1.WriteTextforAppBricks();

            AppBrickText.GetComponent<UILabel>().text = string.Empty;
        }


        if (group2.transform.parent.name.Equals("DigitalPanel_EP_5"))
        {
            AutoTypeDigitalPanelEp5 __appBricks1 = AppBrickTools.GetComponent<AutoTypeDigitalPanelEp5>();
            __appBricks1.DisableAppBricks();
            __appBricks1.WriteTextforAppBricks();

            AppBrickText.GetComponent<UILabel>().text = string.Empty;
        }

        StartCoroutine(SlideUpGroup3(timetoWait));
    }

    /// <summary>
    /// Fifth panel only: fades out, then moves vehicle 1 away before vehicle 2 appears.
    /// </summary>
    IEnumerator SwitchToVechile2(float timetoWait)
    {
        yield return new WaitForSeconds(timetoWait);
        ElletecHelper.Tween<TweenAlpha>
        (group3.transform.parent.gameObject,
                1f, 0f, fadeSpeed, CustomAnimationCurves.Instance.easeInCurve,
                new EventDelegate(FadeVehicle1), 0f, true);
    }

    void FadeVehicle1()
    {
        ElletecHelper.Tween<TweenPosition>
       (Vehicle1.gameObject, Vehicle1.transform.localPosition,
           startPosition,
           slideSpeed / 2f,
           CustomAnimationCurves.Instance.easeInCurve,
           new EventDelegate(SwicttoVehicle2),
           0f);
    }

    /// <summary>
    /// Clears the first vehicle text before typing the second set; 3 s later group 3 hands back to
    /// group 1.
    /// </summary>
    void SwicttoVehicle2()
    {
        ElletecHelper.Tween<TweenAlpha>
        (group3.transform.parent.gameObject,
				0f, 1f, fadeSpeed, CustomAnimationCurves.Instance.easeInCurve,
				null, 0f, true);
        group3.GetComponent<AutoVehicleTypeDigitalPanel5>().DisableText();
        ElletecHelper.Tween<TweenPosition>
       (Vehicle2.gameObject, Vehicle2.transform.localPosition,
			new Vector2(startPosition.x + 20, startPosition.y + 100),
           slideSpeed / 2f,
           CustomAnimationCurves.Instance.easeInCurve,
           null,
           0f);
        group3.GetComponent<AutoVehicleTypeDigitalPanel5>().WriteTextforVehiclesSet2();
        StartCoroutine(SlideGroup3DownToGroup1Up(3f));
    }

    /// <summary>
    /// Group 3 exit for all panels: fade out, slide down in FadeGroup3, then ShowGroup1Pannel
    /// restarts the cycle.
    /// </summary>
    IEnumerator SlideGroup3DownToGroup1Up(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        ElletecHelper.Tween<TweenAlpha>
        (group3.transform.parent.gameObject,
                1f, 0f, fadeSpeed, CustomAnimationCurves.Instance.easeInCurve,
                new EventDelegate(FadeGroup3), 0f, true);
    }

    void FadeGroup3()
    {
        ElletecHelper.Tween<TweenPosition>
           (group3.gameObject, group3.transform.localPosition,
               startPosition,
               slideSpeed / 2f,
               CustomAnimationCurves.Instance.easeInCurve,
               new EventDelegate(ShowGroup1Pannel),
               0f);
    }
    /// <summary>
    /// First appearance: group 1 slides up while its parent fades in over a fixed 1 s, then the
    /// group 1 to group 2 switch is scheduled after timetoWait.
    /// </summary>
    IEnumerator SlideUpGroup1(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        ElletecHelper.Tween<TweenPosition>
            (group1.gameObject, group1.transform.localPosition,
                Vector2.zero,
                slideSpeed / 2f,
                CustomAnimationCurves.Instance.easeInCurve,
                null,
                0f);
        ElletecHelper.Tween<TweenAlpha>
            (group1.transform.parent.gameObject,
                0f, 1f, 1f, CustomAnimationCurves.Instance.easeInCurve,
                null, 0f, true);

        StartCoroutine(SlideGrp1DownGroup2Up(timetoWait));
    }

    /// <summary>
    /// Like group 1's slide-down, this one ends in DestroySelf.
    /// </summary>
    IEnumerator SlideDownGroup2(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        ElletecHelper.Tween<TweenPosition>
            (group2.gameObject, group2.transform.localPosition,
                startPosition,
                slideSpeed / 2f,
                CustomAnimationCurves.Instance.easeInCurve,
                new EventDelegate(DestroySelf),
                0f);


        Group2ToGroup3Up();

    }

    IEnumerator SlideUpGroup2(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        ElletecHelper.Tween<TweenPosition>
            (group2.gameObject, group2.transform.localPosition,
                Vector2.zero,
                slideSpeed / 2f,
                CustomAnimationCurves.Instance.easeInCurve,
                null,
                0f);
    }

    /// <summary>
    /// No callback here; the group 1 and group 2 slides already destroy the panel.
    /// </summary>
    IEnumerator SlideDownGroup3(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        ElletecHelper.Tween<TweenPosition>
            (group3.gameObject, group3.transform.localPosition,
                startPosition,
                slideSpeed / 2f,
                CustomAnimationCurves.Instance.easeInCurve,
                null,
                0f);
    }

    /// <summary>
    /// Fades group 2's parent out; FadeinGroup3 then slides group 2 down and showGroup3Panel fades
    /// back in and raises group 3.
    /// </summary>
    IEnumerator SlideUpGroup3(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        ElletecHelper.Tween<TweenAlpha>
        (group2.transform.parent.gameObject,
                1f, 0f, fadeSpeed, CustomAnimationCurves.Instance.easeInCurve,
                new EventDelegate(FadeinGroup3), 0f, true);
        
    }

    void FadeinGroup3()
    {
        ElletecHelper.Tween<TweenPosition>
           (group2.gameObject, group2.transform.localPosition,
               startPosition,
               slideSpeed / 2f,
               CustomAnimationCurves.Instance.easeInCurve,
                new EventDelegate(showGroup3Panel),
               0f);
    } 

    void showGroup3Panel()
    {
        ElletecHelper.Tween<TweenAlpha>
        (group2.transform.parent.gameObject,
				0f, 1f, fadeSpeed, CustomAnimationCurves.Instance.easeInCurve,
				null, 0f, true);
        FadeoutGroup3();
    }

    /// <summary>
    /// Panels 1 to 4 hold the vehicle text 6 s before handing back to group 1; panel 5 puts vehicle
    /// 1 at the origin and vehicle 2 at the start and switches vehicles after 3 s. A name matching
    /// none of the five schedules no next step, so the cycle stops.
    /// </summary>
    void FadeoutGroup3()
    {  
        ElletecHelper.Tween<TweenPosition>
            (group3.gameObject, group3.transform.localPosition,
                Vector2.zero,
                slideSpeed / 2f,
                CustomAnimationCurves.Instance.easeInCurve,
                null,
                0f);
        
        if (group3.transform.parent.name.Equals("DigitalPanel_EP_1"))
        {
            group3.GetComponent<AutoVehicleTypeDigitalPanel1>().WriteTextforVehicles();
            StartCoroutine(SlideGroup3DownToGroup1Up(6f));
        }

        if (group3.transform.parent.name.Equals("DigitalPanel_EP_2"))
        {
            group3.GetComponent<AutoVehicleTypeDigitalPanel2>().WriteTextforVehicles();
            StartCoroutine(SlideGroup3DownToGroup1Up(6f));
        }

        if (group3.transform.parent.name.Equals("DigitalPanel_EP_3"))
        {
            group3.GetComponent<AutoVehicleTypeDigitalPanel3>().WriteTextforVehicles();
            StartCoroutine(SlideGroup3DownToGroup1Up(6f));
        }

        if (group3.transform.parent.name.Equals("DigitalPanel_EP_4"))
        {
            group3.GetComponent<AutoVehicleTypeDigitalPanel4>().WriteTextforVehicles();
            StartCoroutine(SlideGroup3DownToGroup1Up(6f));
        }


        if (group3.transform.parent.name.Equals("DigitalPanel_EP_5"))
        {
            group3.GetComponent<AutoVehicleTypeDigitalPanel5>().WriteTextforVehiclesSet1();
            Vehicle1.transform.localPosition=Vector2.zero ;
            Vehicle2.transform.localPosition = new Vector2(-20, -100);
            StartCoroutine(SwitchToVechile2(3f));
        }

    }

    /// <summary>
    /// Finish callback of the group 1 and group 2 slide-downs.
    /// </summary>
    void DestroySelf()
    {
        Destroy(gameObject);
    }


    void Group1ToGroup2Up()
    {
        StartCoroutine(SlideUpGroup2(4f));
    }

    /// <summary>
    /// Starts group 2's slide-down at once and group 2's exit fade after 4 s.
    /// </summary>
    void Group2ToGroup3Up()
    {
        Group2Down();
        StartCoroutine(SlideUpGroup3(4f));
    }

    /// <summary>
    /// Slides group 1 up and at once starts SlideDownGroup1, whose tween ends by destroying the
    /// panel.
    /// </summary>
    void Group1TimeFunUp()
    {
        ElletecHelper.Tween<TweenPosition>
			(group1.gameObject, group1.transform.localPosition,
				Vector2.zero,
			slideSpeed / 2f,
			CustomAnimationCurves.Instance.easeInCurve,
			null,
			0f);
        Group1Down();
    }

    void Group1Down()
    {
        StartCoroutine(SlideDownGroup1(0f));
    }

    void Group2Down()
    {
        StartCoroutine(SlideDownGroup2(0f));
    }
}
