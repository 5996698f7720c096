// Stand-in for NGUI's inventory example: item definitions (InvBaseItem) held by item databases
// (InvDatabase), item instances (InvGameItem), a character's equipment (InvEquipment, which shows an
// equipped item's attachment on the matching attachment points), a storage of items (UIItemStorage) and
// the UI slot base class (UIItemSlot) that shows an item and lets it be picked up and put down.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InvBaseItem
{
    public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket, _LastDoNotUse }

    public int id16;
    public string name;
    public Slot slot = Slot.None;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
    public GameObject attachment;
    public Color color = Color.white;
    public UIAtlas iconAtlas;
    public string iconName = "";
}

[Serializable]
public class InvGameItem
{
    public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary, _LastDoNotUse }

    [SerializeField] int mBaseItemID;
    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;
    [NonSerialized] InvBaseItem mBaseItem;

    public InvGameItem(int id) { mBaseItemID = id; }
    public InvGameItem(int id, InvBaseItem bi) { mBaseItemID = id; mBaseItem = bi; }

    public int baseItemID { get { return mBaseItemID; } }

    public InvBaseItem baseItem
    {
        get
        {
            if (mBaseItem == null) mBaseItem = InvDatabase.FindByID(mBaseItemID);
            return mBaseItem;
        }
    }

    public string name { get { return baseItem == null ? null : quality + " " + baseItem.name; } }
}

public class InvDatabase : MonoBehaviour
{
    static readonly List<InvDatabase> mList = new List<InvDatabase>();

    public int databaseID = 0;
    public List<InvBaseItem> items = new List<InvBaseItem>();

    // The enabled databases.
    public static InvDatabase[] list { get { return mList.ToArray(); } }

    internal static void Clear() { mList.Clear(); }

    void OnEnable() { mList.Add(this); }
    void OnDisable() { mList.Remove(this); }

    InvBaseItem GetItem(int id16)
    {
        foreach (InvBaseItem item in items) if (item.id16 == id16) return item;
        return null;
    }

    // An item by its 32-bit ID: the database ID in the high 16 bits, the item's id16 in the low ones.
    public static InvBaseItem FindByID(int id32)
    {
        int dbID = id32 >> 16;
        foreach (InvDatabase db in mList) if (db.databaseID == dbID) return db.GetItem(id32 & 0xFFFF);
        return null;
    }
}

public class InvEquipment : MonoBehaviour
{
    [NonSerialized] InvGameItem[] mItems;

    // Puts the item in the slot and returns what was there; an item for another slot is returned unchanged.
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        InvBaseItem baseItem = item != null ? item.baseItem : null;
        if (slot == InvBaseItem.Slot.None)
        {
            if (item != null) Debug.LogWarning("Can't equip \"" + item.name + "\" because it doesn't specify an item slot");
            return item;
        }
        if (baseItem != null && baseItem.slot != slot) return item;
        if (mItems == null) mItems = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse];
        InvGameItem prev = mItems[(int)slot - 1];
        mItems[(int)slot - 1] = item;

        // The attachment points (the app's InvAttachmentPoint scripts) of the slot show the item's attachment.
        foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>())
        {
            Type t = mb.GetType();
            if (t.Name != "InvAttachmentPoint") continue;
            if ((InvBaseItem.Slot)t.GetField("slot").GetValue(mb) != slot) continue;
            t.GetMethod("Attach").Invoke(mb, new object[] { baseItem != null ? baseItem.attachment : null });
        }
        return prev;
    }

    public bool Equip(InvGameItem item)
    {
        if (item == null) return false;
        InvBaseItem baseItem = item.baseItem;
        if (baseItem == null) return false;
        Replace(baseItem.slot, item);
        return true;
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        if (slot == InvBaseItem.Slot.None || mItems == null) return null;
        int index = (int)slot - 1;
        return index < mItems.Length ? mItems[index] : null;
    }
}

public class UIItemStorage : MonoBehaviour
{
    public int maxItemCount = 8;

    [NonSerialized] List<InvGameItem> mItems = new List<InvGameItem>();

    public List<InvGameItem> items
    {
        get
        {
            while (mItems.Count < maxItemCount) mItems.Add(null);
            return mItems;
        }
    }

    public InvGameItem GetItem(int slot) { return slot < items.Count ? mItems[slot] : null; }

    // Puts the item in the slot and returns what was there.
    public InvGameItem Replace(int slot, InvGameItem item)
    {
        if (slot >= maxItemCount) return item;
        InvGameItem prev = items[slot];
        mItems[slot] = item;
        return prev;
    }
}

public abstract class UIItemSlot : MonoBehaviour
{
    public UISprite icon;
    public UIWidget background;
    public UILabel label;

    // The item picked up and carried to another slot.
    static InvGameItem mDraggedItem;

    [NonSerialized] InvGameItem mItem;
    [NonSerialized] string mText = "";

    protected abstract InvGameItem observedItem { get; }
    protected abstract InvGameItem Replace(InvGameItem item);

    // A tap puts down the carried item, or picks up this slot's item.
    void OnClick()
    {
        if (mDraggedItem != null) OnDrop(null);
        else if (mItem != null) mDraggedItem = Replace(null);
    }

    void OnDrag(Vector2 delta)
    {
        if (mDraggedItem == null && mItem != null) mDraggedItem = Replace(null);
    }

    void OnDrop(GameObject go)
    {
        mDraggedItem = Replace(mDraggedItem);
    }

    // Shows the observed item: its name on the label, its icon, its color on the background.
    void Update()
    {
        InvGameItem i = observedItem;
        if (mItem == i) return;
        mItem = i;
        InvBaseItem baseItem = i != null ? i.baseItem : null;
        if (label != null)
        {
            if (string.IsNullOrEmpty(mText)) mText = label.text;
            label.text = i != null && i.name != null ? i.name : mText;
        }
        if (icon != null)
        {
            if (baseItem == null || baseItem.iconAtlas == null) icon.enabled = false;
            else
            {
                icon.atlas = baseItem.iconAtlas;
                icon.spriteName = baseItem.iconName;
                icon.enabled = true;
            }
        }
        if (background != null) background.color = i != null ? baseItem != null ? baseItem.color : Color.white : Color.grey;
    }
}
