/// <summary>
/// A sub-animation that a panel can play, stop, pause and resume; SubAnimationBase supplies all four.
/// </summary>
public interface ISubAnimation
{
    void PlayAnimation(OnCompleteCallback callback = null);
    void StopAnimation();
    void PauseAnimation();
    void ResumeAnimation();
}
