/*
 * An item id with a count, converted to and from a JSON object under keys "i" and "c". Category
 * and name are read from the database entry that the id looks up.
 */
using System;
using UnityEngine;

namespace Mimenia.SDK.Items
{
    /// <summary>
    ///     An amount of one item of the item database.
    /// </summary>
    [Serializable]
    public class Item
    {
        public int id;

        [SerializeField]
        private long count;

        public Item()
        {
        }

        public Item(int _id, long _count)
        {
            id = _id;
            count = _count;
        }

        public Item(ItemData _data, long _count) : this(_data.id, _count)
        {
        }

        public Item(Item _other) : this(_other.id, _other.count)
        {
        }

        /// <summary>
        /// The defaults 0 and 0L are passed for the id and count fields.
        /// </summary>
        public Item(JsonObject _data) : this(JSONHelper.Get(_data, "i", 0), JSONHelper.Get(_data, "c", 0L))
        {
        }

        public long Count
        {
            get { return count; }
            set { count = value; }
        }

        public ItemData Data
        {
            // Goes through ItemDatabase.instance on every read, so Category and name need the item
            // database loaded.
            get { return ItemDatabase.instance[id]; }
        }

        public ItemCategory Category
        {
            get { return Data.Category; }
        }

        public string name
        {
            get { return Data.name; }
        }

        public virtual JsonObject Serialize()
        {
            var _result = new JsonObject();
            _result.Add("i", id);
            _result.Add("c", count);
            return _result;
        }

        /// <summary>
        /// The result keeps the left operand's id, and the right id is not compared. For example,
        /// 5x3 + 5x4 gives 5x7. Both operands stay unchanged.
        /// </summary>
        public static Item operator +(Item _a, Item _b)
        {
            return new Item(_a.id, _a.count + _b.count);
        }

        public override string ToString()
        {
            // For example, id 5 with count 7 gives "5x7".
            return id + "x" + count;
        }
    }
}
