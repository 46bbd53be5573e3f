using UnityEngine;

/// <summary>
/// Base for sub-animations. A subclass that reports completion keeps the callback given to
/// PlayAnimation in completeCallback and calls OnComplete when it has finished.
/// </summary>
public abstract class SubAnimationBase : MonoBehaviour
{
    protected OnCompleteCallback completeCallback;

    public abstract void PlayAnimation(OnCompleteCallback callback = null);

    public virtual void StopAnimation()
    {
    }

    public virtual void PauseAnimation()
    {
    }

    public virtual void ResumeAnimation()
    {
    }

    protected void OnComplete()
    {
        if (completeCallback != null)
        {
            completeCallback();
        }
    }
}
