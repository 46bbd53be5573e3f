/// <summary>
/// What a PanelAnimationEvent does when its time comes.
/// </summary>
public enum AnimationEventType
{
	SOUND_EFFECT
}
