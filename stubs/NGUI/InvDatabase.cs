// Stand-in for NGUI's inventory example class InvDatabase: a scene component holding item kinds;
// FindByID searches every database present (enabled) in the scene.
using System.Collections.Generic;
using UnityEngine;

public class InvDatabase : MonoBehaviour
{
    static List<InvDatabase> mList = new List<InvDatabase>();

    public List<InvBaseItem> items = new List<InvBaseItem>();

    void OnEnable()
    {
        if (!mList.Contains(this))
            mList.Add(this);
    }

    void OnDisable()
    {
        mList.Remove(this);
    }

    // The item kind with this id in the scene's databases, or null.
    public static InvBaseItem FindByID(int id)
    {
        mList.RemoveAll(db => db == null);
        for (int i = 0; i < mList.Count; ++i)
        {
            InvDatabase db = mList[i];
            if (db.items == null)
                continue;
            for (int j = 0; j < db.items.Count; ++j)
            {
                InvBaseItem item = db.items[j];
                if (item != null && item.id == id)
                    return item;
            }
        }
        return null;
    }
}
