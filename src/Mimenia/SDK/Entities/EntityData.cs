using System.Collections.Generic;
using Mimenia.SDK.Items;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     An entry of the entity database: a kind of building or other map object.
    /// </summary>
    public class EntityData : DatabaseEntry
    {
        public EntityCategory Category;

        [SerializeField]
        private Item sellPrice;

        /// <summary>What the player gets for one entity of this kind</summary>
        public Item SellPrice(Player _player)
        {
            return sellPrice != null ? new Item(sellPrice) : new Item(ItemDatabase.instance.basicCurrencyId, 0);
        }

        public override List<ScriptableObject> ComponentList()
        {
            return null;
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
            Category = (EntityCategory)_categoryID;
        }
    }
}
