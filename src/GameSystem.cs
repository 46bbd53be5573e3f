/*
 * Abstract component base: subclasses must implement Initialize and Dispose.
 */
using UnityEngine;

public abstract class GameSystem : MonoBehaviour, IGameSystem
{
	public abstract void Initialize();
	public abstract void Dispose();
}
