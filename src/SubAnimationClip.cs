/*
 * Plays one clip on the required Animation component and handles pause, resume, stop and skip
 * through that clip's state speed and time. A non-looping play starts a coroutine that waits for
 * the component to stop playing and then calls OnComplete. A looping play sets the clip's wrap
 * mode to Loop and starts no such coroutine.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Animation))]
[AddComponentMenu("Ultra Agents/Animation/Modifiers/Sub Animation")]
public class SubAnimationClip : SubAnimationBase, ISubAnimation
{
    [HideInInspector] public Animation animationComponent;
    [HideInInspector] public AnimationClip targetAnimationClip;
    [HideInInspector] public bool loop = false;

    void Awake() 
    {
        animationComponent = gameObject.GetComponent<Animation>();
    }

    public override void PlayAnimation(OnCompleteCallback callback = null)
    {
        completeCallback = callback;

        StartAnimation();
    }

    void StartAnimation() 
    {
        if (loop)
        {
            Debug.Log("loop this animation");
            targetAnimationClip.wrapMode = WrapMode.Loop;
        }
        else
        {
            // The loop yields before its first check, so it tests isPlaying only after Play below
            // has run.
            StartCoroutine("AnimationIsPlaying");
        }
        animationComponent.Play(targetAnimationClip.name);
    }

    IEnumerator AnimationIsPlaying()
    {
        do
        {
            yield return null;
        }
        while(animationComponent.isPlaying);
        OnAnimationComplete();
    }

    void OnAnimationComplete() 
    {
        OnComplete();
    }

    public override void StopAnimation()
    {
        base.StopAnimation();
        animationComponent.Stop(targetAnimationClip.name);
    }
    
    public void SkipToAnimationEnd()
    {
        animationComponent[targetAnimationClip.name].normalizedTime = 1;
    }
    public override void PauseAnimation() 
    {
        base.PauseAnimation();
        // Speed 0 leaves the clip playing, so a waiting completion coroutine keeps waiting until
        // the clip resumes.
        animationComponent[targetAnimationClip.name].speed = 0;
    }

    public override void ResumeAnimation()
    {
        base.ResumeAnimation();
        animationComponent[targetAnimationClip.name].speed = 1;
    }

}
