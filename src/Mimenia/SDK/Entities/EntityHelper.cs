using Mimenia.SDK.Items;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     What an entity kind costs.
    /// </summary>
    public static class EntityHelper
    {
        /// <summary>The price of the entry's first shop pack; null when it has none</summary>
        public static Item Price(EntityData _entity)
        {
            return _entity.shopPacks.Length > 0 ? _entity.shopPacks[0].Item : null;
        }
    }
}
