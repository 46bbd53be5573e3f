/*
 * Records whether a collider on layer "Minigame_Player" is inside this trigger; one flag covers
 * all such colliders, so any exit clears it.
 */
using UnityEngine;

public class SpawnerCheckCollider : MonoBehaviour {

	[SerializeField]
	private bool isTriggered;

	public bool IsTriggered
	{
		get{return isTriggered;}
	}
	
	#region Monobehavior Functions

	protected void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.layer == LayerMask.NameToLayer("Minigame_Player"))
		{
			isTriggered = true;
		}
	}
	
	protected void OnTriggerExit2D(Collider2D col)
	{
		if(col.gameObject.layer == LayerMask.NameToLayer("Minigame_Player"))
		{
			isTriggered = false;
		}	
	}
	
	#endregion
	
}
