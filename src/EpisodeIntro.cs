/*
 * Plays the episode's opening map sequence. The map panel starts transparent and enlarged, then
 * shrinks back to its recorded scale while the map, gadgets and background fade in, and a title
 * voice clip plays. When the map fade ends, the zone matching the page sequence's comic location
 * plays its own intro. That zone's completion starts the outro, the initial page and the menu.
 * When the outro scale tween ends, the next page is preloaded and this object is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EpisodeIntro : MonoBehaviour {	
    private const float startingScale = 1.2f;
	private const float outroScale = 1.6f;
	private const float introScaleTime = 2.0f;
	private const float introFadeTime = 0.65f;
    private const float outroAnimationTime = 1.0f;
    public string gameTitleAudioPrefix;
	public GameObject background;
	public GameObject map;
	public GameObject gadgets;
	public LocationZone[] locationZones; 
    private LocationZone targetLocation;
	private UIPanel container;	
	private Vector3 defaultScale;

    void Awake(){
		Setup ();
	}

    void Setup () {
		this.transform.localPosition = Vector3.zero;
		container = map.gameObject.GetComponent<UIPanel>();
		container.alpha = 0.0f;
		// Records the panel's authored scale before enlarging it, so the intro scale tween has a
		// size to shrink back to.
		defaultScale = container.transform.localScale;
		container.transform.localScale = new Vector3(startingScale, startingScale, 1.0f);
	}

	// Use this for initialization
	void Start () {
		IntroMap();
	}
	public static void Init () {
     }

	void IntroMap () {
        StartCoroutine("PlayGameTitleClip");
        //Intro Scale
        ElletecHelper.Tween<TweenScale>(container.gameObject, container.transform.localScale, defaultScale, introScaleTime, CustomAnimationCurves.Instance.easeInCurve,null,0);

        // Only the map fade carries a completion callback, so SelectLocation runs after the 0.65 s
        // fade, before the 2 s scale has finished.
        ElletecHelper.Tween<TweenAlpha>(container.gameObject, 0.0f, 1.0f, introFadeTime, null,new EventDelegate(this, "SelectLocation"),0,true);

        ElletecHelper.Tween<TweenAlpha>(gadgets.gameObject, 0.0f, 1.0f, introFadeTime,null,null,0,true);

        ElletecHelper.Tween<TweenAlpha>(background.gameObject, 0.0f, 1.0f, introFadeTime,null,null,0,true);
    }

    /// <summary>
    /// Moving the panel to the negated position of the zone's scale target brings that point toward
    /// the panel's origin while the scale grows to 1.6 and everything fades out.
    /// </summary>
    void OutroMap ( LocationZone locationZone) {

        //Outro Scale

        // standard show/hide
         ElletecHelper.Tween<TweenScale>(container.gameObject, container.transform.localScale, new Vector3(outroScale,outroScale,1),outroAnimationTime,null,new EventDelegate(this,"OnOutroMapComplete"),0);

        // cinematic zoom into location target
         ElletecHelper.Tween<TweenPosition>(container.gameObject, container.transform.localPosition, locationZone.locationZone.scaleTarget.transform.localPosition * -1, outroAnimationTime,null,null,0);

        ElletecHelper.Tween<TweenAlpha>(container.gameObject, 1.0f, 0.0f, outroAnimationTime,null,null,0,true);

        ElletecHelper.Tween<TweenAlpha>(gadgets.gameObject, 1.0f, 0.0f, outroAnimationTime,null,null,0,true);

        ElletecHelper.Tween<TweenAlpha>(background.gameObject, 1.0f, 0.0f, outroAnimationTime,null,null,0,true);
    }

    void OnOutroMapComplete () {
        PageSequenceController.PreloadNextPage();
        Destroy(this.gameObject);
    }

	void SelectLocation () {
		
		LocationZone targetLocation = MatchMapLocation(PageSequenceController.Instance.pageSequence.comicLocation);
		
		targetLocation.locationZone.IntroLocation( new EventDelegate(this, "OnLocationZoneAnimationComplete"));
        // Kept in the field so the completion callback, which takes no arguments, can hand the
        // zone to OutroMap.
        this.targetLocation = targetLocation;
	}
	
	void OnLocationZoneAnimationComplete () {
        OutroMap(this.targetLocation);
        PageSequenceController.StartInitialPage();
        PageSelectGUIManager.instance.ShowMenu(null);
	}

    /// <summary>
    /// Checks every zone without stopping, so if several share the location the last one wins;
    /// returns null when none matches.
    /// </summary>
    LocationZone MatchMapLocation(Location locationID) {
        LocationZone targetLocation = null;
        for (int i = 0; i < locationZones.Length; i++) {
            if(locationZones[i].locationZone.location == locationID) {
                targetLocation = locationZones[i];
            }
        }
        return targetLocation;
    }

    IEnumerator PlayGameTitleClip () {
        // The clip starts half a second after the intro begins; its key is the prefix joined with
        // the current episode ID.
        yield return new WaitForSeconds(0.50f);
        ElletecAudioController.CreateSound("gameTitleVO",Enums.SoundLayers.VO.ToString(),this.gameTitleAudioPrefix + PageSequenceController.Instance.pageSequence.comicEpisodeID, null);
    }
}
