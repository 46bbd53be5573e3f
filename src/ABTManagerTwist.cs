/*
 * Runs a three-stage touch-twist sequence on the current comic page: twist to distort the page
 * background away, untwist a tapped character, then twist the background back. UpdateTwistPhase
 * acts as a state machine. Each phase subscribes its own handlers to ABTToolTwist.OnTwistUpdate
 * and to the tool's tracking lost and regained events, and a later phase unsubscribes them. Twist
 * handlers turn the tool's rotation angle into distortion values on TwistBehaviour components: one
 * on the background texture, one on an effect texture behind it, and one on the character. When
 * tracking drops mid-twist, coroutines either finish the twist or spring it back, depending on how
 * far it got. Awake positions the close button before Init, Init builds the page effect before the
 * first phase uses it, and OnDestroy unhooks everything.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ABTManagerTwist : ABTManager
{
    /// <summary>
    /// Raised about two seconds after REVEAL_BACKGROUND_COMPLETE runs. OutroAM's one-second fade
    /// calls OnOutroComplete, which starts StartPanelGroup, and that waits one more second. Being
    /// static, its subscribers are held by the type, not by any instance.
    /// </summary>
    public static event Action OnAntimatterSequenceComplete;

    // key constants
    private const string revealBGKey = "ab_antimatter_narrator1";
    /// <summary>
    /// Used as the sound id when ShowRevealInstruction plays its clip.
    /// </summary>
    private const string twisttorevealKey = "ab_antimatter_twisttoreveal";
    /// <summary>
    /// Used as the sound id for the go-back clip, both in REVERT_BACKGROUND and in
    /// ShowTwistBackInstruction.
    /// </summary>
    private const string twisttogobackKey = "ab_antimatter_twisttogoback";


    /// <summary>
    /// Resources path of the prefab placed behind the background texture. AddPageEffectBackground
    /// fetches its TwistBehaviour with GetComponent rather than adding one, so the prefab must
    /// already carry that component.
    /// </summary>
    public const string twistEffectAsset = "General/Prefabs/PowerBricks/Twist/Twist Effect Background";

    /// <summary>
    /// Awake parks this button off to the right and hides it; ShowCloseButton slides it back in.
    /// </summary>
    public GameObject closeButton;
    /// <summary>
    /// Its alpha is tweened up by IntroAM and ShowAM and down by HideAM and OutroAM.
    /// </summary>
    public UIPanel antimatterSprite;
    /// <summary>
    /// Template that AddBackgroundTwistBeacon and AddRevertTwistBeacon clone; the clones are what
    /// get animated.
    /// </summary>
    public AntimatterBeacon beacon;
    public AntimatterBubble instructionBubble;
    /// <summary>
    /// Phases call ResetTwist on it whenever a new twist starts, and call TwistComplete once at
    /// REVEAL_MINI_TWiST.
    /// </summary>
    public ABTToolTwist twistTool;

    /// <summary>
    /// Put on the background texture by AddPageEffectBackground; REVERT_BACKGROUND_COMPLETE and
    /// RemovePageEffects switch it back to "Unlit/Transparent Colored".
    /// </summary>
    public Shader TwistShader;

    /// <summary>
    /// Copied into a new Material per tapped character, so the shared asset is never changed.
    /// </summary>
    public Material TwistMaterial;

    /// <summary>
    /// Copied into a new Material for the effect texture, so the shared asset is never changed.
    /// </summary>
    public Material TwistRampMaterial;

    /// <summary>
    /// Executed in REVERT_BACKGROUND_COMPLETE without a null check, so it must be assigned before
    /// the revert finishes.
    /// </summary>
    [HideInInspector]
    public EventDelegate completeCallback;

    private int twistCount = 0;
    /// <summary>
    /// Resting position recorded before SetupCloseButton moves the button away; ShowCloseButton
    /// tweens back to it.
    /// </summary>
    private Vector3 closeButtonCachePosition;

    /// <summary>
    /// Added to the page's background texture; the background and revert handlers drive it between
    /// 0 and ±twistTarget.
    /// </summary>
    private TwistBehaviour twistComponentForeground;
    /// <summary>
    /// Lives on the effect prefab instance; its value runs from twistBGStartFactor toward 0 while
    /// the reveal twist grows.
    /// </summary>
    private TwistBehaviour twistComponentBackground;
    /// <summary>
    /// Added to the tapped character's widget in OnTwistObjectRegistered.
    /// </summary>
    private TwistBehaviour twistComponentCharacter;

    /// <summary>
    /// UIPanel added to the page's background object so the twisted textures draw under their own
    /// panel; ReAddParentPanel destroys it again.
    /// </summary>
    private UIPanel pageContainer;
    private UITexture pageEffectBackground;

    /// <summary>
    /// Set when a character is registered and cleared when character tracking is lost, so later
    /// HideBeacon calls skip it.
    /// </summary>
    private TwistObject miniTwistObject;
    /// <summary>
    /// Shared by the reveal and revert beacons. The remove methods only stop its animation and
    /// never null it, so later != null checks keep passing once a beacon exists.
    /// </summary>
    private AntimatterBeacon backgroundBeacon;

    // this is how many degrees the distortion Pops to complete the twist
    // lower number means that player will need to twist more to complete action
    private float twistTarget = 7f;

    // % point where quickly todel the twist over to full complete
    private float autoCompletePercent = 0.75f;

    // this is how many degrees the distortion Pops come off
    private float twistCompleteSpeed = 10f;

    // how many degrees to complete segment
    private float twistSegment = 6f;

    /// <summary>
    /// Starts true. FirstTimeInputLost can clear it before REVEAL_BACKGROUND; it then picks between
    /// the full splash intro (ToolRegistered) and a plain fade-in (ShowAM) on tracking regain.
    /// </summary>
    private bool isRegistered = true;

    /// <summary>
    /// Distortion on the effect texture before any twist. Handlers blend from this value (or its
    /// negation for counter-clockwise) to 0 as the foreground reaches twistTarget.
    /// </summary>
    private float twistBGStartFactor = -0.5f;

    /// <summary>
    /// SetupCloseButton must run here, before Init calls ShowCloseButton, because it records the
    /// resting position that ShowCloseButton tweens back to.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        DisableAM();
        instructionBubble.gameObject.SetActive(false);
        SetupCloseButton();
    }

    private void SetupCloseButton()
    {
        closeButtonCachePosition = closeButton.transform.localPosition;
        // The offset is the width of the button's target widget.
        float closeButtonWidth = closeButton.GetComponent<UIImageButton>().target.width;
        // Shifts right by one button width; for example, resting x 400 with width 80 parks it at x
        // 480.
        closeButton.transform.localPosition = new Vector3(closeButtonCachePosition.x + closeButtonWidth, closeButtonCachePosition.y, closeButtonCachePosition.z);
        closeButton.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        // Tool and page events are static, so without this unhooking a destroyed manager would
        // still have its handlers invoked.
        Cleanup();
    }

    public override void Init()
    {
        ShowCloseButton();
        AddListeners();
        // Must come before the first phase, whose twist handlers write to twistComponentForeground
        // and twistComponentBackground.
        AddPageEffectBackground();
        UpdateTwistPhase(TwistPhase.REVEAL_BACKGROUND);
    }

    public void TrackFirstTimeInput()
    {
        // These stay hooked only until REVEAL_BACKGROUND removes them. Until then a tracking loss
        // clears isRegistered, so that phase skips the splash intro and leaves it for
        // HandleTrackingRegained.
        ABTToolBase.OnTrackingLost += FirstTimeInputLost;
        ABTToolBase.OnTrackingRegained += FirstTimeInputFound;
    }

    private void FirstTimeInputLost()
    {
        isRegistered = false;
    }

    private void FirstTimeInputFound()
    {
        isRegistered = true;
    }

    private void UpdateTwistPhase(TwistPhase tPhase)
    {
        // Fetched once per call and dereferenced without a null check by several cases.
        ComicPage cPage = PageSequenceController.GetCurrentPage();
        Debug.Log("TWIST PHASE: " + tPhase);
        switch (tPhase)
        {
            case TwistPhase.REVEAL_BACKGROUND:
                {
                    // Zeroes the tool's accumulated angle, so the mapping in TwistBackground
                    // starts from an untwisted page.
                    twistTool.ResetTwist();
                    // The first-time handlers are dropped here; from now on HandleTrackingRegained
                    // decides between the intro and a plain fade-in.
                    ABTToolBase.OnTrackingLost -= FirstTimeInputLost;
                    ABTToolBase.OnTrackingRegained -= FirstTimeInputFound;
                    ABTToolTwist.OnTwistUpdate += TwistIn;
                    ABTToolBase.OnTrackingLost += HandleTrackingLost;
                    ABTToolBase.OnTrackingRegained += HandleTrackingRegained;
                    ShowInstruction(revealBGKey);
                    // If tracking is already known, the splash intro plays now; otherwise it waits
                    // for HandleTrackingRegained.
                    if (isRegistered)
                        ToolRegistered();
                    AddBackgroundTwistBeacon();
                    break;
                }
            // Entered from TwistBackground when the live twist reaches twistTarget, or from
            // AutoCompleteTwist.
            case TwistPhase.REVEAL_BACKGROUND_COMPLETE:
                {
                    if (backgroundBeacon != null)
                    {
                        RemoveBackgroundTwistBeacon();
                    }
                    ABTToolTwist.OnTwistUpdate -= TwistIn;
                    ABTToolBase.OnTrackingLost -= HandleTrackingLost;
                    ABTToolBase.OnTrackingRegained -= HandleTrackingRegained;
                    // Listening starts here so a tapped character becomes the next twist target.
                    // REVEAL_CHARACTER removes the listener, so only the first registration
                    // carrying a widget starts the character phase.
                    TwistObject.RegisterTwistObject += OnTwistObjectRegistered;
                    GameDataManager.Instance.UnlockAntiMatterBadge(PersistentData.currentComicEpisodeID);
                    errorActive = false;
                    // Starts the one-second fade whose completion eventually raises
                    // OnAntimatterSequenceComplete.
                    OutroAM();
                    HideInstruction();
                    // Stays hidden until REVERT_BACKGROUND reactivates it.
                    cPage.backgroundTexture.gameObject.SetActive(false);
                    // Once this is raised, the sequence jumps to REVEAL_CHARACTER_COMPLETE and
                    // then straight into the revert.
                    ComicPanel.OnAntimatterMiniTwistComplete += HandleOnAntimatterMiniTwistComplete;
                    break;
                }
            // Entered from OnTwistObjectRegistered once a character widget has its TwistBehaviour.
            case TwistPhase.REVEAL_CHARACTER:
                {
                    // The splash fades in only if a finger is already on the screen.
                    if (Input.touches.Length > 0)
                    {
                        ShowAM();
                    }
                    TwistObject.RegisterTwistObject -= OnTwistObjectRegistered;
                    ABTToolTwist.OnTwistUpdate += TwistCharacter;
                    ABTToolBase.OnTrackingLost += HandleCharacterTrackingLost;
                    ABTToolBase.OnTrackingRegained += HandleCharacterTrackingRegained;
                    twistTool.ResetTwist();
                    errorActive = true;
                    break;
                }
            // Entered from TwistCharacter or AutoCompleteCharacterTwist. It does not advance the
            // sequence itself; that waits for ComicPanel.OnAntimatterMiniTwistComplete.
            case TwistPhase.REVEAL_MINI_TWiST:
                {
                    if (miniTwistObject != null)
                    {
                        miniTwistObject.HideBeacon();
                    }
                    ABTToolTwist.OnTwistUpdate -= TwistCharacter;
                    ABTToolBase.OnTrackingLost -= HandleCharacterTrackingLost;
                    ABTToolBase.OnTrackingRegained -= HandleCharacterTrackingRegained;
                    HideAM();
                    twistTool.TwistComplete();
                    twistTool.ResetTwist();
                    errorActive = false;
                    break;
                }
            case TwistPhase.REVEAL_CHARACTER_COMPLETE:
                {
                    ComicPanel.OnAntimatterMiniTwistComplete -= HandleOnAntimatterMiniTwistComplete;
                    // Chains straight into the revert within the same call.
                    UpdateTwistPhase(TwistPhase.REVERT_BACKGROUND);
                    break;
                }
            case TwistPhase.REVERT_BACKGROUND:
                {
                    errorActive = true;
                    twistTool.ResetTwist();
                    if (Input.touches.Length > 0)
                    {
                        ShowAM();
                    }
                    ElletecAudioController.CreateSound(twisttogobackKey, "SFX", "General/Audio/Tools/ab_antimatter_twisttogoback");
                    ABTToolTwist.OnTwistUpdate += TwistRevertBackground;
                    ABTToolBase.OnTrackingLost += HandleRevertBackgroundTrackingLost;
                    ABTToolBase.OnTrackingRegained += HandleRevertBackgroundTrackingRegained;
                    twistCount++;
                    // Brings back the texture hidden at REVEAL_BACKGROUND_COMPLETE; it still
                    // carries TwistShader and twistComponentForeground.
                    cPage.backgroundTexture.gameObject.SetActive(true);
                    // Overwrites backgroundBeacon with a new clone.
                    AddRevertTwistBeacon();
                    break;
                }
            case TwistPhase.REVERT_BACKGROUND_COMPLETE:
                {
                    ABTToolTwist.OnTwistUpdate -= TwistRevertBackground;
                    ABTToolBase.OnTrackingLost -= HandleRevertBackgroundTrackingLost;
                    ABTToolBase.OnTrackingRegained -= HandleRevertBackgroundTrackingRegained;
                    cPage.CompleteHiddenGroup();
                    // Runs before the effect is torn down, so the callback sees the page with its
                    // twist components still attached.
                    completeCallback.Execute();
                    // Destroys the whole effect prefab instance. RemovePageEffects later finds
                    // this reference equal to null through Unity's overloaded ==, so it doesn't
                    // destroy it twice.
                    Destroy(twistComponentBackground.gameObject);
                    cPage.backgroundTexture.material.shader = Shader.Find("Unlit/Transparent Colored");
                    // Drops the panel added in AddPageEffectBackground.
                    ReAddParentPanel();
                    errorActive = false;
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    private void ToolRegistered()
    {
        // do not auto reveal the splash
        IntroAM(null);
        // Set in case this was reached from HandleTrackingRegained while the flag was false.
        isRegistered = true;
    }

    private void HandleTrackingLost()
    {
        // The threshold is 7 × 0.75 = 5.25, which is 45 degrees of tool rotation. A foreground at
        // 6 auto-completes; one at 4 springs back to 0.
        if (Mathf.Abs(twistComponentForeground.TwistFactor) > (twistTarget * autoCompletePercent))
        {
            // Cleared before the coroutine so the auto-completion doesn't count as an error state.
            errorActive = false;
            StartCoroutine("AutoCompleteTwist");
        }
        else
        {
            StartCoroutine("IncompleteTwist");
        }
        HideAM();
    }

    private void HandleTrackingRegained()
    {
        // The first regain after a tracking loss that happened before REVEAL_BACKGROUND plays the
        // full intro with music; later regains only fade the splash back in.
        if (!isRegistered)
        {
            ToolRegistered();
        }
        else
        {
            ShowAM();
        }
        // The reveal beacon is stopped as soon as the tool is seen again.
        if (backgroundBeacon != null)
        {
            RemoveBackgroundTwistBeacon();
        }
    }

    // adds a canvas above the background to fix with some shader wizard
    private void AddPageEffectBackground()
    {
        ComicPage cPage = PageSequenceController.GetCurrentPage();
        // Depth 2 orders this new panel relative to other panels.
        pageContainer = cPage.background.gameObject.AddComponent<UIPanel>();
        pageContainer.depth = 2;

        // The texture is switched off, given the new shader, told its parent changed and marked
        // dirty, then switched back on, so it redraws under the new panel with TwistShader.
        cPage.backgroundTexture.gameObject.SetActive(false);
        cPage.backgroundTexture.material.shader = TwistShader;
        cPage.backgroundTexture.ParentHasChanged();
        cPage.backgroundTexture.MarkAsChanged ();
        cPage.backgroundTexture.gameObject.SetActive(true);

        // Created as a sibling of the background texture, under the same parent.
        pageEffectBackground = ElletecHelper.InstantiatePrefabFromResources<UITexture>(twistEffectAsset, cPage.backgroundTexture.transform.parent.gameObject);

        twistComponentForeground = cPage.backgroundTexture.gameObject.AddComponent<TwistBehaviour>();
        // Taken from the prefab, not added, so the prefab must already carry a TwistBehaviour.
        twistComponentBackground = pageEffectBackground.gameObject.GetComponent<TwistBehaviour>();

        twistComponentBackground.TwistFactor = twistBGStartFactor;

        // One depth lower, so it draws behind the background texture.
        pageEffectBackground.depth = cPage.backgroundTexture.depth - 1;
        pageEffectBackground.material = new Material(TwistRampMaterial);
        // Shows the same image as the background texture.
        pageEffectBackground.mainTexture = cPage.backgroundTexture.mainTexture;
    }

    private void TwistBackground(float twistFactor, Vector2 twistCenter)
    {
        // Skips the frame when the current page has no background texture.
        if (PageSequenceController.GetCurrentPage().backgroundTexture == null)
        {
            return;
        }

        // The tool angle in degrees is scaled so that 360 / 6 = 60 degrees reaches twistTarget.
        // For example, 30 degrees gives 30 / 60 × 7 = 3.5, and 60 degrees gives 7, which completes
        // the reveal.
        float twistFactorInRange = (twistFactor / (360f / twistSegment)) * twistTarget;
        twistComponentForeground.TwistFactor = twistFactorInRange;
        // this is because the the coordinates are offset because of the UIRoot listening on the parent transform
        // map the touch to a 0 to 1 value for center
        Vector2 twistCenterNormalized = new Vector2((twistCenter.x / PersistentData.fixedScreenWidth) + .5f, (twistCenter.y / Screen.height) + .5f);
        twistComponentForeground.TwistCenter = twistCenterNormalized;



        // power math seems backwards because twitting should be moving towards the canvas, not away from it.
        float bgTwist = twistBGStartFactor - ((twistFactorInRange / twistTarget) * twistBGStartFactor);
        if (twistFactor < 0)
        {
            // Mirrors the clockwise formula. At -30 degrees, in-range value -3.5: -(-0.5 + 0.25) =
            // +0.25, so the effect still approaches 0 from the opposite side.
            bgTwist = -(twistBGStartFactor + ((twistFactorInRange / twistTarget) * twistBGStartFactor));
        }
        twistComponentBackground.TwistFactor = (bgTwist);
        twistComponentBackground.TwistCenter = (twistCenterNormalized);

        // Completion pins the foreground at full twist and the effect at 0, then advances the
        // phase.
        if (Mathf.Abs(twistFactorInRange) >= twistTarget)
        {
            twistComponentForeground.TwistFactor = twistTarget;
            twistComponentBackground.TwistFactor = 0;
            UpdateTwistPhase(TwistPhase.REVEAL_BACKGROUND_COMPLETE);
        }
    }

    private void ResetTwist()
    {
        // Puts the foreground at 0 and the effect back at twistBGStartFactor. The centre argument
        // still goes through the screen normalisation.
        TwistBackground(0f, new Vector2(0.5f, 0.5f));
        ComicPage cPage = PageSequenceController.GetCurrentPage();
        // Reactivates the texture in case REVEAL_BACKGROUND_COMPLETE had hidden it.
        cPage.backgroundTexture.gameObject.SetActive(true);
    }
    private void ReAddParentPanel()
    {
        ComicPage cPage = PageSequenceController.GetCurrentPage();
        if (pageContainer != null)
        {
            Destroy(pageContainer);
        }
        // Makes the widget look up its panel again now that the added panel is gone.
        cPage.backgroundTexture.ParentHasChanged();
    }

    private void TwistIn(float twistFactor, Vector2 twistCenter)
    {
        // Twist input is proof the tool is tracked.
        isRegistered = true;
        TwistBackground(twistFactor, twistCenter);
    }

    /*** CLOCKWISE TWIST CODE****/
    IEnumerator IncompleteTwist()
    {
        float twistFactor = twistComponentForeground.TwistFactor;
        // The step is one tenth of the starting value, so the twist returns to 0 in about ten
        // frames; for example, from 4 it drops by 0.4 per frame.
        float twistSpeed = Mathf.Abs(twistFactor) / twistCompleteSpeed;
        bool clockwise = true;
        if (twistFactor < 0)
        {
            clockwise = false;
        }
        bool resetComplete = false;
        do
        {
            if (clockwise)
            {
                twistFactor -= twistSpeed;
                if (twistFactor <= 0)
                {
                    twistFactor = 0;
                    resetComplete = true;
                }
            }
            else
            {
                twistFactor += twistSpeed;
                if (twistFactor >= 0)
                {
                    twistFactor = 0;
                    resetComplete = true;
                }
            }

            twistComponentForeground.TwistFactor = twistFactor;
            // Same blend as TwistBackground, applied to the value being unwound.
            float pageEffectTwistFactor = twistBGStartFactor - ((twistFactor / twistTarget) * twistBGStartFactor);
            if (twistFactor < 0)
            {
                pageEffectTwistFactor = -(twistBGStartFactor + ((twistFactor / twistTarget) * twistBGStartFactor));
            }
            twistComponentBackground.TwistFactor = (pageEffectTwistFactor);

            // One step per frame until 0 is reached.
            yield return new WaitForEndOfFrame();
        }
        while (!resetComplete);
    }

    IEnumerator AutoCompleteTwist()
    {
        float twistFactor = twistComponentForeground.TwistFactor;
        // The step is one tenth of the starting value. For example, from 6 the step is 0.6: 6.6,
        // then 7.2, which is clamped to 7, finishing in two frames.
        float twistSpeed = Mathf.Abs(twistFactor) / twistCompleteSpeed;
        bool clockwise = true;
        if (twistFactor < 0)
        {
            clockwise = false;
        }
        bool complete = false;
        do
        {
            if (clockwise)
            {
                twistFactor += twistSpeed;
                if (twistFactor >= twistTarget)
                {
                    twistFactor = twistTarget;
                    complete = true;
                }
            }
            else
            {
                twistFactor -= twistSpeed;
                // In the counter-clockwise branch the factor grows more negative until it reaches
                // -twistTarget, mirroring the clockwise branch.
                if (twistFactor <= -twistTarget)
                {
                    twistFactor = -twistTarget;
                    complete = true;
                }
            }

            twistComponentForeground.TwistFactor = twistFactor;
            float pageEffectTwistFactor = twistBGStartFactor - ((twistFactor / twistTarget) * twistBGStartFactor);
            if (twistFactor < 0)
            {
                pageEffectTwistFactor = -(twistBGStartFactor + ((twistFactor / twistTarget) * twistBGStartFactor));
            }
            twistComponentBackground.TwistFactor = (pageEffectTwistFactor);

            yield return new WaitForEndOfFrame();
        }
        while (!complete);
        // Reaching full twist here drives the same phase change as a live completion in
        // TwistBackground.
        UpdateTwistPhase(TwistPhase.REVEAL_BACKGROUND_COMPLETE);
        HideErrorHeadder();
    }

    /*** CODE TO TWIST THE CHARACTER OUT  ***/
    private void OnTwistObjectRegistered(TwistObject twistObj, UIWidget obj)
    {
        // if we didn't get an object, that means we didn't tap itee
        if (obj == null)
        {
            // The handler stays subscribed, so a later tap can still register a character.
            return;
        }
        twistComponentCharacter = obj.gameObject.AddComponent<TwistBehaviour>();
        // Starts fully twisted at -7; TwistCharacter unwinds it toward 0.
        twistComponentCharacter.TwistFactor = -(twistTarget);
        twistComponentCharacter.TwistCenter = new Vector2(0.5f, 0.5f);

        // The widget must carry a UITexture. Its texture is moved onto a fresh copy of
        // TwistMaterial and the widget is marked dirty to redraw.
        UITexture charTexture = obj.GetComponent<UITexture>();
        Texture tex = charTexture.mainTexture;
        charTexture.material = new Material(TwistMaterial);
        charTexture.material.mainTexture = tex;
        charTexture.MarkAsChanged();

        twistObj.gameObject.SetActive(true);
        twistObj.ShowBeacon();
        // Kept so its beacon can be hidden when the twist succeeds or tracking is regained.
        miniTwistObject = twistObj;
        UpdateTwistPhase(TwistPhase.REVEAL_CHARACTER);
    }

    /// <summary>
    /// Uses the same 60-degree mapping as TwistBackground, but counts down. At 0 degrees it stores
    /// -7, matching the start; at +30 degrees it stores -3.5; at -30 degrees it stores +3.5; at 60
    /// degrees or more it completes.
    /// </summary>
    private void TwistCharacter(float twistFactor, Vector2 twistCenter)
    {
        float twistFactorInRange = (twistFactor / (360f / twistSegment)) * twistTarget;
        float twistFactorCharacter = twistTarget - Mathf.Abs(twistFactorInRange);
        if (twistFactor < 0)
        {
            twistFactorCharacter = -twistTarget + Mathf.Abs(twistFactorInRange);
        }
        Vector2 twistCenterNormalized = new Vector2((twistCenter.x / PersistentData.fixedScreenWidth) + .5f, (twistCenter.y / Screen.height) + .5f);
        twistComponentCharacter.TwistFactor = -twistFactorCharacter;
        twistComponentCharacter.TwistCenter = twistCenterNormalized;

        // Completion clears the character's distortion and advances the phase.
        if (Mathf.Abs(twistFactorInRange) >= twistTarget)
        {
            twistComponentCharacter.TwistFactor = 0;
            UpdateTwistPhase(TwistPhase.REVEAL_MINI_TWiST);
        }
    }

    private void HandleCharacterTrackingLost()
    {
        // The check is inverted compared with the background: it auto-completes when |factor| < 7
        // - 5.25 = 1.75, that is, when the character is nearly untwisted.
        if ((twistTarget - Mathf.Abs(twistComponentCharacter.TwistFactor)) > (twistTarget * autoCompletePercent))
        {
            StartCoroutine("AutoCompleteCharacterTwist");
        }
        else
        {
            StartCoroutine("IncompleteCharacterTwist");
        }
        // StartCoroutine runs the coroutine up to its first yield before returning, so it has
        // already read the factor; its later steps overwrite this value.
        twistComponentCharacter.TwistFactor = -twistTarget;
        HideAM();
        twistCount++;
        // Clearing this makes HandleCharacterTrackingRegained skip HideBeacon.
        miniTwistObject = null;
    }

    private void HandleCharacterTrackingRegained()
    {
        ShowAM();
        // Hides the beacon of the character still being twisted.
        if (miniTwistObject != null)
        {
            miniTwistObject.HideBeacon();
        }
    }

    IEnumerator IncompleteCharacterTwist()
    {
        float twistFactor = twistComponentCharacter.TwistFactor;
        // Winds the character back out to ±7. For example, from -3 the step is (7 - 3) / 10 = 0.4,
        // reaching -7 in about ten frames.
        float twistSpeed = (twistTarget - Mathf.Abs(twistFactor)) / twistCompleteSpeed;
        bool clockwise = true;
        if (twistFactor < 0)
        {
            clockwise = false;
        }
        bool resetComplete = false;
        do
        {
            if (clockwise)
            {
                twistFactor += twistSpeed;
                if (twistFactor >= twistTarget)
                {
                    twistFactor = twistTarget;
                    resetComplete = true;
                }
            }
            else
            {
                twistFactor -= twistSpeed;
                if (twistFactor <= -twistTarget)
                {
                    twistFactor = -twistTarget;
                    resetComplete = true;
                }
            }
            twistComponentCharacter.TwistFactor = twistFactor;
            yield return new WaitForEndOfFrame();
        }
        while (!resetComplete);
    }

    IEnumerator AutoCompleteCharacterTwist()
    {
        float twistFactor = twistComponentCharacter.TwistFactor;
        // Unwinds the character toward 0 in about ten frames, then advances the phase as a live
        // completion would.
        float twistSpeed = Mathf.Abs(twistFactor) / twistCompleteSpeed;
        bool clockwise = true;
        if (twistFactor < 0)
        {
            clockwise = false;
        }
        bool complete = false;
        do
        {
            if (clockwise)
            {
                twistFactor -= twistSpeed;
                if (twistFactor <= 0)
                {
                    twistFactor = 0;
                    complete = true;
                }
            }
            else
            {
                twistFactor += twistSpeed;
                if (twistFactor >= 0)
                {
                    twistFactor = 0;
                    complete = true;
                }
            }

            twistComponentCharacter.TwistFactor = twistFactor;
            yield return new WaitForEndOfFrame();
        }
        while (!complete);
        UpdateTwistPhase(TwistPhase.REVEAL_MINI_TWiST);
        HideErrorHeadder();
    }

    private void HandleOnAntimatterMiniTwistComplete()
    {
        // Raised by ComicPanel after the mini twist; the subscription lasts from
        // REVEAL_BACKGROUND_COMPLETE to REVEAL_CHARACTER_COMPLETE.
        UpdateTwistPhase(TwistPhase.REVEAL_CHARACTER_COMPLETE);
    }

    /*** CLOCKWISE TWIST CODE FOR BACKGROUND REVERT TWIST CODE****/
    private void TwistRevertBackground(float twistFactor, Vector2 twistCenter)
    {
        // Skips the frame when the current page has no background texture.
        if (PageSequenceController.GetCurrentPage().backgroundTexture == null)
        {
            return;
        }

        // Mirrors TwistCharacter for the foreground: 0 degrees stores -7, +30 degrees stores -3.5,
        // and 60 degrees or more completes.
        float twistFactorInRange = (twistFactor / (360f / twistSegment)) * twistTarget;
        float bgTwistFactor = twistTarget - Mathf.Abs(twistFactorInRange);
        if (twistFactor < 0)
        {
            bgTwistFactor = -twistTarget + Mathf.Abs(twistFactorInRange);
        }
        twistComponentForeground.TwistFactor = -bgTwistFactor;
        // this is because the the coordinates are offset because of the UIRoot listening on the parent transform
        // map the touch to a 0 to 1 value for center
        Vector2 twistCenterNormalized = new Vector2((twistCenter.x / PersistentData.fixedScreenWidth) + .5f, (twistCenter.y / Screen.height) + .5f);
        twistComponentForeground.TwistCenter = twistCenterNormalized;

        // power math seems backwards because twitting should be moving towards the canvas, not away from it.
        float pageTwistFactor = (twistFactorInRange / twistTarget) * twistBGStartFactor;
        twistComponentBackground.TwistFactor = -pageTwistFactor;
        twistComponentBackground.TwistCenter = twistCenterNormalized;

        if (Mathf.Abs(twistFactorInRange) >= twistTarget)
        {
            // On completion the foreground is pinned at +twistTarget, not 0.
            twistComponentForeground.TwistFactor = twistTarget;
            UpdateTwistPhase(TwistPhase.REVERT_BACKGROUND_COMPLETE);
        }
    }

    private void HandleRevertBackgroundTrackingLost()
    {
        // Auto-completes when |foreground| < 1.75, the same inverted test as the character phase.
        if ((twistTarget - Mathf.Abs(twistComponentForeground.TwistFactor)) > (twistTarget * autoCompletePercent))
        {
            StartCoroutine("AutoCompleteRevertBackgroundTwist");
        }
        else
        {
            StartCoroutine("IncompleteRevertBackgroundTwist");
        }

        // As in HandleCharacterTrackingLost, the coroutine has already read the factor before this
        // assignment, and its steps overwrite it.
        twistComponentForeground.TwistFactor = twistTarget;
        HideAM();
        twistCount++;
    }

    private void HandleRevertBackgroundTrackingRegained()
    {
        ShowAM();
        twistCount++;
        // Passes whenever any beacon was ever created, since the reference is never cleared.
        if (backgroundBeacon != null)
        {
            RemoveRevertTwistBeacon();
        }
    }

    IEnumerator IncompleteRevertBackgroundTwist()
    {
        float twistFactor = twistComponentForeground.TwistFactor;
        // Winds the foreground back out to ±7 in about ten frames, moving the effect texture with
        // the same blend as the reveal.
        float twistSpeed = (twistTarget - Mathf.Abs(twistFactor)) / twistCompleteSpeed;
        bool clockwise = true;
        if (twistFactor < 0)
        {
            clockwise = false;
        }
        bool resetComplete = false;
        do
        {
            if (clockwise)
            {
                twistFactor += twistSpeed;
                if (twistFactor >= twistTarget)
                {
                    twistFactor = twistTarget;
                    resetComplete = true;
                }
            }
            else
            {
                twistFactor -= twistSpeed;
                if (twistFactor <= -twistTarget)
                {
                    twistFactor = -twistTarget;
                    resetComplete = true;
                }
            }
            twistComponentForeground.TwistFactor = twistFactor;
            float pageEffectTwistFactor = twistBGStartFactor - ((twistFactor / twistTarget) * twistBGStartFactor);
            if (twistFactor < 0)
            {
                pageEffectTwistFactor = -(twistBGStartFactor + ((twistFactor / twistTarget) * twistBGStartFactor));
            }
            twistComponentBackground.TwistFactor = (pageEffectTwistFactor);
            yield return new WaitForEndOfFrame();
        }
        while (!resetComplete);
    }

    IEnumerator AutoCompleteRevertBackgroundTwist()
    {
        float twistFactor = twistComponentForeground.TwistFactor;
        // Moves the foreground toward 0 in about ten frames, then advances to
        // REVERT_BACKGROUND_COMPLETE as a live completion would.
        float twistSpeed = Mathf.Abs(twistFactor) / twistCompleteSpeed;
        bool clockwise = true;
        if (twistFactor < 0)
        {
            clockwise = false;
        }
        bool complete = false;
        do
        {
            if (clockwise)
            {
                twistFactor -= twistSpeed;
                if (twistFactor <= 0)
                {
                    twistFactor = 0;
                    complete = true;
                }
            }
            else
            {
                twistFactor += twistSpeed;
                if (twistFactor >= 0)
                {
                    twistFactor = 0;
                    complete = true;
                }
            }

            twistComponentForeground.TwistFactor = twistFactor;
            float pageEffectTwistFactor = twistBGStartFactor - ((twistFactor / twistTarget) * twistBGStartFactor);
            if (twistFactor < 0)
            {
                pageEffectTwistFactor = -(twistBGStartFactor + ((twistFactor / twistTarget) * twistBGStartFactor));
            }
            twistComponentBackground.TwistFactor = (pageEffectTwistFactor);
            yield return new WaitForEndOfFrame();
        }
        while (!complete);
        UpdateTwistPhase(TwistPhase.REVERT_BACKGROUND_COMPLETE);
        HideErrorHeadder();
    }

    private void AddBackgroundTwistBeacon()
    {
        if (gameObject != null)
        {
            // The clone is parented under this manager's GameObject.
            backgroundBeacon = ElletecHelper.InstantiatePrefabFromGameObject<AntimatterBeacon>(beacon.gameObject, gameObject);
            backgroundBeacon.StartAnimation(false);
        }
    }

    private void RemoveBackgroundTwistBeacon()
    {
        // Only stops the animation; the clone and the reference remain.
        backgroundBeacon.StopAnimation(null);
    }

    private void AddRevertTwistBeacon()
    {
        if (gameObject != null)
        {
            backgroundBeacon = ElletecHelper.InstantiatePrefabFromGameObject<AntimatterBeacon>(beacon.gameObject, gameObject);
            // Same as AddBackgroundTwistBeacon, overwriting backgroundBeacon.
            backgroundBeacon.StartAnimation(false);
        }
    }

    private void RemoveRevertTwistBeacon()
    {
        // Only stops the animation; the clone and the reference remain.
        backgroundBeacon.StopAnimation(null);
    }

    private void Instruction(string key)
    {
        UILocalize instructionText = instructionBubble.bubbleText.GetComponent<UILocalize>();
        // The key is set and then Localize is called, so the bubble text updates immediately.
        instructionText.key = key;
        instructionText.Localize();
    }

    private void ShowInstruction(string key)
    {
        Instruction(key);
        // Each Show* variant differs only in the narration clip it plays.
        ElletecAudioController.CreateSound("antimatterNarrator1", "SFX", "General/Audio/Tools/ab_antimatter_narrator1");
        instructionBubble.Intro();
    }

    private void ShowRevealInstruction(string key)
    {
        Instruction(key);
        ElletecAudioController.CreateSound(twisttorevealKey, "SFX", "General/Audio/Tools/ab_antimatter_twisttoreveal");
        instructionBubble.Intro();
    }

    private void ShowTwistBackInstruction(string key)
    {
        Instruction(key);
        ElletecAudioController.CreateSound(twisttogobackKey, "SFX", "General/Audio/Tools/ab_antimatter_twisttogoback");
        // This variant also reactivates the bubble GameObject that Awake deactivated.
        instructionBubble.gameObject.SetActive(true);
        instructionBubble.Intro();
    }

    private void HideInstruction()
    {
        instructionBubble.Outro();
    }

    /* ANTIMATTER SPLASH INTRO AND OUTRO ANIMATIONS */
    private void IntroAM(EventDelegate callback = null)
    {
        // Activated first because DisableAM left it inactive. The alpha fades in over 0.4 s, and
        // the optional callback runs when the fade ends.
        antimatterSprite.gameObject.SetActive(true);
        ElletecHelper.Tween<TweenAlpha>(antimatterSprite.gameObject, antimatterSprite.alpha, 1f, 0.4f, null, callback);
        ElletecAudioController.CreateSound("antiMatterMusic", "SFX", "General/Audio/EpisodeGlobalSFX/antimatter_music");
    }

    private void ShowAM()
    {
        // Only tweens alpha, so it shows the splash only while its GameObject is active.
        ElletecHelper.Tween<TweenAlpha>(antimatterSprite.gameObject, antimatterSprite.alpha, 1f, 0.4f);
    }

    private void HideAM()
    {
        // Fades out in 0.1 s but leaves the GameObject active.
        ElletecHelper.Tween<TweenAlpha>(antimatterSprite.gameObject, antimatterSprite.alpha, 0f, 0.1f);
    }

    private void OnHideComplete()
    {
        antimatterSprite.gameObject.SetActive(false);
    }

    private void DisableAM()
    {
        // Alpha is zeroed so later fade-ins start from transparent.
        antimatterSprite.alpha = 0;
        antimatterSprite.gameObject.SetActive(false);
    }

    private void OutroAM()
    {
        // The one-second fade out ends in OnOutroComplete.
        ElletecHelper.Tween<TweenAlpha>(antimatterSprite.gameObject, antimatterSprite.alpha, 0, 1f, null, new EventDelegate(OnOutroComplete));
    }

    private void OnOutroComplete()
    {
        StartCoroutine("StartPanelGroup");
    }

    IEnumerator StartPanelGroup()
    {
        yield return new WaitForSeconds(1f);
        // The null check avoids invoking an event that has no subscribers.
        if (OnAntimatterSequenceComplete != null)
        {
            OnAntimatterSequenceComplete();
        }
    }

    // COMMON
    private void OnCloseButtonClick(GameObject button)
    {
        // The prompt is shown and the twist reset before unloading, then the page is returned to
        // its initial state.
        ABTTwistController.Instance.ShowPrompt();
        ResetTwist();
        ABTManager.Unload();
        PageSequenceController.GetCurrentPage().ResetToInit();
    }

    private void AddListeners()
    {
        if (closeButton == null)
        {
            return;
        }
        // Only the click handler is hooked here; tool and page handlers are hooked per phase.
        UIEventListener.Get(closeButton.gameObject).onClick += OnCloseButtonClick;
    }

    private void RemoveListeners()
    {
        if (closeButton == null)
        {
            return;
        }
        // Removing a delegate that isn't subscribed does nothing in C#, so this list clears
        // whichever phase handlers are live. The early return above skips all of it when
        // closeButton is null.
        UIEventListener.Get(closeButton.gameObject).onClick -= OnCloseButtonClick;
        ABTToolTwist.OnTwistUpdate -= TwistIn;
        ABTToolBase.OnTrackingLost -= HandleTrackingLost;
        ABTToolBase.OnTrackingRegained -= HandleTrackingRegained;
        TwistObject.RegisterTwistObject -= OnTwistObjectRegistered;
        ABTToolTwist.OnTwistUpdate -= TwistCharacter;
        ABTToolBase.OnTrackingLost -= HandleCharacterTrackingLost;
        ABTToolBase.OnTrackingRegained -= HandleCharacterTrackingRegained;
        ABTToolTwist.OnTwistUpdate -= TwistRevertBackground;
        ABTToolBase.OnTrackingLost -= HandleRevertBackgroundTrackingLost;
        ABTToolBase.OnTrackingRegained -= HandleRevertBackgroundTrackingRegained;
        ComicPanel.OnAntimatterMiniTwistComplete -= HandleOnAntimatterMiniTwistComplete;
    }

    public void ShowCloseButton()
    {
        closeButton.SetActive(true);
        // Slides in from the offset position set in SetupCloseButton, over 0.6 s.
        ElletecHelper.Tween<TweenPosition>(closeButton, closeButton.transform.localPosition, closeButtonCachePosition, 0.6f, CustomAnimationCurves.Instance.easeInCurve);
    }

    public void HideCloseButton()
    {
        ElletecHelper.Tween<TweenPosition>(closeButton, closeButton.transform.localPosition, closeButtonCachePosition, 0.6f);
    }

    private void Cleanup()
    {
        // Handlers are unhooked first, so no twist update can run against effects that are being
        // destroyed.
        RemoveListeners();
        RemovePageEffects();
        ABTManager.Unload();
    }

    private void RemovePageEffects()
    {
        if (twistComponentForeground != null)
        {
            // Removes only the component; the background texture itself stays.
            Destroy(twistComponentForeground);
        }

        ComicPage cPage = PageSequenceController.GetCurrentPage();
        // Guards against there being no current page; the texture is then reset to the plain
        // shader.
        if (cPage != null)
        {
            cPage.backgroundTexture.material.shader = Shader.Find("Unlit/Transparent Colored");
        }

        if (twistComponentBackground != null)
        {
            // Skipped if REVERT_BACKGROUND_COMPLETE already destroyed it, because Unity's ==
            // reports destroyed objects as null.
            Destroy(twistComponentBackground.gameObject);
        }
    }
}

/// <summary>
/// Declares no members; everything comes from ABTManagerIntel.
/// </summary>
public class ABTMangaerGadgetBuilder : ABTManagerIntel
{
}
