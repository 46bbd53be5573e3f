// Stand-in for NGUI's inventory example classes (InvBaseItem, InvGameItem, InvEquipment, InvDatabase, UIItemSlot); not NGUI's code.
using System.Collections.Generic;
using UnityEngine;

// A kind of item as a database lists it: the slot it is worn in and the range of its levels.
[System.Serializable]
public class InvBaseItem
{
    public enum Slot
    {
    }

    public Slot slot;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
}

// One item that someone has: a kind of item, with a quality (the callers draw one of twelve by number)
// and a level.
public class InvGameItem
{
    public enum Quality
    {
    }

    private readonly InvBaseItem mBaseItem;

    public Quality quality;
    public int itemLevel = 1;

    public InvGameItem(int id, InvBaseItem bi)
    {
        mBaseItem = bi;
    }

    public InvBaseItem baseItem
    {
        get { return mBaseItem; }
    }
}

// What a character wears: at most one item in each slot.
public class InvEquipment : MonoBehaviour
{
    private readonly Dictionary<InvBaseItem.Slot, InvGameItem> mItems = new Dictionary<InvBaseItem.Slot, InvGameItem>();

    // Puts the item into its slot; gives back what was there.
    public InvGameItem Equip(InvGameItem item)
    {
        return Replace(item.baseItem.slot, item);
    }

    // Puts the item (or nothing) into the slot and gives back what was there; an item that belongs in
    // another slot is given back unchanged.
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        if (item != null && item.baseItem.slot != slot)
        {
            return item;
        }
        InvGameItem previous = GetItem(slot);
        if (item == null)
        {
            mItems.Remove(slot);
        }
        else
        {
            mItems[slot] = item;
        }
        return previous;
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        InvGameItem item;
        return mItems.TryGetValue(slot, out item) ? item : null;
    }
}

// A list of kinds of items. An item's id is its place in the first database's list, as EquipRandomItem
// numbers the items that it equips.
public class InvDatabase : MonoBehaviour
{
    private static readonly List<InvDatabase> mList = new List<InvDatabase>();

    public List<InvBaseItem> items = new List<InvBaseItem>();

    // The active databases.
    public static InvDatabase[] list
    {
        get { return mList.ToArray(); }
    }

    private void OnEnable()
    {
        if (!mList.Contains(this))
        {
            mList.Add(this);
        }
    }

    private void OnDisable()
    {
        mList.Remove(this);
    }

    // The item of that id, or null where there is none.
    public static InvBaseItem FindByID(int id)
    {
        if (mList.Count == 0 || id < 0 || id >= mList[0].items.Count)
        {
            return null;
        }
        return mList[0].items[id];
    }
}

// A slot of the UI that shows an item and swaps it on a click: a click with nothing in hand takes the
// slot's item into the hand; a click with an item in hand puts it into the slot (taking what was there).
public abstract class UIItemSlot : MonoBehaviour
{
    private static InvGameItem mHeld;

    protected abstract InvGameItem observedItem { get; }

    // Puts the item (or nothing) into the slot; returns what the slot gives back.
    protected abstract InvGameItem Replace(InvGameItem item);

    protected virtual void OnClick()
    {
        if (mHeld != null)
        {
            mHeld = Replace(mHeld);
        }
        else if (observedItem != null)
        {
            mHeld = Replace(null);
        }
    }
}
