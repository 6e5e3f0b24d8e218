using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK.Items
{
    /// <summary>
    ///     All items of the game, loaded by the DataManager.
    /// </summary>
    public class ItemDatabase : Database
    {
        [Serializable]
        public class CategorySettings
        {
            public ItemCategory category;
            public DisplayType DropEffect;
            public List<ScriptableObject> Components = new List<ScriptableObject>();
        }

        public int basicCurrencyId;
        public int bankCurrencyId;
        public int expId;
        public List<CategorySettings> categorySettings = new List<CategorySettings>();

        /// <summary>How many items with weight the storage holds</summary>
        public int storageSize;

        /// <summary>The price of an extension of the storage and the capacity it adds</summary>
        public Item storageExtendPrice;
        public int storageExtendStep;

        /// <summary>What a new player starts with</summary>
        public List<Item> startItems = new List<Item>();

        public static ItemDatabase instance
        {
            get { return DataManager.items; }
        }

        public ItemData bankCurrency
        {
            get { return this[bankCurrencyId]; }
        }

        public new ItemData this[int _id]
        {
            get { return base[_id] as ItemData; }
        }

        public ItemData GetItemDataByName(string _name)
        {
            return entries.Find(e => e.name == _name) as ItemData;
        }

        /// <summary>The id of the item with this name, or -1</summary>
        public int GetIDByName(string _name)
        {
            var _data = GetItemDataByName(_name);
            return _data != null ? _data.id : -1;
        }

        public List<DatabaseEntry> GetByCategory(ItemCategory _category)
        {
            return GetByCategory((byte)_category);
        }

        public IList<DatabaseEntry> getByCategory(ItemCategory _category)
        {
            return GetByCategory(_category);
        }

        public override string GetCategory(byte _index)
        {
            return ((ItemCategory)_index).ToString();
        }
    }
}
