/// <summary>
/// Steps of the antimatter twist in the order ABTManagerTwist runs them. The names are logged as
/// they change.
/// </summary>
public enum TwistPhase
{
	REVEAL_BACKGROUND,
	REVEAL_BACKGROUND_COMPLETE,
	REVEAL_CHARACTER,
	REVEAL_MINI_TWiST,
	REVEAL_CHARACTER_COMPLETE,
	REVERT_BACKGROUND,
	REVERT_BACKGROUND_COMPLETE
}
