/*
 * An item database entry holding its category, recipe, weight flag, base price and tag mask. The
 * category picks the shared component list, and its name and byte value serve as the entry's
 * category key and id.
 */
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using UnityEngine;

namespace Mimenia.SDK.Items
{
    /// <summary>
    ///     An entry of the item database.
    /// </summary>
    public class ItemData : DatabaseEntry
    {
        public ItemCategory Category;
        public ItemCraftData Recipe;
        public bool Weightless;
        public int BasicPrice;
        public int TagMask;

        public override List<ScriptableObject> ComponentList()
        {
            return EntityConnections.CategoryComponentList(Category);
        }

        public override string GetCategoryKey()
        {
            return Category.ToString();
        }

        public override byte GetCategoryID()
        {
            return (byte)Category;
        }

        public override void SetCategory(byte _categoryID)
        {
            // Casting any byte succeeds, even one that matches no named category.
            Category = (ItemCategory)_categoryID;
        }
    }
}
