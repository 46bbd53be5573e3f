/*
 * Swipe prompt on ComicGestureBase that plays a looping arrow sprite animation and a sound on each
 * loop until the outro starts.
 */
using UnityEngine;

public class ComicSwipeGesture : ComicGestureBase
{
    private const string swipeSoundPath = "General/Audio/PageInteraction/lego_agents_swipe_arrow_pulse_panel";
    public GameObject arrowSprite;

    private NGUISpriteAnimationWithPause swipeAnimation;
    private UISprite arrowImage;
    private bool outroStarted;

		/// <summary>
		/// Points mainObject at the arrow so the base outro tweens it, and starts the arrow with an
		/// empty sprite name.
		/// </summary>
		private void Awake()
		{
				mainObject = arrowSprite;
				swipeAnimation = arrowSprite.GetComponent<NGUISpriteAnimationWithPause>();
				arrowImage = arrowSprite.GetComponent<UISprite>();
				arrowImage.spriteName = string.Empty;
		}

    public override void IntroAnimation()
    {
        base.IntroAnimation();
        // The sound is tied to the animation's loop callback, so it starts only once the intro has
        // run.
        swipeAnimation.OnLoopRepeat = PlaySwipeSoundEffect;
    }

    private void PlaySwipeSoundEffect()
    {
        if (outroStarted)
            return;
        
        // While the comic is paused the sound is still created, but at volume 0.
        int swipeSoundVolume = ComicPause.Instance.IsPaused()? 0 : 1;
        ElletecAudioController.CreateSound("SwipeSound", "SFX", swipeSoundPath, null, null, false, swipeSoundVolume, false, null);
    }

    public override void OutroAnimation()
    {
        // Setting this first makes any loop callback that fires during the outro return without
        // playing.
        outroStarted = true;
        ElletecAudioController.StopSound("SwipeSound");
        StopCoroutine("PlaySwipeSound");
        base.OutroAnimation();
    }

    public override void PauseGesture()
    {
        swipeAnimation.enabled = false;
    }
    
    public override void ResumeGesture()
    {
        swipeAnimation.enabled = true;
    }
}
