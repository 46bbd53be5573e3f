/*
 * Keeps this spawn point in the minigame's SpawnPoints list, withdrawing it each frame while both
 * of its first two check colliders detect a player-layer overlap and restoring it otherwise.
 */
using UnityEngine;

public class Spawner : MonoBehaviour {
	
	[SerializeField]
	private SpawnerCheckCollider[] colliders;

	private DeflectorMinigame minigame;
	
	#region Monobehavior Functions
	
	private void Start ()
	{
		minigame = MiniGame.Instance as DeflectorMinigame;
		if(!minigame.SpawnPoints.Contains(transform))
		{
			minigame.SpawnPoints.Add(transform);
		}
	
	}
	
	private void OnDestroy()
	{
		minigame.SpawnPoints.Remove(transform);
		colliders = null;
		minigame = null;
	}
	
	private void Update ()
	{
		// Only the first two colliders are read, so the array needs at least two entries.
		if(colliders[0].IsTriggered && colliders[1].IsTriggered)
		{
			// if in list remove
			if(minigame.SpawnPoints.Contains(transform))
			{
				minigame.SpawnPoints.Remove(transform);	
			}
		}
		else
		{
			// add to list
			if(!minigame.SpawnPoints.Contains(transform))
			{
				minigame.SpawnPoints.Add(transform);	
			}
		}
	}
	
	#endregion
	
}
