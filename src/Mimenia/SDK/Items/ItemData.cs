using System.Collections.Generic;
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
            var _database = Owner as ItemDatabase;
            var _settings = _database != null ? _database.categorySettings.Find(s => s.category == Category) : null;
            return _settings != null ? _settings.Components : null;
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
            Category = (ItemCategory)_categoryID;
        }
    }
}
