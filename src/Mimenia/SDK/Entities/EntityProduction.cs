/*
 * Holds one production entry: an item, its numeric ID and a count, copied from another entry,
 * taken from craft data or read from JSON. It converts implicitly to an Item, and Deserialize
 * rebuilds the item reference from the stored ID.
 */
using Mimenia.SDK.Items;

namespace Mimenia.SDK.Entities
{
    public class EntityProduction : ISerializable<JsonObject>
    {
        public int ID = -1;
        public ItemData AsItem;
        public int Count;

        public EntityProduction()
        {
        }

        public EntityProduction(EntityProduction _drop)
        {
            ID = _drop.ID;
            AsItem = _drop.AsItem;
            Count = _drop.Count;
        }

        public EntityProduction(ItemCraftData _data)
        {
            AsItem = _data.Item.Data;
            ID = AsItem.id;
            Count = (int) _data.Item.Count;
        }

        public static implicit operator Item(EntityProduction _prod)
        {
            return new Item(_prod.AsItem, (uint) _prod.Count);
        }

        public virtual JsonObject Serialize()
        {
            JsonObject json = new JsonObject();

            json.Add("i", ID);
            // A count of zero or less is left out of the JSON, so Deserialize reads it back as 0.
            if (Count > 0)
            {
                json.Add("c", Count);
            }

            return json;
        }

        public virtual void Deserialize(JsonObject _data)
        {
            ID = JSONHelper.Get(_data, "i", -1);
            Count = JSONHelper.Get(_data, "c", 0);
            // AsItem is looked up after the ID is read, so a missing "i" key passes -1 to the
            // database indexer.
            AsItem = ItemDatabase.instance[ID];
        }
    }
}
