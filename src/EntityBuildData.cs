/*
 * Holds the build settings for an entity: cost, experience, time, parent requirements and count
 * limits. Item pairs the cost currency with price in a new Item on every read.
 */
using System.Collections.Generic;

using Mimenia.SDK.Items;
using UnityEngine;

[System.Serializable()]
public class EntityBuildData
{
    [DatabaseEntryFilter("currency")]
    [SerializeField] ItemData _itemType;
    public ItemData itemType
    {
        get
        {
            // Lazy default: the first currency entry in the item database; with no such entries
            // the field stays null and null is returned.
            if (_itemType == null)
            {
                List<DatabaseEntry> items = ItemDatabase.instance.GetByCategory(ItemCategory.CURRENCY);

                if (items.Count > 0)
                {
                    _itemType = (ItemData)items[0];
                }
            }
            return _itemType;
        }
        set
        {
            _itemType = value;
        }
    }
    public Item Item
    {
        get
        {
            return new Item(itemType, price);
        }
    }
    public List<Item> FinalizePrice;
    public int price;
    public int expOnBuild;
    public int time;
    public EntityData Parent;
    public int minParentCount;
    public int PopulationRequired;
    public int level = 1;
    public int maxSelfCount = -1;

    /// <summary>
    /// Shallow copy: the FinalizePrice list and Parent are shared with the original, not
    /// duplicated.
    /// </summary>
    public EntityBuildData Clone()
    {
        return (EntityBuildData)MemberwiseClone();
    }
}
