using UnityEngine;

/// <summary>
/// UI representation of an equipment slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// Item that's being observed should come directly from the equipment.
	/// </summary>

	protected override InvGameItem observedItem
	{
		get
		{
			// With no equipment assigned the slot shows as empty.
			return (equipment != null) ? equipment.GetItem(slot) : null;
		}
	}

	/// <summary>
	/// Try to equip the specified item. Returns 'false' if the item could not be equipped.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// With no equipment the same item is returned, so it stays with the caller.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
