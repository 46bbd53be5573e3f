/// <summary>
/// States of the runner character's animation. IDLE comes first because it is the state a new
/// CharacterAnimationSystem starts in (its transition map is looked up with the default value).
/// </summary>
public enum CharacterAnimationStates
{
	IDLE,
	SHOOTBEFOREFIRE,
	SHOOTAFTERFIRE,
	HIT,
	SWIPE
}
