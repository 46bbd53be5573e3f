/*
 * Equips each item listed in itemIDs on this object's InvEquipment, adding that component if
 * absent, with a random quality and a level in the base item's range, then removes itself so it
 * runs only once.
 */
using UnityEngine;

/// <summary>
/// Example script showing how to equip a random item.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;
	void Start()
	{
		if(itemIDs != null && itemIDs.Length >0 )
		{
			InvEquipment equipment = GetComponent<InvEquipment>();
			if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();

			int qualityLength = 12; // See InvGameItem.Quality
			
			for (int i = 0, imax = itemIDs.Length; i < imax; i++)
			{
				int itemID = itemIDs[i];
					
				InvBaseItem baseItem = InvDatabase.FindByID(itemID);
				if (baseItem != null)
				{
					InvGameItem item = new InvGameItem(itemID, baseItem);
					// The integer Random.Range excludes its upper bound, so quality falls in 0 to
					// 11.
					item.quality = (InvGameItem.Quality)Random.Range(0, qualityLength);
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					equipment.Equip(item);
				}
				else
				{
					Debug.LogWarning("Can't resolve the item ID of " + itemID);
				}
			}
		}
		Destroy(this);
	}
}
