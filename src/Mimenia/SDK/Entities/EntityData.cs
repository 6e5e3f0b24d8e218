using System.Collections.Generic;
using Mimenia.SDK.Items;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     An entry of the entity database: a kind of building or other map object, the class of its entities, its view
    ///     prefab, its shop packs and its values.
    /// </summary>
    public class EntityData : DatabaseEntry
    {
        public EntityCategory Category;

        /// <summary>The class of the entities of this kind (EntityDefault when none is named)</summary>
        public TypeSerialized EntityType;

        public GameObject prefab;

        /// <summary>What the entity costs in the shop, the first pack being its price</summary>
        public EntityBuildData[] shopPacks = new EntityBuildData[0];

        public FilterValuesLocalData values = new FilterValuesLocalData();

        /// <summary>What one entity of this kind costs; the screens that sell it pay a part of it</summary>
        public Item SellPrice(Player _player)
        {
            return EntityHelper.Price(this) ?? new Item(ItemDatabase.instance.basicCurrencyId, 0);
        }

        public T GetValue<T>(string _key, T _fallback)
        {
            return values.GetValue(_key, _fallback);
        }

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
            Category = (EntityCategory)_categoryID;
        }
    }
}
