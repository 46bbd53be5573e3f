/// <summary>
/// A modifier that a panel can start, stop, pause and resume; AnimationModifierBase supplies all four.
/// </summary>
public interface IAminationModifier
{
	void StartModifier();
	void StopModifier();
	void PauseModifier();
	void ResumeModifier();
}
