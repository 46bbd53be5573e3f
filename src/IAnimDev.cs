using UnityEngine;

/// <summary>
/// What an AnimObject needs from the panel player that started it: the player counts its waits
/// before start and after end, and hears which callback a finished sound carries.
/// </summary>
public interface IAnimDev
{
	void AddToDelay(AnimObject animObject);
	void AddTodelayAfter(AnimObject animObject);
	void RemoveDelayedObject(AnimObject animObject);
	void SoundComplete(Enums.PanelManagerCallbacks callback, GameObject spriteGO);
}
