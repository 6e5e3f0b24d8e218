/*
 * A production entity for items that appear somewhere on their own. It adds only constructors:
 * copying, copying with a new count, and reading from JSON.
 */
using Mimenia.SDK.Items;

namespace Mimenia.SDK.Entities
{
    // Появляющиеся где-то элементы
    public sealed class EntityDrop : EntityProduction
    {
        public EntityDrop(ItemCraftData _drop) : base(_drop) { }
        public EntityDrop(EntityProduction _drop) : base(_drop) { }
        public EntityDrop(EntityDrop _drop, int _count) : base(_drop)
        {
            Count = _count;
        }

        public EntityDrop(JsonObject _data)
        {
            Deserialize(_data);
        }
    }
}
