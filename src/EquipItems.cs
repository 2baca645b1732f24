using UnityEngine;

/// <summary>
/// Example script showing how to use the InvEquipment class to create a paper doll.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
    // List of item IDs that should be equipped
    public int[] itemIDs;

    /// <summary>
    /// Runs once: the component destroys itself at the end whether or not anything was equipped,
    /// leaving the GameObject and InvEquipment in place.
    /// </summary>
    void Start()
    {
        // If items are specified, equip them
        if (itemIDs != null && itemIDs.Length > 0)
        {
            InvEquipment myGear = GetComponent<InvEquipment>();

            // If there is no equipment component, add it
            if (myGear == null)
                myGear = gameObject.AddComponent<InvEquipment>();

            // Randomization variable
            int itemChance = 12;

            // Iterate through all equipped item IDs
            for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
            {
                int id = itemIDs[i];

                // Look up the base item information by ID
                InvBaseItem baseItem = InvDatabase.FindByID(id);

                // An unknown ID is logged and skipped, and the remaining IDs are still equipped.
                if (baseItem != null)
                {
                    // New item
                    InvGameItem item = new InvGameItem(id, baseItem);

                    // Randomize the item quality. Normally you would (usually) get white items.
                    item.quality = (InvGameItem.Quality)Random.Range(0, itemChance);

                    // Randomize the item level. It's usually preferable to keep it within the min/max range anyway.
                    item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

                    // Equip the item. Paper doll will be updated automatically.
                    myGear.Equip(item);
                }
                else Debug.LogWarning("Can't resolve the item ID of " + id);
            }
        }

        // We're done -- cleanup
        Destroy(this);
    }
}
