// Stand-in for NGUI's inventory example class InvGameItem: one item that exists in the game, made from
// an InvBaseItem, with its own quality and level.
using System;

[Serializable]
public class InvGameItem
{
    // Twelve grades, worst to best (EquipItems draws one of Random.Range(0, 12)).
    public enum Quality
    {
        Broken,
        Cursed,
        Damaged,
        Worn,
        Sturdy,
        Polished,
        Improved,
        Crafted,
        Superior,
        Enchanted,
        Epic,
        Legendary,
    }

    int mBaseItemID;
    InvBaseItem mBaseItem;

    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;

    public InvGameItem(int id, InvBaseItem bi)
    {
        mBaseItemID = id;
        mBaseItem = bi;
    }

    public int baseItemID { get { return mBaseItemID; } }

    public InvBaseItem baseItem { get { return mBaseItem; } }

    // The quality and the base item's name, e.g. "Epic Sword".
    public string name
    {
        get { return mBaseItem == null ? null : quality + " " + mBaseItem.name; }
    }
}
