/*
 * Plays a particle effect chosen by a string name, using particle systems assigned to serialized
 * fields. A caller passes a name to PlayEffect, whose switch resolves it to one of the fields;
 * that system is then activated and played. If nothing is resolved, a warning is logged. Many
 * names resolve to the same field, so one particle system can serve several different events.
 */
using UnityEngine;

public class DDRParticleEffectsController : MonoBehaviour
{
    /// <summary>
    /// Each field must be assigned in the inspector. A field left empty makes every name that maps
    /// to it log the missing-effect warning instead of playing.
    /// </summary>
    [SerializeField] public ParticleSystem spyClopsHitHead;
    [SerializeField] public ParticleSystem spyClopsHitHeadBig;
    [SerializeField] public ParticleSystem spyClopsHitBody;
    [SerializeField] public ParticleSystem spyClopsLandForward;
    [SerializeField] public ParticleSystem spyClopsLandBack;
    [SerializeField] public ParticleSystem spyClopsFallBack;
    [SerializeField] public ParticleSystem agentLandForward;
    [SerializeField] public ParticleSystem agentLandBack;
    [SerializeField] public ParticleSystem agentFallBack;
    [SerializeField] public ParticleSystem agentLandMid;
    [SerializeField] public ParticleSystem agentHitLeft;
    [SerializeField] public ParticleSystem agentHitRight;
    [SerializeField] public ParticleSystem agentHitBodyLeft;
    [SerializeField] public ParticleSystem agentHitBodyRight;
    [SerializeField] public ParticleSystem agentSpin;
    

    /// <summary>
    /// Matching is exact and case-sensitive: "Correct2HitBody" selects spyClopsHitBody, but
    /// "correct2hitbody" matches no case and leaves ps null.
    /// </summary>
    public void PlayEffect(string effectName)
    {
        ParticleSystem ps = null;

        // The mapping is many-to-one. For example, "Correct2Landing1", "Correct3Landing1",
        // "Wrong1Landing1" and "JuggleDropLanding1" all select spyClopsLandForward.
        switch (effectName)
        {
            case "Correct1Head":
                ps = spyClopsHitHead;
                break;
            case "Correct1Landing":
                ps = agentLandBack;
                break;
            case "Correct2Landing1":
                ps = spyClopsLandForward;
                break;
            case "Correct2HitBody":
                ps = spyClopsHitBody;
                break;
            case "Correct2Landing2":
                ps = spyClopsLandBack;
                break;
            case "Correct3Landing1":
                ps = spyClopsLandForward;
                break;
            case "Correct3Landing2":
                ps = spyClopsLandBack;
                break;
            // In the Wrong cases, the numbered Body and Hit names alternate between the left and
            // right agent systems, such as Body1 to left and Body2 to right.
            case "Wrong1Landing1":
                ps = spyClopsLandForward;
                break;
            case "Wrong1Body1":
                ps = agentHitBodyLeft;
                break;
            case "Wrong1Body2":
                ps = agentHitBodyRight;
                break;
            case "Wrong1Landing2":
                ps = agentLandBack;
                break;
            case "Wrong1Landing3":
                ps = spyClopsLandBack;
                break;
            case "Wrong2Landing1":
                ps = spyClopsLandForward;
                break;
            case "Wrong2Hit1":
                ps = agentHitLeft;
                break;
            case "Wrong2Hit2":
                ps = agentHitRight;
                break;
            case "Wrong2Landing2":
                ps = spyClopsLandBack;
                break;
            case "Wrong3Landing1":
                ps = spyClopsLandForward;
                break;
            case "Wrong3Hit1":
                ps = agentHitLeft;
                break;
            case "Wrong3Hit2":
                ps = agentHitRight;
                break;
            case "Wrong3Landing2":
                ps = spyClopsLandBack;
                break;
            case "CelebrateHit1":
                ps = spyClopsHitHead;
                break;
            case "CelebrateHit5":
                ps = spyClopsHitHeadBig;
                break;
            case "CelebrateLanding1":
                ps = spyClopsLandBack;
                break;
            case "CelebrateLanding2":
                ps = agentLandMid;
                break;
            case "CelebrateLanding3":
                ps = agentLandBack;
                break;
            // This sequence mixes both characters' systems, and "JuggleDropDizzy" is the only name
            // that selects agentSpin.
            case "JuggleDropLanding1":
                ps = spyClopsLandForward;
                break;
            case "JuggleDropDizzy":
                ps = agentSpin;
                break;
            case "JuggleDropLanding2":
                ps = agentLandBack;
                break;
            case "JuggleDropLanding3":
                ps = spyClopsLandBack;
                break;
            case "JuggleDropLanding4":
                ps = agentFallBack;
                break;
            case "Correct4Hit1":
                ps = spyClopsHitHead;
                break;
            case "Correct4Hit3":
                ps = spyClopsHitHeadBig;
                break;
            case "Correct4Landing1":
                ps = agentLandBack;
                break;
            case "Correct5Hit1":
                ps = spyClopsHitHeadBig;
                break;
            case "Correct5Landing1":
                ps = agentLandBack;
                break;
        }

        // This comparison uses UnityEngine.Object's overloaded inequality, so a field that is
        // unassigned or whose object was destroyed also takes the warning branch.
        if (ps != null)
        {
            // The GameObject is activated first because a particle system on an inactive
            // GameObject does not emit. Play(true) also starts any child particle systems.
            ps.gameObject.SetActive(true);
            ps.Play(true);
        }
        else
        {
            // An unknown name or an empty field only logs a warning and returns, so the caller
            // carries on without an exception.
            Debug.LogWarning("Couldn't find the effect: " + effectName);
        }
    }
}
