/*
 * On click, picks a random base item from the first database list and equips it with a random
 * quality and level; does nothing without equipment or when that list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Example script showing how to equip a random item.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		List<InvBaseItem> items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		int qualityLength = 12; // See InvGameItem.Quality
		// The integer Range excludes Count, so the index is always valid.
		int itemID = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[itemID];
		InvGameItem item = new InvGameItem(itemID, baseItem);
		item.quality = (InvGameItem.Quality)Random.Range(0, qualityLength);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(item);
	}
}
