// Stand-in for NGUI's inventory example class InvEquipment: the items a character wears, one per item
// kind (base item); equipping an item of a kind already worn replaces it.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

public class InvEquipment : MonoBehaviour
{
    List<InvGameItem> mItems = new List<InvGameItem>();

    // The equipped items, in the order they were first equipped.
    public ReadOnlyCollection<InvGameItem> equippedItems
    {
        get { return mItems.AsReadOnly(); }
    }

    // Equips the item in place of the one of the same base item, and returns that one (or null).
    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null)
            return null;
        for (int i = 0; i < mItems.Count; ++i)
        {
            if (mItems[i].baseItem == item.baseItem)
            {
                InvGameItem prev = mItems[i];
                mItems[i] = item;
                return prev;
            }
        }
        mItems.Add(item);
        return null;
    }
}
