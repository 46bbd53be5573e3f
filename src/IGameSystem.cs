/// <summary>
/// A game subsystem registered with the GSM: set up once, torn down when the game is disposed.
/// </summary>
public interface IGameSystem
{
	void Initialize();
	void Dispose();
}
