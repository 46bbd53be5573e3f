// Stand-in for NGUI's inventory example classes (InvBaseItem, InvGameItem, InvEquipment, InvDatabase, UIItemSlot); not NGUI's code.
using System.Collections.Generic;
using UnityEngine;

// A kind of item as a database lists it.
[System.Serializable]
public class InvBaseItem
{
    public enum Slot
    {
        None,
        Head,
        Body,
        Hands,
        Feet,
        Weapon,
        Shield,
        Trinket,
    }

    public int id16;
    public string name;
    public string description;
    public Slot slot = Slot.None;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
    public Color color = Color.white;
    public string iconName = "";
}

// One item that someone has: a kind of item, with a quality and a level.
[System.Serializable]
public class InvGameItem
{
    // Twelve grades, worst first.
    public enum Quality
    {
        Ruined,
        Broken,
        Worn,
        Plain,
        Sturdy,
        Fine,
        Good,
        Crafted,
        Superior,
        Rare,
        Epic,
        Legendary,
    }

    [SerializeField] private int mBaseItemID;
    private InvBaseItem mBaseItem;

    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;

    public InvGameItem(int id)
    {
        mBaseItemID = id;
    }

    public InvGameItem(int id, InvBaseItem bi)
    {
        mBaseItemID = id;
        mBaseItem = bi;
    }

    public int baseItemID { get { return mBaseItemID; } }

    public InvBaseItem baseItem
    {
        get
        {
            if (mBaseItem == null)
            {
                mBaseItem = InvDatabase.FindByID(mBaseItemID);
            }
            return mBaseItem;
        }
    }

    public string name
    {
        get { return baseItem != null ? quality + " " + baseItem.name : null; }
    }
}

// What a character wears: at most one item in each slot.
public class InvEquipment : MonoBehaviour
{
    private readonly Dictionary<InvBaseItem.Slot, InvGameItem> mItems = new Dictionary<InvBaseItem.Slot, InvGameItem>();

    public InvGameItem[] equippedItems
    {
        get { return new List<InvGameItem>(mItems.Values).ToArray(); }
    }

    // Puts the item into its slot; gives back what was there (or the item itself if it fits no slot).
    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null || item.baseItem == null)
        {
            return item;
        }
        return Replace(item.baseItem.slot, item);
    }

    // Puts the item (or nothing) into the slot and gives back what was there; an item that belongs in
    // another slot is given back unchanged.
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        if (slot == InvBaseItem.Slot.None)
        {
            return item;
        }
        if (item != null && (item.baseItem == null || item.baseItem.slot != slot))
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

    public bool HasEquipped(InvBaseItem.Slot slot)
    {
        return GetItem(slot) != null;
    }
}

// A list of kinds of items. An item's 32-bit id is the database's id in the high 16 bits and the
// item's id16 in the low 16 bits.
public class InvDatabase : MonoBehaviour
{
    private static readonly List<InvDatabase> mList = new List<InvDatabase>();

    public int databaseID;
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

    public InvBaseItem GetItem(int id16)
    {
        foreach (InvBaseItem item in items)
        {
            if (item != null && item.id16 == id16)
            {
                return item;
            }
        }
        return null;
    }

    public static InvBaseItem FindByID(int id32)
    {
        int dbID = (id32 >> 16) & 0xFFFF;
        int itemID = id32 & 0xFFFF;
        foreach (InvDatabase db in mList)
        {
            if (db != null && db.databaseID == dbID)
            {
                return db.GetItem(itemID);
            }
        }
        return null;
    }
}

// A slot of the UI that shows an item and swaps it on a click: a click with nothing in hand takes the
// slot's item into the hand; a click with an item in hand puts it into the slot (taking what was there).
public abstract class UIItemSlot : MonoBehaviour
{
    private static InvGameItem mHeld;

    // The item in the hand, if any.
    public static InvGameItem heldItem
    {
        get { return mHeld; }
    }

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
